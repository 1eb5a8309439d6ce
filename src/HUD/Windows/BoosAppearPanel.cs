/*
 * Shows the boss name, then after playTime seconds turns off the boss effect and announces the end
 * of the entrance to DelegateFuben listeners.
 */
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.HUD.DelegateClass;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Boss 登场动画: 显示名字，播完结束登场
    /// </summary>
    public class BoosAppearPanel : BaseWindow
    {
        public UILabel labName;

        /** 登场动画时长 **/
        public float playTime = 2f;

        public void Play(string bossName)
        {
            this.labName.text = bossName;
            // Invoke finds the method by name, so renaming OnPlayEnd stops the end of the entrance
            // from firing.
            this.Invoke("OnPlayEnd", this.playTime);
        }

        private void OnPlayEnd()
        {
            SceneManager.Instance.CurrentSence.ShowBossEffect(false);
            DelegateFuben.Instance.BossAppear(false);
        }
    }
}
