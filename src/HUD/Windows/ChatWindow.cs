/*
 * Shows the public chat panel and its message rows. Initialize fills the localized labels, creates
 * per-channel lists, subscribes to incoming chat and wires the send button. OnStart replays the
 * messages ChatManager has cached through the same OnReciveChatMessage path as live ones,
 * subscribes to server data and shortens the home window's notice interval. Each message becomes a
 * MessageItem row under the table; player messages open the sender's info, and messages with goods
 * info open a read-only weapon tip through command 30002. OnClose removes both subscriptions and
 * restores the notice interval.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Chat.Model.Vo;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{

    public class ChatWindow : BaseWindow
    {
        /// <summary>
        /// Keyed by channel number. Initialize adds keys 0 to 5 with Dictionary.Add, so adding a
        /// key that is already present would throw ArgumentException.
        /// </summary>
        private Dictionary<int, List<ChatVo>> messagesData = new Dictionary<int, List<ChatVo>>();

        /// <summary>
        /// 聊天频道切换标签数组
        /// </summary>
        public GameObject[] tabsArr;

        public UISprite chatContentBG;
        public UIButton btnSend;
        public UIInput txtMessage;
        public UIScrollView messageList;
        public UITable messageContent;

        /// <summary>
        /// OnTabClick sets this to 0, 1 or 2 for tabs named btn1 to btn3; a tab with any other name
        /// leaves it unchanged.
        /// </summary>
        private int currentChannel;
        /// <summary>
        /// Counts rows added since OnStart; once it passes 8, every new row also scrolls the list.
        /// </summary>
        private int messageCount;

        private HomeInfoWindow homeInfoWindow;

        public override void Initialize()
        {
            transform.FindChild("tabs/btn1/labNormal").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_122");
            transform.FindChild("tabs/btn1/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_123");
            transform.FindChild("Input/Input/btnSend/labSel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_128");

            messagesData.Add(0, new List<ChatVo>());
            messagesData.Add(1, new List<ChatVo>());
            messagesData.Add(2, new List<ChatVo>());
            messagesData.Add(3, new List<ChatVo>());
            messagesData.Add(4, new List<ChatVo>());
            messagesData.Add(5, new List<ChatVo>());

            ChatManager.Instance.OnReciveChatMessageDelegateEvent += OnReciveChatMessage;

            // Clicking btnSend runs sendMessage, which filters the input text and sends it.
            btnSend.gameObject.AddComponent<UIEventListener>().onClick = sendMessage;
            InitTab(tabsArr);

            base.Initialize();
        }

        public override void OnStart()
        {

            messageCount = 0;
            //加载缓存数据进来
            foreach (ChatVo vo in ChatManager.Instance.messageList)
            {
                // Cached messages take the same path as live ones, so each gets its own row and
                // counts toward messageCount.
                OnReciveChatMessage(vo);
            }

            NoticeManager.Instance.GetAllNotice();

            base.OnStart();

            // OnClose removes this subscription, so each open-close cycle attaches the handler
            // once.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;

            // Needs a HomeInfoWindow in the scene, because the result is used directly.
            homeInfoWindow = UnityEngine.Object.FindObjectOfType(typeof(HomeInfoWindow)) as HomeInfoWindow;
            // While chat is open, notices are polled at a quarter of the normal interval, floored,
            // and never below 2. An interval of 10 gives 2; an interval of 6 gives 1, which is
            // raised to 2.
            homeInfoWindow.noticeInterval = Mathf.FloorToInt(NetManager.Instance.NOTICE_TIME_INTERVAL / 4);
            if (homeInfoWindow.noticeInterval < 2.0f)
            {
                homeInfoWindow.noticeInterval = 2.0f;
            }
            // Fetches notices at once instead of waiting for the shortened interval.
            homeInfoWindow.GetAllNotice();
        }

        public override void OnTabClick(GameObject button)
        {
            // Puts every tab back to its unselected look before the clicked one is highlighted, so
            // only the clicked tab shows as selected.
            foreach (GameObject tabButton in tabsArr)
            {
                tabButton.transform.Find("selbg").gameObject.SetActive(false);
                tabButton.transform.Find("labSel").gameObject.SetActive(false);

                tabButton.transform.Find("labNormal").gameObject.SetActive(true);
                tabButton.transform.Find("Background").gameObject.SetActive(true);
                
            }

            button.transform.Find("labSel").gameObject.SetActive(true);
            button.transform.Find("selbg").gameObject.SetActive(true);
            button.transform.Find("labNormal").gameObject.SetActive(false);
            button.transform.Find("Background").gameObject.SetActive(false);
            switch (button.name)
            {
                case "btn1":
                    if (currentChannel != 0)
                    {
                        currentChannel = 0;
                    };
                    break;
                case "btn2":
                    if (currentChannel != 1)
                    {
                        currentChannel = 1;
                    };
                    break;
                case "btn3":
                    if (currentChannel != 2)
                    {
                        currentChannel = 2;
                    };
                    break;
            }
        }

        /// <summary>
        /// Builds one row per message. Type 1 is a player message: nickname and optional VIP level
        /// in NGUI color tags, with a click that opens the sender's info. Type 0 shows the plain
        /// content and an optional goods link. Any other type leaves the label as the prefab has
        /// it.
        /// </summary>
        public void OnReciveChatMessage(ChatVo chatVo)
        {

            GameObject messageStripItem = ResourcesManager.Instance.InstantiateHUDObject("MessageItem");
            Transform itemTransform = messageStripItem.transform;

            UILabel messageLabel = itemTransform.FindChild("Labmessage").GetComponent<UILabel>();
            GameObject goodsContent = itemTransform.FindChild("goods").gameObject;
            if (chatVo.type == 1)
            {
                if (chatVo.vip > 0)
                {
                    // With nickname N, vip 3 and content hi, the label reads N, then [VIP3], then
                    // :hi, each part in its own color tag.
                    messageLabel.text = "[4fe6f7]" + chatVo.nickname + "[-][ffff00][VIP" + chatVo.vip + "][-]:" + chatVo.content;
                }
                else
                {
                    messageLabel.text = "[4fe6f7]" + chatVo.nickname + "[-]:" + chatVo.content;

                }

                messageStripItem.AddComponent<UIEventListener>().onClick = OnShowUserInfo;
                // OnShowUserInfo parses this name back with int.Parse, so it has to stay the
                // numeric uid.
                messageStripItem.name = chatVo.uid + "";
                goodsContent.SetActive(false);
            }
            else if (chatVo.type == 0)
            {

                messageLabel.text = chatVo.content;
                messageLabel.color = Color.white;
                // goodsinfo is split on '|' with goods_id first and id second, for example 12|345.
                // With only one part, the goods block is shown but its labels and icon are never
                // filled.
                if (chatVo.goodsinfo != string.Empty)
                {
                    goodsContent.SetActive(true);
                    string[] goods = chatVo.goodsinfo.Split('|');
                    if (goods.Length > 1)
                    {
                        try
                        {
                            int goods_id = int.Parse(goods[0]);
                            int id = int.Parse(goods[1]);
                            goodsContent.transform.FindChild("goods_id").GetComponent<UILabel>().text = goods_id.ToString();

                            // OnShowGoodsInfo later reads id back from this label, so the row
                            // itself carries what its click needs.
                            goodsContent.transform.FindChild("id").GetComponent<UILabel>().text = id.ToString();

                            GoodsBasic basicGood = GoodsListManage.Instance.getBasicGood(goods_id);
                            GameObject icon = goodsContent.transform.FindChild("icon").gameObject;
                            icon.GetComponent<UITexture>().mainTexture = basicGood.goodsIcon();

                            goodsContent.AddComponent<UIButton>().tweenTarget = icon;
                            // Uses GetComponent rather than AddComponent, so a UIEventListener has
                            // to be on goodsContent already. A failure here, like any failure in
                            // this block, is caught below.
                            goodsContent.GetComponent<UIEventListener>().onClick = OnShowGoodsInfo;
                        }
                        catch
                        {
                            // Any parse or lookup failure above hides only the icon; labels that
                            // were already set keep their text.
                            goodsContent.transform.FindChild("icon").gameObject.SetActive(false);
                        }
                    }
                }
            }

            itemTransform.FindChild("labTime").GetComponent<UILabel>().text = string.Empty;

            // Lets a drag that starts on the row scroll the message list.
            messageStripItem.AddComponent<UIDragScrollView>().scrollView = messageList;

            itemTransform.parent = messageContent.transform;
            itemTransform.localPosition = Vector3.zero;
            itemTransform.localScale = Vector3.one;
            // The row and all its children take the table's layer, so the camera that draws that
            // layer renders them and handles their input.
            NGUITools.SetLayer(messageStripItem, itemTransform.parent.gameObject.layer);
            NGUITools.SetChildLayer(messageStripItem.transform, itemTransform.parent.gameObject.layer);
            // Asks the UITable to lay out its children again, so the new row gets its place.
            messageContent.repositionNow = true;
            messageCount++;
            // From the ninth row on, each new message moves the scroll view by 50 units.
            if (messageCount > 8)
            {
                messageList.MoveRelative(new Vector3(0, 50, 0));
            }
        }

        /// <summary>
        /// The WordFilter result, not the raw input, is what gets checked for empty and cut to 50
        /// characters: a 60-character result sends its first 50. It is always sent as
        /// MessageType.PUBLIC, whatever tab is selected.
        /// </summary>
        private void sendMessage(GameObject button)
        {
            string mText = txtMessage.value.Trim();
            WordFilter.Instance.SourceText = mText;
            mText = WordFilter.Instance.Filter('*');
            if (mText == string.Empty)
            {
                return;
            }
            if (mText.Length > 50)
            {
                mText = mText.Substring(0, 50);
            }
            ChatManager.Instance.SendMessage(mText, MessageType.PUBLIC);
            txtMessage.value = string.Empty;
        }

        void OnShowUserInfo(GameObject button)
        {
            int uid = int.Parse(button.name);
            // uid is assigned only after ShowWindow has opened the window.
            UserInfoWindow win = ShowWindow("UserInfoWindow").GetComponent<UserInfoWindow>();
            win.uid = uid;
        }

        void OnShowGoodsInfo(GameObject button)
        {
            // Reads the id stored in the row's goods block and asks the server for that item with
            // command 30002; the reply arrives in OnReceiveServerData.
            int id = int.Parse(button.transform.FindChild("id").GetComponent<UILabel>().text);
            CCMD30002 ccmd30002 = new CCMD30002();
            ccmd30002.gid = id;
            SendDataToServer(30002, ccmd30002);
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="cmd">对应的命令号</param>
        /// <param name="data">接收到的数据</param>
        void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only command 30002 is handled here; any other command that reaches this window is
            // ignored.
            switch (cmd)
            {
                case 30002:
                    // The cast expects every 30002 reply to be an SCMD30002.
                    SCMD30002 scmd30002 = (SCMD30002)data;
                    EquipVO equipVo = EquipManager.Instance.GetEquipByGoodsInfo(scmd30002.goodsInfo);
                    GameObject window = ShowWindow("WeaponTip");
                    WeaponTip weaponTip = window.GetComponent<WeaponTip>();
                    weaponTip.viewOnly = true;
                    weaponTip.ShowTipMsg(equipVo, WeaponTip.TYPE_ONBODY);
                    break;
            }
        }

        public override void OnClose(GameObject button)
        {
            // Puts back the full notice interval that OnStart shortened.
            homeInfoWindow.noticeInterval = NetManager.Instance.NOTICE_TIME_INTERVAL;

            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            // Both handlers are removed here, so the managers stop calling into the closed window.
            ChatManager.Instance.OnReciveChatMessageDelegateEvent -= OnReciveChatMessage;
            base.OnClose(button);
        }
    }
}
