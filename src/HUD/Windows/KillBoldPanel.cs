/*
 * ShowBlood writes hp/max and turns on the blood overlay, then schedules HideBlood 0.5 s later.
 * Each call schedules its own hide, so two hits 0.3 s apart turn the overlay off 0.5 s after the
 * first hit.
 */
using UnityEngine;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 受伤时闪一下血屏，显示剩下的血
    /// </summary>
    public class KillBoldPanel : BaseWindow
    {
        public GameObject blood;
        public UILabel labHp;

        public void ShowBlood(int hp, int maxHp)
        {
            labHp.text = hp + "/" + maxHp;
            blood.SetActive(true);
            Invoke("HideBlood", 0.5f);
        }

        private void HideBlood()
        {
            blood.SetActive(false);
        }
    }
}
