/*
 * Covers the reward features: online gifts and gift codes, the gift-box event, the lucky wheel,
 * rankings and jackpot funds. Each test logs in, opens a popup or panel, and answers with
 * Server.Reply or, for features that speak JSON, Server.ReplyJson. Requests are checked by
 * operation code and parameter, or by the codeRun field of the JSON sent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests
{
    [Fact]
    public void OnlineBonusClaimAndGiftCode()
    {
        Server.LogIn();
        // These two replies light the gift button, and opening the gift popup clears it.
        Server.Reply(209, 1, 1000, 2, 500, 3, "{}", 4, "{\"Zen\":[1000],\"Gold\":[100]}", 7, 1);
        Server.Reply(429);
        Assert.True(GameController.Instance.PanelGeneral.LightEffect.activeSelf);
        GameController.Instance.PanelGeneral.onGiftClick();
        Assert.NotNull(Server.Last(414));
        Assert.False(GameController.Instance.PanelGeneral.LightEffect.activeSelf);
        // Parallel arrays, one entry per slot: key 2 amounts, key 3 ids; slot 0 is claimed, so its
        // button is disabled and checked, and claiming slot 1 sends id 12.
        Server.Reply(420, 1, new[] { 7, 7 }, 2, new[] { 1000L, 2000L }, 3, new[] { 11, 12 }, 4, new[] { false, true },
            5, new[] { true, false }, 6, new[] { "Đã nhận", "Nhận quà" });
        OnlineGiftItem[] items = PopupGift.instance.GridTime.GetComponentsInChildren<OnlineGiftItem>();
        Assert.Equal("2000 Xu", items[1].lblTitle.text);
        Assert.False(items[0].btnRequestBonus.enabled);
        Assert.True(items[0].checkImage.activeSelf);
        items[1].btnRequestBonus.SendMessage("OnClick");
        Assert.Equal(12, Server.Last(415)[1]);

        // An empty code is rejected with gif_code_empty and nothing sent; a success reply of 5000
        // opens the Gem congratulation and shows the server text under the input.
        PopupGift.instance.inpGiftCode.value = "";
        PopupGift.instance.onSendGiftCode();
        Assert.Equal(Localization.Get("gif_code_empty"), PopupGift.instance.lblValidateGiftCode.text);
        PopupGift.instance.inpGiftCode.value = "TET2027";
        PopupGift.instance.btnSendGiftCode.SendMessage("OnClick");
        Assert.Equal("TET2027", Server.Last(412)[1]);
        Server.Reply(418, 1, true, 3, 5000L, 4, "Nhập mã thành công");
        Assert.Equal(Localization.Get("congrate_to_get") + " 5000 Gem", PopupConfirm.instance.lblContent.text);
        Assert.Equal("Nhập mã thành công", PopupGift.instance.lblValidateGiftCode.text);
    }

    [Fact]
    public void GiftEventCountsOpensAndListsHistory()
    {
        Server.LogIn();
        // Opening asks for the gift count, and after that reply the next request is getGuide.
        PopupEvent.Open();
        Assert.Equal("getGiftCount", (string)Server.LastJson(406)["codeRun"]);
        Server.ReplyJson(406, "{\"codeRun\":\"getGiftCount\",\"data\":{\"giftCount\":2}}");
        PopupEvent popup = PopupEvent.instance;
        Assert.False(popup.GiftOpen.gameObject.activeSelf);
        Assert.Equal("Còn 2 hộp quà", popup.GiftCountLb.text);
        Assert.Equal("getGuide", (string)Server.LastJson(406)["codeRun"]);
        Server.ReplyJson(406, "{\"codeRun\":\"getGuide\",\"data\":{\"title\":\"Sự kiện Tết\",\"guide\":\"Chơi để nhận quà\"}}");
        Assert.Equal("Sự kiện Tết", popup.TitleLb.text);

        popup.OpenGift();
        Assert.Equal("openGift", (string)Server.LastJson(406)["codeRun"]);
        // The reply's giftCount replaces the count, 1 left, and value 5000 with money type 2 is
        // toasted as 5.000 Gem.
        Server.ReplyJson(406, "{\"codeRun\":\"openGift\",\"data\":{\"giftCount\":1,\"dateTime\":\"2026-12-13\",\"moneyType\":2,\"value\":5000}}");
        Assert.Equal("Chúc mừng bạn nhận được 5.000 Gem", PopupToast.instance.lblContent.text);
        Assert.Equal("Còn 1 hộp quà", popup.GiftCountLb.text);

        popup.HistoryClick();
        // History rows appear one frame after the reply.
        Server.ReplyJson(406, "{\"codeRun\":\"getHistory\",\"data\":[{\"giftCount\":1,\"dateTime\":\"2026-12-13\",\"moneyType\":1,\"value\":300}]}");
        Engine.Frame();
        Assert.Single(popup.HistoryGrid.GetComponentsInChildren<GiftEventHistoryItem>());
    }

    [Fact]
    public void LuckyWheelTurnsToTheServersSlot()
    {
        Server.LogIn();
        GameController.Instance.PanelGeneral.showLuckyWheel();
        SpinWheel wheel = GameController.Instance.PanelGeneral.Wheel;
        // Spinning disables the button; 2.5 s after the result the reward shows 20.000, the wheel
        // is inactive, and reopening toasts that no turns remain.
        wheel.onSpinClick();
        Assert.NotNull(Server.Last(431));
        Assert.False(wheel.btnSpin.isEnabled);
        Server.Reply(502, 1, 2, 2, 3, 3, 20000);
        Engine.Run(2.5f);
        Assert.Equal("20.000", wheel.lblResult.text);
        Assert.False(GameController.IsLuckyWheelActive);
        GameController.Instance.PanelGeneral.showLuckyWheel();
        Assert.Equal("Bạn đã sử dụng hết lượt quay hôm nay", PopupToast.instance.lblContent.text);
    }

    [Fact]
    public void RankingsFetchEachTabOnce()
    {
        Server.LogIn();
        // Show(1) opens the Gold tab, requesting topGold after a frame and disabling that tab.
        PopupRankings.Show(1);
        Engine.Frame();
        Assert.Equal("topGold", (string)Server.LastJson(402)["codeRun"]);
        Assert.False(PopupRankings.instance.TabGold.isEnabled);
        PopupRankings.instance.TabZenClick();
        Assert.Equal("topZen", (string)Server.LastJson(402)["codeRun"]);
        Server.ReplyJson(402, "{\"codeRun\":\"topZen\",\"data\":[{\"displayName\":\"Lan\",\"balance\":\"900000\"},{\"displayName\":\"Minh\",\"balance\":\"500000\"}]}");
        RankingItem[] rows = PopupRankings.instance.Grid.GetComponentsInChildren<RankingItem>();
        Assert.Equal(2, rows.Length);
        Assert.Equal("Lan", rows[0].lblName.text);
        // A second Zen click sends nothing, so the sent count is unchanged.
        int sent = Server.Sent.Count;
        PopupRankings.instance.TabZenClick();
        Assert.Equal(sent, Server.Sent.Count);
    }

    [Fact]
    public void JackpotFundsWinAndHistory()
    {
        Server.LogIn();
        // The Poker fund shows 150.000 with dot separators, while the win toast prints 80000
        // unformatted.
        Server.Reply(501, 1, "{\"POKER\":150000,\"MINI_POKER\":80000}");
        JpItemBalance[] funds = GameController.Instance.PanelJackPotInfo.Grid.GetComponentsInChildren<JpItemBalance>();
        Assert.Equal("150.000", funds.Single(f => f.GameId == GameCode.POKER).lblBalance.text);
        Server.Reply(424, 1, 80000L);
        Assert.Equal("Chúc mừng bạn nổ hũ 80000 Gem", PopupToast.instance.lblContent.text);

        // The Gold tab sends its money type in parameter 1; the reply's arrays give winner names
        // and amounts.
        PopupJPHistory.instance.Game = GameCode.MENU_GAME;
        PopupJPHistory.instance.TabGoldClick();
        Assert.Equal(TypeMoney.Gold, Server.Last(418)[1]);
        Server.Reply(426, 1, new[] { "Lan" }, 2, new[] { 80000L });
        Assert.Equal("Lan", PopupJPHistory.instance.Grid.GetComponentInChildren<JPItem>().lblName.text);
    }
}
