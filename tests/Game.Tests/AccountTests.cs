using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Fact]
    public void StartShowsTheLoginScreen()
    {
        Server.Start();
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
        Assert.True(GameController.Instance.PanelLogin.gameObject.activeInHierarchy);
        Assert.Empty(Server.Sent);
    }

    [Fact]
    public void LogInSendsTheHashedPasswordAndOpensTheLobby()
    {
        Server.LogIn(id: 7, gold: 50000, zen: 20000);
        OperationRequest login = Server.Last(101);
        Assert.Equal(LoginType.NORMAL, login[1]);
        Assert.Equal("player1", login[2]);
        Assert.Equal(Utils.Md5("secret1player1"), login[3]);
        Assert.NotNull(Server.Last(105));
        Assert.NotNull(Server.Last(408));
        Assert.Equal(7, Mine.Id);
        Assert.Equal(20000, Mine.Zen);
        Assert.Equal("NORMAL", PlayerPrefs.GetString("LastLogin"));
        Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
        Assert.True(GameController.Instance.PanelGeneral.gameObject.activeInHierarchy);
        Assert.False(GameController.Instance.PanelLogin.gameObject.activeInHierarchy);
    }
}
