/*
 * Tests of the chat window, opened from the home screen in each test's constructor and given 0.1 s
 * of frames to build its rows. Row reads a child of the message table, and Send fills the input,
 * clicks send, runs frames and returns the newest row's text. The tests cover the replayed
 * history, sent and received formatting, tabs, the player link, closing, banned words, the length
 * cut and item notices.
 */
using UnityEngine;
using Xunit;
using BrateLix.HUD;
using BrateLix.Scene.Chat;
using BrateLix.Scene.Chat.Model.Vo;
using BralaVio.FightCorpse.HUD.Windows;

public class ChatTests : GameTest
{
    private ChatWindow chat;

    public ChatTests()
    {
        chat = HUDManager.Instance.ShowWindow("ChatWindow").GetComponent<ChatWindow>();
        Game.Run(0.1f);
    }

    private Transform Row(int index)
    {
        Transform table = chat.messageContent.transform;
        // A negative index counts from the end: on a table of 5 rows, Row(-1) gives child 4, the
        // newest.
        return table.GetChild(index < 0 ? table.childCount + index : index);
    }

    private static string Text(Transform row)
    {
        return row.Find("Labmessage").GetComponent<UILabel>().text;
    }

    private string Send(string text)
    {
        chat.txtMessage.value = text;
        Game.Click("ChatWindow/Input/Input/btnSend");
        Game.Run(0.1f);
        return Text(Row(-1));
    }

    [Fact]
    public void ChatReplaysSendsAndLinksPlayers()
    {
        HomeInfoWindow home = Game.Find("HomeInfoWindow").GetComponent<HomeInfoWindow>();
        Assert.Equal(ChatManager.Instance.messageList.Count, chat.messageContent.transform.childCount);
        Assert.Equal("Welcome! Be polite in chat.", Text(Row(1)));
        Assert.Equal(2f, home.noticeInterval);

        // The input is trimmed, and the row puts the sender's name in NGUI colour markup before a
        // colon.
        Assert.Equal("[4fe6f7]Hunter[-]:hello", Send("  hello "));
        Assert.Equal("", chat.txtMessage.value);

        Game.Click("ChatWindow/tabs/btn2");
        Assert.NotNull(Game.Find("ChatWindow/tabs/btn2/selbg"));
        Assert.Null(Game.Find("ChatWindow/tabs/btn1/selbg"));

        Game.Click("ChatWindow/list/table/" + Row(-1).name);
        Game.Run(0.02f);
        UserInfoWindow user = Game.Find("UserInfoWindow").GetComponent<UserInfoWindow>();
        Assert.Equal(GameServer.Instance.role.id, user.uid);
        user.Close();

        chat.Close();
        Game.Run(0.02f);
        // The home notice interval is 2 s while chat is open and 6 s once it closes.
        Assert.Equal(6f, home.noticeInterval);
        int count = ChatManager.Instance.messageList.Count;
        ChatManager.Instance.SendMessage("later", MessageType.PUBLIC);
        Game.Run(0.1f);
        Assert.Equal(count + 1, ChatManager.Instance.messageList.Count);
        // After closing, the manager still records messages, but its event no longer holds the
        // window's handler.
        Assert.Null(ChatManager.Instance.OnReciveChatMessageDelegateEvent);
    }

    [Fact]
    public void SendMasksBannedWordsCutsAt50AndSkipsBlank()
    {
        // " you idiot " plus 60 a's trims to 70 characters and is cut to 50, the 10 of "you idiot
        // " and 40 a's, with "idiot" masked as five stars.
        Assert.Equal("[4fe6f7]Hunter[-]:you ***** " + new string('a', 40), Send(" you idiot " + new string('a', 60)));
        int count = ChatManager.Instance.messageList.Count;
        // A blank message must add nothing to the manager's list.
        chat.txtMessage.value = "   ";
        Game.Click("ChatWindow/Input/Input/btnSend");
        Game.Run(0.1f);
        Assert.Equal(count, ChatManager.Instance.messageList.Count);
    }

    [Fact]
    public void VipTagAboveZero()
    {
        ChatVo vo = new ChatVo();
        vo.type = 1;
        vo.uid = 7;
        vo.nickname = "Ann";
        vo.vip = 2;
        vo.content = "hi";
        chat.OnReciveChatMessage(vo);
        Assert.Equal("[4fe6f7]Ann[-][ffff00][VIP2][-]:hi", Text(Row(-1)));
    }

    [Fact]
    public void ItemNoticeOpensViewOnlyWeaponTip()
    {
        Transform goods = null;
        // Scans rows from the first until one has an active goods child.
        for (int i = 0; goods == null; i++)
        {
            goods = Row(i).Find("goods");
            goods = goods.gameObject.activeSelf ? goods : null;
        }
        Assert.NotNull(goods.Find("icon").GetComponent<UITexture>().mainTexture);
        goods.GetComponent<UIEventListener>().onClick(goods.gameObject);
        Game.Run(0.1f);
        WeaponTip tip = Game.Find("WeaponTip").GetComponent<WeaponTip>();
        Assert.True(tip.viewOnly);
        Assert.Equal("M4 Rifle", tip.labName.text);
        Assert.Equal("130", tip.labAttack.text);
        tip.Close();
    }
}
