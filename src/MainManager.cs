/*
 * Startup component. Awake sets the static instance and the UI root, creates the server-listening
 * managers, sends command 10001 and makes HomeScene the current scene. Start then shows the start
 * window, so it runs after every Awake. FixedUpdate calls the one subscriber and then dispatches
 * network messages at the physics step rate. DelayCall runs the one delegate after a delay.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Characters;
using BrateLix.Scene.Friend;
using BrateLix.Scene.Map;
using BrateLix.Scene.Skill;
using BralaVio.FightCorpse.Scene;

namespace BralaVio.FightCorpse
{
    /// <summary>
    /// Signature for the one callback that FixedUpdate calls on every physics step.
    /// </summary>
    public delegate void FixedUpdateDelegateEvent();

    /// <summary>
    /// Signature for the callback that DelayCall runs.
    /// </summary>
    public delegate void DelayCallDelegateEvent();

    /// <summary>
    /// 游戏入口，挂在启动物体上
    /// </summary>
    public class MainManager : MonoBehaviour
    {
        /// <summary>
        /// Null until Awake runs.
        /// </summary>
        public static MainManager Instance;

        public FixedUpdateDelegateEvent OnFixedUpdateDelegateEvent;
        public DelayCallDelegateEvent OnDelayCallDelegateEvent;

        public BrateLix.Resources.ResourcesManager ResourcesManager
        {
            get { return BrateLix.Resources.ResourcesManager.Instance; }
        }

        private void Awake()
        {
            Instance = this;
            // The UI root exists before the HomeScene constructor shows its window and before
            // Start shows the start window.
            HUDManager.mRoot = new GameObject("UI Root");
            // 监听服务器的管理器先建好，登录回复才能送到
            RoleManager roleManager = RoleManager.Instance;
            SkillManager skillManager = SkillManager.Instance;
            MapManager mapManager = MapManager.Instance;
            FriendManager friendManager = FriendManager.Instance;
            ChatManager chatManager = ChatManager.Instance;
            NetManager.Instance.SendCommand(10001, new CCMD10001());
            // The HomeScene constructor shows HomeInfoWindow itself, so that window opens during
            // Awake, before StartWindow.
            SceneManager.Instance.CurrentSence = new HomeScene();
        }

        private void Start()
        {
            HUDManager.Instance.ShowWindow("StartWindow");
        }

        private void FixedUpdate()
        {
            if (OnFixedUpdateDelegateEvent != null)
            {
                // The subscriber runs before network dispatch on each step.
                OnFixedUpdateDelegateEvent();
            }
            NetManager.Instance.Dispatch();
        }

        public void PauseGame()
        {
            // With a time scale of 0, Unity stops calling FixedUpdate, so network dispatch stops
            // as well. Delayed calls scheduled with Invoke also stop.
            Time.timeScale = 0;
        }

        public void DelayCall(float seconds)
        {
            // Only the delegate that is set when the timer fires gets called. Several pending
            // calls each run that same delegate.
            Invoke("OnDelayCall", seconds);
        }

        private void OnDelayCall()
        {
            if (OnDelayCallDelegateEvent != null)
            {
                OnDelayCallDelegateEvent();
            }
        }
    }
}
