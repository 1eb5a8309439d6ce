/*
 * While open, requests all notices from NoticeManager at start and again each time noticeInterval
 * seconds pass, taking the interval from NetManager.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Scene.Chat;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 主界面信息栏：打开期间每 noticeInterval 秒请求一次公告
    /// </summary>
    public class HomeInfoWindow : BaseWindow
    {
        public float noticeInterval;

        private float lastNoticeTime;

        public override void Initialize()
        {
            // Overwrites any value set on the component, so NetManager decides the interval.
            noticeInterval = NetManager.Instance.NOTICE_TIME_INTERVAL;
            GetAllNotice();
            base.Initialize();
        }

        public void GetAllNotice()
        {
            // The time is stored before the request so Update counts the next interval from here.
            lastNoticeTime = Time.time;
            NoticeManager.Instance.GetAllNotice();
        }

        private void Update()
        {
            // With interval 30 and the last request at 100, the next one comes on the first frame
            // at or after 130.
            if (Time.time - lastNoticeTime >= noticeInterval)
            {
                GetAllNotice();
            }
        }
    }
}
