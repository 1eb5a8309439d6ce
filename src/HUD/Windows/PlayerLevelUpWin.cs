/*
 * Window that fills its three labels from the values passed to ShowData. The levels are shown with
 * ToString and the message is shown as given.
 */
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 人物升级提示
    /// </summary>
    public class PlayerLevelUpWin : BaseWindow
    {
        public UILabel labOldLevel;
        public UILabel labNewLevel;
        public UILabel labMessage;

        public void ShowData(int oldLevel, int newLevel, string message)
        {
            this.labOldLevel.text = oldLevel.ToString();
            this.labNewLevel.text = newLevel.ToString();
            this.labMessage.text = message;
        }
    }
}
