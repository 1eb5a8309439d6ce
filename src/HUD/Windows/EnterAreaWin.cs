/*
 * Shows a message only from delay seconds after SetMessage until delay plus showTime seconds after
 * it.
 */
using UnityEngine;
using BrateLix.HUD.Windows;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 场景走马灯消息: 延迟 delay 秒后显示 showTime 秒
    /// </summary>
    public class EnterAreaWin : BaseWindow
    {
        public UILabel labMessage;

        private float showAt;
        private float hideAt;

        public void SetMessage(string msg, float delay, float showTime)
        {
            this.labMessage.text = msg;
            // At Time.time 10 with delay 1 and showTime 3, the label shows from 11 until just
            // before 14.
            this.showAt = Time.time + delay;
            this.hideAt = this.showAt + showTime;
            // Called at once so the label is hidden or shown right away, not one frame later.
            this.Update();
        }

        private void Update()
        {
            this.labMessage.gameObject.SetActive(Time.time >= this.showAt && Time.time < this.hideAt);
        }
    }
}
