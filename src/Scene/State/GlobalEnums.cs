using UnityEngine;
using BralaVio.FightCorpse.Scene.Characters.Player;
using BrateLix.Scene.VO;

namespace BralaVio.FightCorpse.Scene.State
{
	public enum CharacterMoveType
	{
		/// <summary>
		/// 行走
		/// </summary>
		WALK = 0,

		/// <summary>
		/// 跑
		/// </summary>
		RUN = 1

	}
}

namespace BralaVio.FightCorpse.Scene.Characters.Monster
{
	public enum OtherEvent_Type
	{
		START_FIRE,
		STOP_FIRE,
		STOP_FLLOW,
		START_FLLOW
	}
}
namespace BralaVio.FightCorpse.Scene.NewStep
{
        public delegate void ClickButtonDelegateEvent(GameObject btn);
}

namespace BralaVio.FightCorpse.Scene.Characters.Player
{
	/// <summary>
	/// Numbering starts at 1, so default(AttackType) is 0, which matches no member.
	/// </summary>
	public enum AttackType
	{
		/// <summary>
		/// 手动
		/// </summary>
		Menual = 1,
		/// <summary>
		/// 半自动
		/// </summary>
		HalfAuto = 2,
		/// <summary>
		/// 自动
		/// </summary>
		Auto = 3
	}

}

namespace BralaVio.FightCorpse.HUD.Windows{
	/// <summary>
	/// Values are implicit from 0; inserting or reordering members shifts every later value.
	/// </summary>
	public enum ACTION_TYPE {
		JINZHAN, //进战
		GUNDONG, //翻滚
		STUTTER, //急停
		GRENADE, //扔雷
		RESET, //装弹
		SWITCH_WEAPON, //切枪
		HUG_PRO //抱紧
	}

	/// <summary>
	/// NORMAL is 0, so it is the default for an unset field.
	/// </summary>
	public enum CURMODE{
		NORMAL,
		SALE,
		DECOM,
		COMPOSE
	};
	
}
