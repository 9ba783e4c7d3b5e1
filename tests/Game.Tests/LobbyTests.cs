using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class LobbyTests
{
    static GameObject Child(GameObject parent, string name)
    {
        return parent.transform.Find(name).gameObject;
    }

    [Fact]
    public void GameTileListsItsBoards()
    {
        Server.LogIn();
        GameObject tile = Child(GameController.Instance.PanelGeneral.Grid.gameObject, "game3");
        tile.SendMessage("OnClick");
        OperationRequest request = Server.Last(104);
        Assert.Equal(GameCode.PHOM, request[1]);
        Server.Reply(203, 1, (int)GameCode.PHOM, 2, (int)RoomType.BINH_DAN, 4, (int)TypeMoney.Zen,
            3, new[] { new object[] { 21L, "Bàn 21", (int)TypeBoard.DEFAULT, (int)TypeMoney.Zen, 5000L, 4, 2 } });
        Assert.Equal(ScreenCode.LIST_BOARDS, GameController.CurrentScreen);
        PanelBoardControl boards = GameController.Instance.PanelBoardControl;
        Assert.Equal("Phỏm", boards.lblGameName.text);
        BoardItem item = boards.PanelListBoard.listBoardGrid.GetComponentInChildren<BoardItem>();
        Assert.Equal("2/4", item.lblPlayers.text);
        item.SendMessage("OnClick");
        Assert.Equal(21L, Server.Last(107)[1]);
    }

    [Fact]
    public void JoinedBoardShowsPlayersAndFollowsJoinLeaveAndOwner()
    {
        Server.JoinBoard(GameCode.TIEN_LEN_MIEN_NAM, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        Assert.Equal(ScreenCode.IN_BOARD, GameController.CurrentScreen);
        BaseBoardController board = GameController.CurrentBoard;
        Assert.True(board.gameObject.activeInHierarchy);
        Assert.Equal("player8", board.getPlayerById(8).Name);
        Assert.Equal(8, board.getOwner().Id);

        Server.Reply(225, 1, 7);
        Assert.Equal(7, board.getOwner().Id);
        Assert.True(board.getPlayerById(7).iconOwner.activeSelf);
    }

    [Fact]
    public void CreateBoardSendsTheBetIndex()
    {
        Server.LogIn();
        GameController.Instance.PanelBoardControl.onCreateBoardClick();
        PopupCreateBoard popup = PopupCreateBoard.instance;
        Assert.True(popup.gameObject.activeInHierarchy);
        popup.SliderBalance.Slider.value = 1f;
        popup.SliderBalance.onSliderChange();
        popup.btnCreateBoard.SendMessage("OnClick");
        OperationRequest request = Server.Last(106);
        Assert.Equal(2L, request[3]);
        Assert.Equal(TypeBoard.SOLO, request[4]);
        Server.Reply(205, 1, "Không đủ tiền");
        Assert.Equal("* Không đủ tiền", popup.StatusLb.text);
    }

    [Fact]
    public void QuickPlayInPokerAsksForTheBuyIn()
    {
        Server.LogIn();
        GameController.Instance.PanelBoardControl.onQuickPlayClick();
        Assert.NotNull(Server.Last(123));
        Server.Reply(229, 1, (int)RoomType.BINH_DAN, 2, 2000L, 3, 20000L, 4, (int)GameCode.POKER, 5, 31L);
        PopupBuyIn popup = PopupBuyIn.instance;
        Assert.True(popup.gameObject.activeInHierarchy);
        popup.btOk.SendMessage("OnClick");
        OperationRequest request = Server.Last(137);
        Assert.Equal(2000L, request[1]);
        Assert.Equal(31L, request[2]);
        Assert.Equal(GameCode.POKER, request[3]);
    }
}
