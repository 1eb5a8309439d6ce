/*
 * Declares the delegate types that HUD windows use as callback signatures, letting handlers
 * receive equipment items, role data, server choices, skill buttons and map data.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.Scene.VO.map;

namespace BralaVio.FightCorpse.HUD.Windows
{
	public delegate void UpdateItemDelegateEvent(GameObject obj,EquipVO item);


	
	/// <summary>
	/// COMMON PANEL MENUS
	/// </summary>
	public delegate void ShowHomeWinDelegateEvent();
	
	/// <summary>
	/// 选择了职业进入游戏
	/// </summary>
	public delegate void BeginCreateRoleDelegateEvent();

	public delegate void CreateRoleDelegateEvent(BaseRoleVo roleInfo);
	
	/// <summary>
	/// 选择服务器
	/// </summary>
	/// <param name="server"></param>
	public delegate void OnServerSelDelegate(ServerInfoVo server);
	
	/// <summary>
	/// 技能
	/// </summary>
	/// <param name="btn"></param>
	public delegate void DoAttackActionDelegateEvent(SkillButton btn);
	
	/// <summary>
	/// The bool tells the handler whether the item was selected or deselected.
	/// </summary>
	public delegate void ItemSelectDelegateEvent(EquipVO item, bool isSel);
	
	public delegate void ItemDelegateEvent(EquipVO item);
	/// <summary>
	/// Handlers get both the clicked list entry and the map data it shows.
	/// </summary>
	public delegate void ClickFuBenListItemDelegateEvent (FuBenListItem item,MapVO vO);
	
	/// <summary>
	/// The map id and step number arrive as plain ints.
	/// </summary>
	public delegate void StarFuBenDelegateEvent(int mapId ,int step);
	public delegate void SelFuBenModelDelegateEvent(int model);
}
