/*
 * Start screen window: on awake it sets the localized click-to-start prompt and adds a UI effect
 * by name, and on start it blanks the version label.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class StartWindow : BaseWindow
    {
        public UILabel server_title;
        public UILabel labClick;
        public UILabel labVersion;
        public GameObject satrtGameBtn;

        public override void OnAwake()
        {
            base.OnAwake();
            labClick.text = LanguageManager.Instance.GetValueByKey("CLICK_START_GAME");

            AddUIEffect("uikaichang");
        }

        public override void OnStart()
        {
            labVersion.text = String.Empty;
            base.OnStart();
        }

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public void OnPlayCallBack()
        {
        }
    }
}
