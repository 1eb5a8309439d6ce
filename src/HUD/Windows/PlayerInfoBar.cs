/*
 * Copies playerVo into the name, level and hp labels every frame, so changes show up without any
 * call. Nothing is written while playerVo is null. Hp is clamped at zero, so -12 with a max of 100
 * shows "0/100".
 */
using UnityEngine;
using BrateLix.Scene.VO.Player;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 玩家信息：名字、等级、血量
    /// </summary>
    public class PlayerInfoBar : MonoBehaviour
    {
        public UILabel labName;
        public UILabel labLevel;
        public UILabel labHp;
        [HideInInspector]
        public PlayerBaseVo playerVo;

        private void Update()
        {
            if (playerVo != null)
            {
                labName.text = playerVo.name;
                labLevel.text = playerVo.level.ToString();
                labHp.text = Mathf.Max(0, playerVo.hp) + "/" + playerVo.maxHp;
            }
        }
    }
}
