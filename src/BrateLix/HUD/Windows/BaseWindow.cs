/*
 * Base class for UI windows. Unity's Awake runs OnAwake then Initialize, and Start runs OnStart,
 * which schedules OnShowAnimationEnd 0.3 seconds later; subclasses override these hooks. OnAwake
 * wires the close button to OnClose, which fires OnCloseEvent and destroys the window object.
 * Helpers route opening other windows, spawning HUD objects and UI effects through HUDManager and
 * ResourcesManager, and sending commands through NetManager.
 */
using UnityEngine;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.HUD.Windows
{
    public delegate void WindowDelegateEvent();

    /// <summary>
    /// 窗口基类：Awake → OnAwake、Initialize；Start → OnStart，打开动画结束后 OnShowAnimationEnd；关闭时 OnClose
    /// </summary>
    public class BaseWindow : MonoBehaviour
    {
        public GameObject closeBtn;
        public GameObject bgmask;
        public WindowDelegateEvent OnOKEvent;
        public WindowDelegateEvent OnCloseEvent;

        private void Awake()
        {
            OnAwake();
            Initialize();
        }

        private void Start()
        {
            OnStart();
        }

        public virtual void OnAwake()
        {
            if (closeBtn != null)
            {
                // This replaces any click handler already on the close button; a subclass
                // overriding OnAwake must call the base version to keep it.
                UIEventListener.Get(closeBtn).onClick = OnClose;
            }
        }

        public virtual void Initialize()
        {
        }

        /// <summary>
        /// 播放打开动画，结束时调用 OnShowAnimationEnd
        /// </summary>
        public virtual void OnStart()
        {
            // Invoke finds the method by its name string, so renaming OnShowAnimationEnd would
            // stop it being called.
            Invoke("OnShowAnimationEnd", 0.3f);
        }

        public virtual void OnShowAnimationEnd()
        {
        }

        public virtual void OnTabClick(GameObject button)
        {
        }

        public virtual void OnClose(GameObject button)
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }
            // Listeners run before the object is destroyed; Unity removes the object at the end of
            // the frame.
            Destroy(gameObject);
        }

        public void Close()
        {
            // Close passes null as the button, so any override of OnClose must accept a null
            // argument.
            OnClose(null);
        }

        public void InitTab(GameObject[] tabs)
        {
            foreach (GameObject tab in tabs)
            {
                UIEventListener.Get(tab).onClick = OnTabClick;
            }
            // The first tab is selected at once, so tabs must hold at least one element.
            OnTabClick(tabs[0]);
        }

        public GameObject ShowWindow(string windowName)
        {
            return HUDManager.Instance.ShowWindow(windowName);
        }

        public GameObject InstantiateHUDObject(string prefabName)
        {
            return ResourcesManager.Instance.InstantiateHUDObject(prefabName);
        }

        /// <summary>
        /// 在窗口下添加UI特效
        /// </summary>
        public GameObject AddUIEffect(string effectName)
        {
            GameObject effect = ResourcesManager.Instance.InstantiateGameObject(ResourcesManager.Effect_Prefab_Path + effectName);
            effect.name = effectName;
            // Parenting to the window makes the effect move with it and be destroyed along with
            // it.
            effect.transform.parent = transform;
            effect.transform.localPosition = Vector3.zero;
            SetEffectRenderQueue(effect);
            return effect;
        }

        /// <summary>
        /// 特效显示在窗口之上
        /// </summary>
        public void SetEffectRenderQueue(GameObject go)
        {
            foreach (Renderer render in go.GetComponentsInChildren<Renderer>())
            {
                // 3100 is above Unity's Transparent queue of 3000, so the effect draws after the
                // window. Renderer.material gives each renderer its own material instance, so the
                // shared asset is not changed.
                render.material.renderQueue = 3100;
            }
        }

        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendCommand(cmd, data);
        }

        public void AlertMessageTip(string message)
        {
            InstantiateHUDObject("SmallTip").GetComponent<SmallTip>().labMessage.text = message;
        }
    }
}
