/*
 * Drives the lobby and in-board screens end to end against a scripted server. Each test begins by
 * logging in or joining a board, then clicks UI objects with SendMessage("OnClick") or calls their
 * handlers directly. It reads back the last request sent under an operation code with Server.Last
 * and answers with Server.Reply, whose arguments after the code are, in most calls, alternating
 * parameter keys and values. Assertions then check screen state, labels and the parameters of each
 * follow-up request. All tests go through the static GameController state and the singleton
 * popups.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Looks up a direct child by name; Transform.Find returns null for a missing name, so a
    /// renamed object fails here with a NullReferenceException rather than an assertion.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.Find(name).gameObject;
    }

    [Fact]
    public void GameTileListsItsBoards()
    {
        Server.LogIn();
        // The tile named game3 must ask for the Phom board list; the request's parameter 1 carries
        // the game code.
        GameObject tile = Child(GameController.Instance.PanelGeneral.Grid.gameObject, "game3");
        tile.SendMessage("OnClick");
        OperationRequest request = Server.Last(104);
        Assert.Equal(GameCode.PHOM, request[1]);
        // Board-list reply: keys 1, 2 and 4 set game, room and money type, and key 3 holds one row
        // per board, here board 21 whose last two values, 4 and 2, the item renders as "2/4".
        Server.Reply(203, 1, (int)GameCode.PHOM, 2, (int)RoomType.BINH_DAN, 4, (int)TypeMoney.Zen,
            3, new[] { new object[] { 21L, "Bàn 21", (int)TypeBoard.DEFAULT, (int)TypeMoney.Zen, 5000L, 4, 2 } });
        Assert.Equal(ScreenCode.LIST_BOARDS, GameController.CurrentScreen);
        PanelBoardControl boards = GameController.Instance.PanelBoardControl;
        Assert.Equal("Phỏm", boards.lblGameName.text);
        BoardItem item = boards.PanelListBoard.listBoardGrid.GetComponentInChildren<BoardItem>();
        Assert.Equal("2/4", item.lblPlayers.text);
        // Clicking a listed board sends a request carrying that row's id, 21.
        item.SendMessage("OnClick");
        Assert.Equal(21L, Server.Last(107)[1]);
    }

    [Fact]
    public void JoinedBoardShowsPlayersAndFollowsJoinLeaveAndOwner()
    {
        // The ids in the array, 7 and 8, become seated players, and the test expects player 8 to
        // start as owner.
        Server.JoinBoard(GameCode.TIEN_LEN_MIEN_NAM, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        Assert.Equal(ScreenCode.IN_BOARD, GameController.CurrentScreen);
        BaseBoardController board = GameController.CurrentBoard;
        Assert.True(board.gameObject.activeInHierarchy);
        Assert.Equal("player8", board.getPlayerById(8).Name);
        Assert.Equal(8, board.getOwner().Id);

        // An owner-change reply moves ownership to player 7 and must also show that seat's owner
        // icon.
        Server.Reply(225, 1, 7);
        Assert.Equal(7, board.getOwner().Id);
        Assert.True(board.getPlayerById(7).iconOwner.activeSelf);

        // A player-join reply carrying every player field; only the new player's name is checked.
        Server.Reply(207, 1, 9, 2, "player9", 15, "Người 9", 3, 70000L, 4, 2, 5, (int)PlayerStatus.PLAYING, 6, 0, 7, 0, 8, "2026-01-01",
            9, "", 10, "android", 11, "HN", 12, 1, 13, 0L, 40, 70000L, 41, 0L, 42, new[] { 7, 8, 9 });
        Assert.Equal("player9", board.getPlayerById(9).Name);
        // A bet-setting reply updates Bet and the info label, where 5000 is shortened to 5K;
        // StartsWith leaves the rest of the label unchecked.
        Server.Reply(230, 1, (int)BoardSettingCode.BET, 2, 5000L);
        Assert.Equal(5000, board.Bet);
        Assert.StartsWith(Localization.Get("bet") + " 5K", GameController.Instance.GeneralBoardController.lblInfor2.text);
    }

    [Fact]
    public void CreateBoardSendsTheBetIndex()
    {
        Server.LogIn();
        GameController.Instance.PanelBoardControl.onCreateBoardClick();
        PopupCreateBoard popup = PopupCreateBoard.instance;
        Assert.True(popup.gameObject.activeInHierarchy);
        // Setting the slider to 1 and firing onSliderChange by hand selects the top step, and the
        // request's parameter 3 then carries 2, not an amount.
        popup.SliderBalance.Slider.value = 1f;
        popup.SliderBalance.onSliderChange();
        popup.btnCreateBoard.SendMessage("OnClick");
        OperationRequest request = Server.Last(106);
        Assert.Equal(2L, request[3]);
        Assert.Equal(TypeBoard.SOLO, request[4]);
        // A failure reply's text is shown in the popup prefixed with "* ".
        Server.Reply(205, 1, "Không đủ tiền");
        Assert.Equal("* Không đủ tiền", popup.StatusLb.text);
    }

    [Fact]
    public void QuickPlayInPokerAsksForTheBuyIn()
    {
        Server.LogIn();
        GameController.Instance.PanelBoardControl.onQuickPlayClick();
        Assert.NotNull(Server.Last(123));
        // For Poker the quick-play reply must open the buy-in popup; keys 2 and 3 carry 2000 and
        // 20000 and key 5 the board, 31.
        Server.Reply(229, 1, (int)RoomType.BINH_DAN, 2, 2000L, 3, 20000L, 4, (int)GameCode.POKER, 5, 31L);
        PopupBuyIn popup = PopupBuyIn.instance;
        Assert.True(popup.gameObject.activeInHierarchy);
        // Confirming without changing the amount sends 2000, the first of the two amounts, with
        // board 31 and the game code.
        popup.btOk.SendMessage("OnClick");
        OperationRequest request = Server.Last(137);
        Assert.Equal(2000L, request[1]);
        Assert.Equal(31L, request[2]);
        Assert.Equal(GameCode.POKER, request[3]);
    }

    [Fact]
    public void InviteSendsTheChosenPlayersAndTheInviteeJoins()
    {
        Server.JoinBoard(GameCode.TIEN_LEN_MIEN_NAM, Server.BoardInfo(11, 7, BoardStatus.READY, 1000, new[] { 7 }, 21, 0));
        // show() requests the invite list; the reply's key 1 is 0 here and 1 for the second tab
        // below, and key 2 holds one row per player.
        PopupInviteToPlay.show();
        Assert.NotNull(Server.Last(120));
        Server.Reply(226, 1, 0, 2, new[] { new object[] { 30, "Lan", 5000L, 100L }, new object[] { 31, "Minh", 6000L, 200L } });
        PopupInviteToPlay popup = PopupInviteToPlay.instance;
        InviteToPlayItem[] items = popup.ListTabContents[0].GetComponentsInChildren<InviteToPlayItem>();
        Assert.Equal("Lan", items[0].lblName.text);
        // After the second row is clicked, the invite must carry only the first row's id, 30.
        items[1].SendMessage("OnClick");
        popup.onInviteClick();
        Assert.Equal(new[] { 30 }, Server.Last(121)[1]);

        // Check All is pressed before switching tabs and before that tab's list arrives, yet the
        // test expects every row of the later list, 30 and 32, to be invited.
        PopupInviteToPlay.show();
        popup.onCheckAllClick();
        popup.ListTabHeaders[1].SendMessage("OnClick");
        Assert.True(popup.btnCheckAll.activeSelf);
        Server.Reply(226, 1, 1, 2, new[] { new object[] { 30, "Lan", 5000L, 100L }, new object[] { 32, "Hoa", 7000L, 300L } });
        popup.onInviteClick();
        Assert.Equal(new[] { 30, 32 }, Server.Last(121)[1]);

        // An incoming invitation shows the board name; accepting sends a request whose parameter 3
        // is board 12 and switches the current game to Phom.
        Server.Reply(227, 1, "Bàn 12", 2, (int)GameCode.PHOM, 3, (int)RoomType.BINH_DAN, 4, 12L);
        Assert.Equal("Bàn 12", PopupInviteConfirm.instance.lblContent.text);
        PopupInviteConfirm.instance.onAcceptClick();
        Assert.Equal(12L, Server.Last(122)[3]);
        Assert.Equal(GameCode.PHOM, GameController.CurrentGameId);
    }

    [Fact]
    public void WorldChatFiltersBadWordsAndRefusesLongText()
    {
        Server.LogIn();
        PopupChatAll chat = GameController.Instance.PanelGeneral.chatPopup;
        // A 120-character message is over the limit, so no chat request is sent and the
        // text_limit_40 toast appears instead.
        chat.mInput.value = new string('a', 120);
        chat.OnSubmitText();
        Assert.Null(Server.Last(112));
        Assert.Equal(Localization.Get("text_limit_40"), PopupToast.instance.lblContent.text);

        // Filtered words are masked before sending, so parameter 1 carries the masked text rather
        // than the raw input.
        chat.mInput.value = "chào DM cả nhà";
        chat.OnSubmitText();
        Assert.Equal("chào ** cả nhà", Server.Last(112)[1]);
        // Incoming chat arrives as JSON in key 2; with the window open the line gets the sender's
        // name in NGUI yellow colour markup, and with it closed the plain name and text go to the
        // preview label.
        Server.Reply(243, 2, "{\"UserId\":\"7\",\"UserName\":\"player1\",\"Content\":\"chào ** cả nhà\"}");
        Assert.Contains("[FFFF00]player1[-]: chào ** cả nhà", chat.areaTextList.lines);
        chat.sprChatWindow.gameObject.SetActive(false);
        Server.Reply(243, 2, "{\"UserId\":\"8\",\"UserName\":\"Lan\",\"Content\":\"xin chào\"}");
        Assert.Equal("Lan: xin chào", chat.lblContentWithoutOpen.text);
    }

    [Fact]
    public void QuickChatShowsOnTheSeat()
    {
        Server.JoinBoard(GameCode.TIEN_LEN_MIEN_NAM, Server.BoardInfo(11, 7, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        PopupChatLobby.Show();
        // The first quick-chat entry sends its message as JSON text in parameter 2, decoded here
        // with LitJson to read msg.
        PopupChatLobby.instance.textGrid.GetComponentInChildren<QuickChatTextItem>().SendMessage("OnClick");
        OperationRequest sent = Server.Last(139);
        Assert.Equal("Chào cả nhà!", LitJson.JsonMapper.ToObject<QuickChatData>((string)sent[2]).msg);
        // The echo embeds that JSON text as a string value of Content, so it is serialised once
        // more; sender 8's seat must then show the message.
        Server.Reply(242, 2, "{\"UserId\":\"8\",\"Content\":" + System.Text.Json.JsonSerializer.Serialize((string)sent[2]) + "}");
        BasePlayerController seat = GameController.CurrentBoard.getPlayerById(8);
        Assert.Contains(seat.lblChat, l => l.text == "Chào cả nhà!");
    }

    [Fact]
    public void MailboxCountsUnreadViewsAndDeletes()
    {
        Server.LogIn();
        // One of the two mails has IsRead false, so the new-mail badge reads 1.
        Server.Reply(415, 1, "[{\"Id\":1,\"From\":\"Admin\",\"Title\":\"Chào mừng\",\"Content\":\"Xin chào\",\"CreateAt\":\"2026-12-01T10:00:00\",\"IsRead\":false},"
            + "{\"Id\":2,\"From\":\"Admin\",\"Title\":\"Cũ\",\"Content\":\"...\",\"CreateAt\":\"2026-11-01T10:00:00\",\"IsRead\":true}]");
        Assert.Equal("1", GameController.Instance.PanelTop.lblNumberNewMail.text);
        PopupMailbox.show();
        // A pushed mail raises UnRead to 2 and is listed first.
        Server.Reply(413, 1, "{\"Id\":3,\"From\":\"Lan\",\"Title\":\"Mời chơi\",\"Content\":\"Vào bàn nhé\",\"CreateAt\":\"2026-12-02T10:00:00\",\"IsRead\":false}");
        Assert.Equal(2, GameController.UnRead);
        PopupMailbox popup = PopupMailbox.instance;
        Assert.Equal("Mời chơi", popup.MailItems[0].lblTitle.text);

        // Opening the new mail sends its id, 3, and closing the detail drops UnRead to 1; deleting
        // MailItems[1], mail 1, sends its id and leaves UnRead at 0 while ListMailbox still holds
        // two entries.
        popup.MailItems[0].SendMessage("OnClick");
        Assert.Equal(3, Server.Last(409)[1]);
        popup.hideDetail();
        Assert.Equal(1, GameController.UnRead);
        popup.MailItems[1].onDeleteClick();
        Assert.Equal(1, Server.Last(410)[1]);
        Assert.Equal(0, GameController.UnRead);
        Assert.Equal(2, GameController.ListMailbox.Count);
    }

    [Fact]
    public void TutorialOpensOnTheGamesPage()
    {
        Server.LogIn();
        // The tutorial opens on the current game's page; each next or previous moves one page, so
        // from Phom one step forward is Sam, three back is BaCay and one more is XocDia.
        GameController.CurrentGameId = GameCode.PHOM;
        GameController.Instance.PanelTop.onShowTutorial();
        PopupTutorial tutorial = PopupTutorial.instance;
        UICenterOnChild pages = tutorial.Grid.GetComponent<UICenterOnChild>();
        Assert.Equal("Phom", pages.centeredObject.name);
        tutorial.next();
        Assert.Equal("Sam", pages.centeredObject.name);
        tutorial.previous();
        tutorial.previous();
        tutorial.previous();
        Assert.Equal("BaCay", pages.centeredObject.name);
        tutorial.previous();
        Assert.Equal("XocDia", pages.centeredObject.name);
    }

    [Fact]
    public void BaCayTutorialFollowsTheRoundUntilCancelled()
    {
        // The snapshot is kept so the same board can be rejoined later with reply 206.
        object[] info = Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0);
        Server.JoinBoard(GameCode.BA_CAY, info);
        BaCayTutorial tutorial = ((BaCayBoardController)GameController.CurrentBoard).tutorial;
        // Engine.Run advances simulated time: the invite hint shows by 3 s and the first step by 5
        // s, but the second step waits for reply 215 and one frame even after 11 s.
        Engine.Run(3f);
        Assert.True(tutorial.InviteTutorial.activeSelf);
        Engine.Run(2f);
        Assert.True(tutorial.Tutorials[0].activeSelf);
        Engine.Run(6f);
        Assert.False(tutorial.Tutorials[1].activeSelf);
        Server.Reply(215);
        Engine.Frame();
        Assert.True(tutorial.Tutorials[1].activeSelf);

        // Cancel hides the current step; after rejoining, 6 more seconds must pass without the
        // cancel hint showing.
        tutorial.Cancel();
        Assert.False(tutorial.Tutorials[1].activeSelf);
        Server.Reply(206, info);
        Engine.Run(6f);
        Assert.False(tutorial.CancelTut.activeSelf);
    }

    [Fact]
    public void InBoardReadyLeaveAndAnotherPlayerLeaving()
    {
        Server.JoinBoard(GameCode.TIEN_LEN_MIEN_NAM, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        GeneralBoardController general = GameController.Instance.GeneralBoardController;
        BaseBoardController board = GameController.CurrentBoard;
        // Ready sends true in parameter 1, and the reply marks player 7 ready.
        general.onReadyClick();
        Assert.Equal(true, Server.Last(108)[1]);
        Server.Reply(208, 1, 7, 2, true);
        Assert.True(board.getPlayerById(7).Ready);

        // Back first sends ready false and asks for confirmation; the leave request appears only
        // once the confirm popup is accepted.
        general.onBackClick();
        Assert.Equal(false, Server.Last(108)[1]);
        Assert.Null(Server.Last(111));
        PopupConfirm.instance.onAcceptClick();
        Assert.Equal(false, Server.Last(111)[1]);
        // The leave acknowledgement sets waitToQuit; a separate leave reply for player 8 removes
        // that seat.
        Server.Reply(221, 1, true);
        Assert.True(general.waitToQuit);

        Server.Reply(223, 1, 8);
        Assert.Null(board.getPlayerById(8));
    }
}
