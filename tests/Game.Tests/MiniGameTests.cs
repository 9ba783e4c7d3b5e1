/*
 * Exercises the mini-games that run beside the lobby. Each test opens a game through
 * MiniGameManager.JoinGameRequest and checks the join request with Server.LastMini. It then feeds
 * game-scoped replies with Server.ReplyMini(game, code, key, value, …) and advances time with
 * Engine.Run so animations and timers finish before labels are read. Mini Poker, the slot machine,
 * Tai Xiu, Up Down and Tom Cua Ca are driven through opening, betting and results, and most of
 * them through closing. Up Down exchanges UTF-8 JSON under one data tag, which the two helpers
 * encode and decode.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using Xunit;

public class MiniGameTests
{
    [Fact]
    public void MiniPokerOpenBetSpinHistoryAndClose()
    {
        Server.LogIn();
        // Asking the mini-game manager for Ba Cay must not raise the loading popup; the Mini Poker
        // join then sends its game code in parameter 102.
        MiniGameManager.JoinGameRequest(GameCode.BA_CAY);
        Assert.False(PopupLoading.instance.gameObject.activeSelf);
        MiniGameManager.JoinGameRequest(GameCode.MINI_POKER);
        Assert.Equal((int)GameCode.MINI_POKER, Server.LastMini(301)[102]);
        // The join reply seeds the fund, 500000 shown with dot separators, and session 77.
        Server.ReplyMini(GameCode.MINI_POKER, MiniPokerTag.S_PLAYER_JOIN_MINI_POKER, 1, 500000L, 2, 20000L, 3, 50000L, 4, (int)TypeMoney.Zen, 5, 77L);
        MiniPokerController game = MiniPokerController.Instance;
        MiniPokerManager view = MiniPokerManager.Instance;
        Assert.True(game.gameObject.activeInHierarchy);
        Assert.Equal("Phiên #77", view.txPhien.text);
        Assert.Equal("500.000", view.txTongQuy.text);

        // With the second bet button chosen, the spin request's money parameter carries 1.
        view.listBtSelectMoney[1].SendMessage("OnClick");
        game.btQuay();
        OperationRequest spin = Server.LastMini(MiniPokerTag.M_QUAY_MINI_POKER);
        Assert.Equal(1L, spin[(byte)ParameterCode.MONEY]);
        Assert.Equal(TypeMoney.Zen, spin[(byte)ParameterCode.MONEY_TYPE]);
        // The result sets startQuay and the Zen balance to 19000 at once; after 6 s the reels
        // stop, and the card of the first column anchored at 0 shows 1_bich.
        Server.ReplyMini(GameCode.MINI_POKER, MiniPokerTag.S_RESULT_QUAY_MINI_POKER, 1, new[] { 0, 36, 40, 44, 48 }, 3, (int)TypeMiniPoker.STRAIGHT_FLUSH_ACE,
            4, (int)TypeMoney.Zen, 5, 519000L, 9, 50000L, 6, 500000L, 7, 100000L, 8, 501000L, 10, 78L, 11, 500000L);
        Assert.True(view.startQuay);
        Assert.Equal(19000, Mine.Zen);
        Engine.Run(6f);
        Assert.False(view.startQuay);
        Assert.Equal("1_bich", view.listCardView1.Single(s => s.bottomAnchor.absolute == 0).spriteName);

        // Switching money type sends Gold, and the reply's key 1 becomes the shown fund, 90.000.
        game.ChangeTypeMoney();
        Assert.Equal(TypeMoney.Gold, Server.LastMini(MiniPokerTag.M_TYPE_MONEY)[(byte)ParameterCode.MONEY_TYPE]);
        Server.ReplyMini(GameCode.MINI_POKER, MiniPokerTag.S_CHANGE_TYPE_MONEY, 1, 90000L, 2, 501000L, 3, 50000L, 4, 519000L, 5, (int)TypeMoney.Gold);
        Assert.Equal(TypeMoney.Gold, game.curentTypeMoney);
        Assert.Equal("90.000", view.txTongQuy.text);

        game.history.onHistoryButtonClick(TypeMoney.Gold);
        Assert.Equal(Mine.Id, Server.LastMini(MiniPokerTag.M_HISTORY)[(byte)ParameterCode.USER_ID]);
        // The history row reuses the result card ids, and its fifth card must show k_bich.
        Server.ReplyMini(GameCode.MINI_POKER, MiniPokerTag.S_HISTORY, 2, new[] { new object[] { 78L, "12:00", 1000L, new[] { 0, 36, 40, 44, 48 }, 0L } });
        Assert.Equal("k_bich", game.history.listItemHistory[0].listSprResult[4].spriteName);
        // Jackpot history goes out as a lobby request with the game code in parameter 2.
        game.ShowJpHistory();
        Assert.Equal(GameCode.MINI_POKER, Server.Last(418)[2]);
        view.btCloseMiniPoker();
        Assert.False(game.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SlotMachineOpenAndSpin()
    {
        Server.LogIn(zen: 20000);
        MiniGameManager.JoinGameRequest(GameCode.SLOT_MACHINE);
        Assert.Equal((int)GameCode.SLOT_MACHINE, Server.LastMini(301)[102]);
        // Starting from 20000 Zen, the bet of 100 in key 6 on the three lines in key 7 gives the
        // total 300, and requesting a spin deducts it at once: 20000 − 300 = 19700.
        Server.ReplyMini(GameCode.SLOT_MACHINE, SlotMachineTag.S_OPEN_GAME_SUCCESS, 1, 100, 2, 6, 3, "[]", 4, new[] { 1f, 2f }, 5, 1f,
            6, 100, 7, new[] { 0, 1, 2 }, 8, 0, 9, 0, 10, 20000L, 11, 5000L, 12, new[] { "a", "b", "c", "d", "e", "f" }, 13, 99L);
        SlotMachineManager view = SlotMachineManager.instance;
        Assert.Equal("Phiên #99", view.PhienIdText.text);
        Assert.Equal("5.000", view.JackportValueText.text);
        Assert.Equal("300", view.TotalBetText.text.Replace(".", ""));

        Assert.True(SlotMachineController.instance.RequestSpin());
        Assert.Equal(19700, Mine.Zen);
        OperationRequest spin = Server.LastMini(SlotMachineTag.M_SPIN);
        Assert.Equal(new[] { 0, 1, 2 }, spin[2]);
        Assert.Equal(100, spin[3]);
        int[] column = { 1, 2, 3 };
        // Every reel gets the same column; key 9 confirms 19700, key 13 gives the next session 100
        // and key 14 the jackpot 5200, shown once the 6 s spin ends.
        Server.ReplyMini(GameCode.SLOT_MACHINE, SlotMachineTag.S_ROLL_SUCCESS, 1, column, 2, column, 3, column, 4, column, 5, column,
            6, new int[0], 7, new int[0], 8, 0L, 9, 19700L, 10, 0, 11, 1, 12, false, 13, 100L, 14, 5200L);
        Engine.Run(6f);
        Assert.Equal("Phiên #100", view.PhienIdText.text);
        Assert.Equal(19700, Mine.Zen);
        Assert.Equal("5.200", view.JackportValueText.text);

        // One bonus wheel turn: the wheel stops on the server's item and pays its balance.
        Assert.True(view.PanelMiniGame.gameObject.activeSelf);
        view.PanelMiniGame.OnSpinBtnClick();
        Assert.NotNull(Server.LastMini(SlotMachineTag.M_SPIN_MINIGAME));
        // Key 3 is the paid balance, 19900, which is 19700 plus the 200 in key 4; after 10 s the
        // bonus panel has closed.
        Server.ReplyMini(GameCode.SLOT_MACHINE, SlotMachineTag.S_SPIN_MINIGAME_SUCCESS, 1, 0, 2, 1, 3, 19900L, 4, 200L);
        Engine.Run(10f);
        Assert.Equal(19900, Mine.Zen);
        Assert.False(view.PanelMiniGame.gameObject.activeSelf);

        SlotMachineController.instance.RequestGameRole();
        // The payout-table reply holds three groups, each a pair of arrays; the first row found in
        // the grid must read 5x.
        Server.ReplyMini(GameCode.SLOT_MACHINE, SlotMachineTag.S_GAME_ROLE, 1, new object[] { new[] { 0 }, new[] { 50 } },
            2, new object[] { new[] { 1 }, new[] { 5 } }, 3, new object[] { new[] { 2 }, new[] { 2 } });
        Assert.Equal("5x", view.PanelGameRole.Grid.GetComponentInChildren<Slot_RoleRewardItemInfo>().TimesLabel.text);
    }

    [Fact]
    public void TaiXiuShortInfoOpenBetDiceHistoriesAndClose()
    {
        Server.LogIn();
        // A short-info push makes exactly one lobby tile show the Tai Xiu countdown, 30; after 2.1
        // s it reads 28, one step per elapsed second.
        Server.Reply(425, 1, (int)GameCode.TAI_XIU, 2, 1L, 3, (int)StatusWait.WaitToBet, 4, 30, 5, true);
        TaixiuShortInfoItem shortInfo = GameController.Instance.PanelGeneral.Grid.GetComponentsInChildren<GameItem>()
            .Single(g => g.TaixiuShortInfo.gameObject.activeSelf).TaixiuShortInfo;
        Assert.Equal("30", shortInfo.timeText.text);
        Engine.Run(2.1f);
        Assert.Equal("28", shortInfo.timeText.text);

        MiniGameManager.JoinGameRequest(GameCode.TAI_XIU);
        Assert.Equal((int)GameCode.TAI_XIU, Server.LastMini(301)[102]);
        // The open reply carries session 55, per-side counts and bets, and in key 16 the earlier
        // sessions 53 and 54 with their dice.
        Server.ReplyMini(GameCode.TAI_XIU, 400, 1, 55L, 2, (int)StatusWait.WaitToBet, 3, 40, 4, (int)TypeMoney.Zen, 5, 3, 6, 30000L, 7, 2, 8, 20000L,
            9, 1, 10, 2, 11, 3, 12, 20000L, 13, 0L, 14, 0L, 15, new[] { (int)TypeMoney.Zen, (int)TypeMoney.Gold },
            16, new[] { new object[] { 53L, 6, 6, 5 }, new object[] { 54L, 1, 2, 3 } });
        TaiXiuManager view = TaiXiuManager.Instance;
        Assert.Equal("Phiên #55", view.txPhien.text);
        Assert.Equal("(3)", view.txNumUserTai.text);

        // Betting 5000 on Tai sends amount and side; the reply's 15000 becomes the Zen balance and
        // 5000 the shown Tai stake.
        view.inputBetTai.value = "5000";
        view.Bet();
        OperationRequest bet = Server.LastMini(445);
        Assert.Equal(5000L, bet[2]);
        Assert.Equal(BetType.TAI, bet[3]);
        Server.ReplyMini(GameCode.TAI_XIU, 402, 1, 15000L, 2, 5000L, 3, 0L);
        Assert.Equal(15000, Mine.Zen);
        Assert.Equal(AppUtils.FormatMoney(5000, true), view.txValueBetTai.text);

        // A push into the opening phase carries dice 6, 5 and 4, whose total 15 shows after 2.5 s.
        Server.ReplyMini(GameCode.TAI_XIU, 401, 1, 55L, 2, (int)StatusWait.WaitToOpen, 3, 10, 4, (int)TypeMoney.Zen, 5, 3, 6, 35000L, 7, 2, 8, 20000L,
            9, 6, 10, 5, 11, 4, 12, 15000L, 13, 5000L, 14, 0L);
        Engine.Run(2.5f);
        Assert.Equal("15", view.txTongDiemXX.text);

        view.OnPlayerHistoryBtnClick();
        Assert.NotNull(Server.LastMini(448));
        Server.ReplyMini(GameCode.TAI_XIU, 405, 1, new[] { new object[] { 54L, "12:00", (int)BetType.TAI, 5000L, 0L, 9800L } });
        Assert.True(view.historyPlayerGrp.gameObject.activeSelf);
        Assert.Single(view.historyPlayerGrp.lstHistory.lines);

        // Clicking result 1 must send operation 101 with sub-code 447 in parameter 103 and session
        // 54 in parameter 2, so the test searches all sent requests for it.
        PhiensManager.Instance.listResultPhien[1].clickItem();
        Assert.Contains(Server.Sent, o => o.OperationCode == 101 && (int)o[103] == 447 && (long)o[2] == 54L);
        // The detail reply's dice 1, 2 and 3 give the shown total 6.
        Server.ReplyMini(GameCode.TAI_XIU, 406, 1, new object[] { 54L, 1, 2, 3, "2026-12-13", (int)TypeMoney.Zen, 10000L, 8000L, 0L, 0L,
            new object[] { new object[] { "12:00", "player1", 0L, 5000L } }, new object[0] }, 2, 1);
        Assert.Equal("Phiên #54", view.chiTietPhien.PhienIdText.text);
        Assert.Equal("6", view.chiTietPhien.tongxucxac.text);

        TaiXiuBoardController.Instance.OnCloseGame();
        Assert.NotNull(Server.LastMini(446));
        Assert.False(TaiXiuBoardController.Instance.gameObject.activeInHierarchy);
    }

    /// <summary>
    /// Delivers an Up Down message as UTF-8 bytes under key 1 of the single data tag.
    /// </summary>
    static void UpDown(string json)
    {
        Server.ReplyMini(GameCode.UP_DOWN, UpDownNetwork.UP_DOWN_DATA_TAG, 1, System.Text.Encoding.UTF8.GetBytes(json));
    }

    /// <summary>
    /// Decodes the JSON of the last Up Down request; each call re-reads whatever was sent last.
    /// </summary>
    static SimpleJSON.JSONNode LastUpDown()
    {
        return SimpleJSON.JSON.Parse(System.Text.Encoding.UTF8.GetString((byte[])Server.LastMini(UpDownNetwork.UP_DOWN_DATA_TAG)[1]));
    }

    [Fact]
    public void UpDownStartGuessCollectAndClose()
    {
        Server.LogIn(gold: 50000);
        MiniGameManager.JoinGameRequest(GameCode.UP_DOWN);
        Assert.Equal(13, Server.LastMini(301)[102]);
        // The join reply sets session 12, prize 2000 and the coin icon for money type 1; the board
        // is checked after 1 s.
        UpDown("{\"codeRun\":\"joinGame\",\"ok\":true,\"moneyType\":1,\"prize\":\"2000\",\"card\":{\"cardNumber\":5,\"cardType\":0},"
            + "\"playing\":false,\"session\":\"12\",\"balance\":\"50000\"}");
        var board = (UpDownBoard)MiniGameManager.GetGame((int)GameCode.UP_DOWN);
        Engine.Run(1f);
        Assert.True(board.gameObject.activeInHierarchy);
        Assert.Equal("Phiên: 12", board.SessionLb.text);
        Assert.Equal(AppUtils.FormatMoney(2000, true, string.Empty, string.Empty), board.PrizeSum.text);
        Assert.Equal("_0004_xu", board.MoneyIcon.spriteName);

        // NewRound sends start with a 1000 bet; the reply deals card 7 and the amounts for up
        // (1500) and down (1800), read after a 3 s deal.
        board.NewRound();
        Engine.Run(0.2f);
        Assert.Equal("start", (string)LastUpDown()["codeRun"]);
        Assert.Equal("1000", (string)LastUpDown()["startBet"]);
        UpDown("{\"codeRun\":\"start\",\"ok\":true,\"card\":{\"cardNumber\":7,\"cardType\":1},\"playing\":true,\"session\":\"13\",\"balance\":\"49000\","
            + "\"prize\":\"1000\",\"ACount\":0,\"winUp\":\"1500\",\"winDown\":\"1800\",\"time\":30,\"currentBet\":\"1000\",\"history\":[{\"cardNumber\":7,\"cardType\":1}]}");
        Engine.Run(3f);
        Assert.Equal(7, board.CardController.GetNumber());
        Assert.Equal(AppUtils.FormatMoney(1500, true), board.BetUpInfo.text);

        // Guessing up sends up true; the bet reply deals 9 and raises the current bet to 1500.
        board.BetUp();
        Engine.Run(0.2f);
        Assert.True(LastUpDown()["up"].AsBool);
        UpDown("{\"codeRun\":\"bet\",\"ok\":true,\"result\":1,\"currentBet\":\"1500\",\"ACount\":0,\"card\":{\"cardNumber\":9,\"cardType\":2},"
            + "\"winUp\":\"2500\",\"winDown\":\"1700\",\"prize\":\"1500\",\"time\":30,\"history\":[{\"cardNumber\":7,\"cardType\":1},{\"cardNumber\":9,\"cardType\":2}]}");
        Engine.Run(3f);
        Assert.Equal(9, board.CardController.GetNumber());
        Assert.Equal(AppUtils.FormatMoney(1500, true), board.CurrentBetInfo.text);

        // With a round in play NewRound sends endRound; its reply sets the balance to 50500 and
        // resets the current bet to 0.
        board.NewRound();
        Engine.Run(0.2f);
        Assert.Equal("endRound", (string)LastUpDown()["codeRun"]);
        UpDown("{\"codeRun\":\"endRound\",\"ok\":true,\"amount\":\"1500\",\"balance\":\"50500\"}");
        Assert.Equal(AppUtils.FormatMoney(50500, true), board.MoneyLb.text);
        Assert.Equal("0", board.CurrentBetInfo.text);
        Engine.Run(1f);

        // The Gold tab is selected but the history reply is for Zen, and the test expects no rows.
        board.OpenInfo();
        board.PopUpHistory.TabGoldClick();
        UpDown("{\"codeRun\":\"getHistory\",\"moneyType\":" + (int)TypeMoney.Zen + ",\"data\":[{\"session\":12,\"time\":\"12:00\","
            + "\"betValue\":\"1000\",\"results\":\"{\\\"cardNumber\\\":5,\\\"cardType\\\":0}\",\"note\":\"\",\"winValue\":\"0\"}]}");
        Assert.Empty(board.PopUpHistory.Grid.GetComponentsInChildren<UpDownPopUpHistoryItem>());

        // A prize message after closing must still toast the amount with Gold.
        board.Close();
        Assert.False(board.gameObject.activeInHierarchy);
        UpDown("{\"codeRun\":\"gotPrize\",\"amount\":\"5000\",\"balance\":\"55500\"}");
        Engine.Run(1f);
        Assert.Equal(string.Format(Localization.Get("get_jack_pot"), "5000 Gold"), PopupToast.instance.lblContent.text);
    }

    [Fact]
    public void TomCuaCaBetConfirmDiceRankingAndClose()
    {
        // Opens the game; the server's IN reply seats the player with the Zen balance and turn given.
        void Open(long zen, int turn)
        {
            MiniGameManager.JoinGameRequest(GameCode.TOM_CUA_CA);
            // Key 22 is the Zen balance and key 34 the turn shown in lbTurn; both six-slot arrays
            // start with no bets.
            Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.IN, 20, SATE_GAME.STARTED, 27, 0, 21, (int)TypeMoney.Zen, 25, new long[6], 22, zen, 36, 50000L,
                26, new long[6], 34, turn, 24, new[] { "0/1/2" }, 23, 30);
        }

        Server.LogIn();
        Open(20000L, 41);
        Assert.Equal(11, Server.LastMini(301)[102]);
        var board = (TccBoardController)MiniGameManager.GetGame((int)GameCode.TOM_CUA_CA);
        Assert.True(board.gameObject.activeInHierarchy);
        Assert.Equal("41", board.lbTurn.text);

        // Amount button 1 stakes 500 per click, so two clicks on cell 2 make 1000 and the shown
        // balance falls from 20000 to 19.000 before anything is sent.
        board.rbAmountBet.GameObjects[1].SendMessage("OnClick");
        board.Cells[2].SendMessage("OnClick");
        board.Cells[2].SendMessage("OnClick");
        Assert.Equal("1.000", board.Cells[2].lbUserBet.text);
        Assert.Equal("19.000", board.player.lbBalance.text);
        // Confirming sends the six per-cell stakes and their total, 1000, with the money type.
        board.onConfirmClick();
        PopupConfirm.instance.onAcceptClick();
        OperationRequest bet = Server.LastMini(OperationCode.BOARD_BET);
        Assert.Equal(new long[] { 0, 0, 1000, 0, 0, 0 }, bet[29]);
        Assert.Equal(1000L, bet[28]);
        Assert.Equal(TypeMoney.Zen, bet[PropertyCode.ParamMoneyType]);
        // Once confirmed, the stake is recorded in UserBetZen, and a further click takes another
        // 500, showing 18.500.
        Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.BOARD_BET, 26, new long[] { 0, 0, 1000, 0, 0, 0 }, 27, 0, 21, (int)TypeMoney.Zen);
        Assert.Equal(1000, board.Cells[2].UserBetZen[0]);
        board.Cells[2].SendMessage("OnClick");
        Assert.Equal("18.500", board.player.lbBalance.text);

        // The open-dice push sets IsTimeOut; the end-session dice 2, 2 and 4 lift the bowl after
        // 2.5 s, with the third die showing the sprite for 4 and cell 2 showing +2.000.
        Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.OPEN_DICE, 25, new long[] { 0, 0, 3000, 0, 0, 0 }, 27, 0, 33, new[] { -1, 0 });
        Assert.True(board.IsTimeOut);
        Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.END_SESSION, 30, new[] { 2, 2, 4 }, 31, 2000L, 22, 21000L, 36, 50000L,
            32, new long[] { 0, 0, 2000, 0, 0, 0 });
        Engine.Run(2.5f);
        Assert.False(board.BowlDisk.Bowl.activeSelf);
        Assert.Equal(TccConst.CellSprites[4], board.BowlDisk.Dices[2].spriteName);
        Assert.Equal("+2.000", board.Cells[2].lbWin.text);
        // After the continue push for turn 42 the balance label reads the 21000 from the
        // end-session reply.
        Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.BTN_CONTINUE, 34, 42, 24, new[] { "0/1/2", "2/2/4" });
        Assert.Equal("21.000", board.player.lbBalance.text);

        // The ranking request carries the current money type, Zen.
        board.onRanking();
        Assert.Equal(TypeMoney.Zen, Server.LastMini(OperationCode.GET_RANKING)[PropertyCode.ParamMoneyType]);
        Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.GET_RANKING, 2, new[] { new object[] { 1, "Lan", 90000L } });
        Assert.Equal("Lan", board.Ranking.Grid.GetComponentInChildren<RankingItem>().lblName.text);

        // Leaving sends OUT_TABLE and hides the board.
        board.onBackClick();
        Assert.NotNull(Server.LastMini(OperationCode.OUT_TABLE));
        Assert.False(board.gameObject.activeInHierarchy);

        // A round left with a confirmed bet: on reopen that bet is the one to rebet.
        Open(21000L, 43);
        // At 21000 a 500 stake on cell 3 is confirmed and the board left; reopening at 20500 and
        // pressing rebet puts 500 back on cell 3.
        board.rbAmountBet.GameObjects[1].SendMessage("OnClick");
        board.Cells[3].SendMessage("OnClick");
        board.onConfirmClick();
        PopupConfirm.instance.onAcceptClick();
        Server.ReplyMini(GameCode.TOM_CUA_CA, OperationCode.BOARD_BET, 26, new long[] { 0, 0, 0, 500, 0, 0 }, 27, 0, 21, (int)TypeMoney.Zen);
        board.onBackClick();
        Open(20500L, 44);
        board.onRebetClick();
        Assert.Equal("500", board.Cells[3].lbUserBet.text);
    }
}
