/*
 * Death dialog with two buttons. One revives the player at the current player's position; the
 * other makes the current scene enter again. Both close the window.
 */
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BralaVio.FightCorpse.Scene.Characters.Player;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 复活：原地复活，或重新开始本关
    /// </summary>
    public class ReLifePanel : BaseWindow
    {
        public GameObject btnRelive;
        public GameObject btnRestart;

        public override void OnAwake()
        {
            // Handlers are set before base.OnAwake runs.
            UIEventListener.Get(btnRelive).onClick = OnRelive;
            UIEventListener.Get(btnRestart).onClick = OnRestart;
            base.OnAwake();
        }

        private void OnRelive(GameObject button)
        {
            GameScene scene = SceneManager.Instance.CurrentSence;
            // A new main player is added at the old player's position. The flag below is then set
            // on whatever scene.Player is after that call.
            scene.AddMainPlayer(scene.Player.transform.position);
            ((PlayerCharacter)scene.Player).IsReLive = true;
            Close();
        }

        private void OnRestart(GameObject button)
        {
            // The scene restart is requested before the window closes.
            SceneManager.Instance.CurrentSence.ReEnterScene();
            Close();
        }
    }
}
