/*
 * Each test logs in through Server, opens a lobby screen for news, notices, top-up or cash-out,
 * checks the tagged request the client sent, then feeds a tagged reply and checks what the popups
 * show. Log captures console output, because an opened link shows up there as an "OpenURL: " line.
 */
using System;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs and puts it back in finally, so
    /// an action that throws still leaves later tests writing to the real console.
    /// </summary>
    static string Log(Action action)
    {
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(stdout); }
        return log.ToString();
    }

    /// <summary>The data configs again, with the shop's lists.</summary>
    static void Configs(params object[] slots)
    {
        // Resends the same 209 slots that AcceptLogin sends, with extra key, value pairs appended;
        // the shop screens read their lists from these extra slots, so it must run after LogIn and
        // before the screen is opened.
        Server.Reply(209, new object[] { 1, 1000, 2, 500, 3, "{}", 4, "{\"Zen\":[1000,5000,10000],\"Gold\":[100,500,1000]}" }.Concat(slots).ToArray());
    }

    [Fact]
    public void NewsShowsTheItemsOrSaysThereAreNone()
    {
        Server.LogIn();
        GameController.Instance.PanelTop.onNewsClick();
        Assert.NotNull(Server.Last(411));
        // An empty string in slot 1 gives the toast instead of a list.
        Server.Reply(417, 1, "");
        Assert.Equal("Chưa có tin tức mới!", PopupToast.instance.lblContent.text);
        Server.Reply(417, 1, "[{\"EventID\":1,\"Title\":\"Khuyến mãi\",\"Detail\":\"Nạp thẻ x2\",\"Link\":\"http://news.example/1\",\"LinkImage\":\"\"}]");
        AdsItem item = PopupAds.instance.ListAds.Single();
        Assert.Equal("Khuyến mãi", item.lblTitle.text);
        Assert.Contains("OpenURL: http://news.example/1", Log(() => item.SendMessage("OnClick")));
    }

    [Fact]
    public void NoticeRunsAcrossAndRepeats()
    {
        Server.LogIn();
        Server.Reply(410, 1, "{\"Type\":0,\"Message\":\"Bảo trì lúc 23h\",\"DisplayDuration\":2,\"RepeatTimes\":2,\"RepeatDuration\":1}");
        NotificationContent content = PopupNotification.instance.notiContent;
        Assert.Equal("Bảo trì lúc 23h", content.GetComponent<UILabel>().text);
        Assert.True(content.isMoving);
        // Engine.Run moves the clock on: with DisplayDuration 2 the text has stopped by 2.2 s,
        // after the 1 s RepeatDuration pause it moves again at 3.4 s, and 6 s more outlasts the
        // repeats, after which the popup hides itself.
        Engine.Run(2.2f);
        Assert.False(content.isMoving);
        Engine.Run(1.2f);
        Assert.True(content.isMoving);
        Engine.Run(6f);
        Assert.False(PopupNotification.instance.gameObject.activeSelf);

        // The first notice hid the popup, so it is shown again; this Type 1 notice has a
        // DisplayTime 5 s ahead, so it has not appeared at 3 s but has by 6 s.
        PopupNotification.instance.gameObject.SetActive(true);
        Server.Reply(410, 1, "{\"Type\":1,\"Message\":\"Sự kiện mới\",\"DisplayTime\":\"" + DateTime.Now.AddSeconds(5).ToString("s") + "\",\"DisplayDuration\":2,\"RepeatTimes\":1,\"RepeatDuration\":1}");
        Engine.Run(3f);
        Assert.NotEqual("Sự kiện mới", content.GetComponent<UILabel>().text);
        Engine.Run(3f);
        Assert.Equal("Sự kiện mới", content.GetComponent<UILabel>().text);
    }

    [Fact]
    public void TopUpByCardSmsAndHistoryPages()
    {
        Server.LogIn();
        Configs(5, "[{\"PhoneNumber\":\"8798\",\"Money\":10000,\"Text\":\"NAP {0}\",\"SmsType\":0,\"Balance\":8000}]");
        GameController.Instance.PanelTop.onTopupClick();
        PopupChargeCard popup = PopupChargeCard.instance;
        // An empty card code stops at the toast.
        popup.ICardCode.value = "";
        popup.OnSubmit();
        Assert.Equal("Mã thẻ không được để trống!!!", PopupToast.instance.lblContent.text);
        // Entry 1 of PhoneCardList is the one sent as Vinaphone in slot 1 of request 428.
        popup.PhoneCardList[1].OnClick();
        popup.ICardCode.value = "123456789";
        popup.ICardSerial.value = "987654321";
        popup.OnSubmit();
        OperationRequest card = Server.Last(428);
        Assert.Equal(VippayCard_CardInfo.CardType.Vinaphone, card[1]);
        Assert.Equal("123456789", card[2]);

        // The SMS text "NAP {0}" is filled with the user id, 7 from LogIn, giving "NAP 7".
        popup.onSelectSmsMoney(10000);
        Assert.Contains("OpenURL: sms:8798?body=NAP 7", Log(() => popup.onSelectSmsType(VippayCard_CardInfo.CardType.Viettel)));

        popup.onChargeZenTabClick();
        // The history tab asks for page 1 in slot 1 of request 426; after one row comes back,
        // next() asks for page 2.
        Assert.Equal(1, Server.Last(426)[1]);
        Server.Reply(700, 1, new[] { "2026-12-01" }, 2, new[] { 10000L }, 3, new[] { 30000L }, 4, new[] { 40000L }, 5, new[] { "Nạp thẻ" },
            6, (int)TypeMoney.Zen, 7, 25, 8, 1, 9, 10);
        Assert.Single(popup.gridChargeZen.GetChildList());
        popup.next();
        Assert.Equal(2, Server.Last(426)[1]);
    }

    [Fact]
    public void CashOutAfterConfirmAndCopyTheCard()
    {
        Server.LogIn();
        // Slot 8 set to 1 turns cash-out off and shows the coming-soon toast; 0 with a card list
        // opens the popup.
        Configs(8, 1);
        GameController.Instance.PanelTop.earnMoneyClick();
        Assert.Equal(Localization.Get("comming_soon"), PopupToast.instance.lblContent.text);
        Configs(8, 0, 6, "[{\"amount\":50000,\"zen\":60000}]", 13, "[{\"CardCode\":1,\"CardValue\":50000,\"NumberOfCard\":1}]", 14, "[]");
        GameController.Instance.PanelTop.earnMoneyClick();
        PopupCashOut popup = PopupCashOut.instance;
        Assert.True(popup.gameObject.activeSelf);
        GetCardItem item = popup.GridGetCard.GetComponentInChildren<GetCardItem>();
        item.SendMessage("OnClick");
        // Clicking a card sends nothing until the confirm popup is accepted.
        Assert.Null(Server.Last(422));
        PopupConfirm.instance.onAcceptClick();
        Assert.Contains("\"CardValue\":50000", (string)Server.Last(422)[1]);

        popup.onCashOutTabClick();
        Assert.Equal(2, Server.Last(426)[3]);
        Server.Reply(702, 1, new[] { "2026-12-01" }, 2, new[] { "Viettel" }, 3, new[] { 50000 }, 4, new[] { 1 }, 5, new[] { 60000L },
            6, new[] { "11112222|33334444" }, 7, 1, 8, 1);
        popup.gridChageCard.GetComponentInChildren<ChangeCardItem>().SendMessage("OnClick");
        // The card slot holds "code|serial": the serial shows as the second part and copying puts
        // the first part on the clipboard.
        Assert.Equal("33334444", popup.PopupViewPhoneCard.lblCardSerial.text);
        popup.PopupViewPhoneCard.onCopyCardCode();
        Assert.Equal("11112222", UniClipboard.GetText());
    }
}
