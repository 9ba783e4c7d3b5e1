/*
 * Checks how the client reacts to connection events and server pushes: a dropped link logs in
 * again by itself, a login elsewhere reloads the scene, and pushed messages open a toast or
 * confirm popup or return to the login screen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ConnectionTests
{
    [Fact]
    public void LostConnectionLogsInAgain()
    {
        Server.LogIn();
        int sent = Server.Sent.Count;
        // Login must be sent again after the drop, so requests sent earlier are counted first.
        PhotonNetwork.Disconnect();
        Engine.Frame();
        Assert.False(PhotonNetwork.connected);
        // Two and a half seconds allow one reconnect, which then sends the stored login again.
        Engine.Run(2.5f);
        Assert.True(PhotonNetwork.connected);
        Assert.Equal(1, NetworkController.Instance.CountReconnect);
        var login = Server.Last(101);
        Assert.True(Server.Sent.IndexOf(login) >= sent);
        Assert.Equal("player1", login[2]);
    }

    [Fact]
    public void LoggedInElsewhereReloadsTheScene()
    {
        Server.LogIn();
        Server.Reply(431);
        Engine.Frame();
        // The push for a login elsewhere clears the local id and asks to reload.
        Assert.Equal(0, Mine.Id);
        Assert.Equal(Localization.Get("network_reload"), PopupConfirm.instance.lblContent.text);
        var oldController = GameController.Instance;
        PopupConfirm.instance.onAcceptClick();
        Engine.Frame();
        // Unity's overloaded equality reports a destroyed object as null, so this shows the reload
        // replaced the old controller.
        Assert.True(oldController == null);
        Assert.NotNull(GameController.Instance);
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
    }

    [Fact]
    public void ServerPushesToastConfirmLinkAndLoginScreen()
    {
        Server.LogIn();
        Server.Reply(222, 1, "Bảo trì lúc 12h");
        Assert.Equal("Bảo trì lúc 12h", PopupToast.instance.lblContent.text);
        Server.Reply(405, 1, "Tài khoản bị khóa");
        Assert.Equal("Tài khoản bị khóa", PopupConfirm.instance.lblContent.text);
        Assert.True(PopupConfirm.instance.cancelBtn.activeSelf);

        // Console output is captured to see the URL opened on accept; the finally block restores
        // it so later tests keep their output.
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            Server.Reply(213, 1, "Có phiên bản mới", 2, "http://update.example");
            // The update prompt offers no cancel, unlike the previous confirm.
            Assert.False(PopupConfirm.instance.cancelBtn.activeSelf);
            PopupConfirm.instance.onAcceptClick();
        }
        finally { Console.SetOut(stdout); }
        Assert.Contains("OpenURL: http://update.example", log.ToString());

        Server.Reply(427);
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
    }
}
