/*
 * Pause window: its OK button leaves the current scene for HomeScene, and closing sets
 * Time.timeScale back to 1.
 */
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 暂停：关闭继续游戏，确定离开副本回主城
    /// </summary>
    public class ExitWindow : BaseWindow
    {
        public GameObject btnOk;

        public override void OnAwake()
        {
            // Wired in OnAwake so the click handler is in place before the window is used.
            UIEventListener.Get(btnOk).onClick = OnOk;
            base.OnAwake();
        }

        private void OnOk(GameObject button)
        {
            Close();
            // Dispose runs on the old scene before CurrentSence points to the new HomeScene.
            SceneManager.Instance.CurrentSence.Dispose();
            SceneManager.Instance.CurrentSence = new HomeScene();
        }

        public override void OnClose(GameObject button)
        {
            // Back to normal speed when the pause window closes.
            Time.timeScale = 1;
            base.OnClose(button);
        }
    }
}
