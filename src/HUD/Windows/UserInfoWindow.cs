/*
 * Writes uid into its label once, in OnStart, so uid must be set before the window starts.
 */
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 玩家信息
    /// </summary>
    public class UserInfoWindow : BaseWindow
    {
        public UILabel labUid;

        public int uid;

        public override void OnStart()
        {
            labUid.text = uid.ToString();
            base.OnStart();
        }
    }
}
