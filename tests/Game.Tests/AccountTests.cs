/*
 * Exercises the game's account flows from the outside: password, saved, Facebook and guest login,
 * registration, logging out, the profile popup and the settings popup. Each test drives the client
 * through Server (starting, logging in, replying with an event code followed by key/value pairs)
 * and Engine (Frame runs a frame, Press holds a key down for the next frame). It then reads what
 * was sent with Server.Last(code), which the tests treat as null when no request with that code
 * went out. PlayerPrefs and other static state last for the whole process, so every test opens
 * with Server.Start, Server.LogIn or Server.Reset.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class AccountTests
{
    [Fact]
    public void StartShowsTheLoginScreen()
    {
        Server.Start();
        // Start alone reaches the login screen without any request going out.
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
        Assert.True(GameController.Instance.PanelLogin.gameObject.activeInHierarchy);
        Assert.Empty(Server.Sent);
    }

    [Fact]
    public void LogInSendsTheHashedPasswordAndOpensTheLobby()
    {
        // The password is sent as Md5 of password then username, here "secret1" + "player1", under
        // key 3, with the login type at key 1 and the name at key 2.
        Server.LogIn(id: 7, gold: 50000, zen: 20000);
        OperationRequest login = Server.Last(101);
        Assert.Equal(LoginType.NORMAL, login[1]);
        Assert.Equal("player1", login[2]);
        Assert.Equal(Utils.Md5("secret1player1"), login[3]);
        // A successful login goes on to send requests 105 and 408 as well.
        Assert.NotNull(Server.Last(105));
        Assert.NotNull(Server.Last(408));
        Assert.Equal(7, Mine.Id);
        Assert.Equal(20000, Mine.Zen);
        Assert.Equal("NORMAL", PlayerPrefs.GetString("LastLogin"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("Password"));
        Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
        Assert.True(GameController.Instance.PanelGeneral.gameObject.activeInHierarchy);
        Assert.False(GameController.Instance.PanelLogin.gameObject.activeInHierarchy);
    }

    [Fact]
    public void SavedLogInIsSentAgainAtTheStart()
    {
        Server.Reset();
        // The saved login is read when the scene starts, so the keys are set before Scene.Load,
        // and a frame passes before the request is checked.
        PlayerPrefs.SetString("LastLogin", "NORMAL");
        PlayerPrefs.SetString("Username", "player1");
        PlayerPrefs.SetString("Password", "secret1");
        Scene.Load();
        Engine.Frame();
        OperationRequest login = Server.Last(101);
        Assert.Equal("player1", login[2]);
        Assert.Equal(Utils.Md5("secret1player1"), login[3]);
    }

    [Fact]
    public void FacebookLogInSendsTheTokenAndCancelLogsOut()
    {
        Server.Reset();
        PlayerPrefs.SetString("LastLogin", "FACEBOOK");
        Scene.Load();
        Engine.Frame();
        // No access token is set yet, so the Facebook login fails: nothing with code 101 goes out,
        // a toast reports it and the loading popup is hidden.
        Assert.Equal(string.Empty, GameController.Instance.PanelLogin.inputPassword.value);
        Assert.Null(Server.Last(101));
        Assert.Equal("Đăng nhập facebook thất bại", PopupToast.instance.lblContent.text);
        Assert.False(PopupLoading.instance.gameObject.activeSelf);

        FB.NextAccessToken = new AccessToken { TokenString = "tok-1", UserId = "fb1", Permissions = new List<string>() };
        GameController.Instance.PanelLogin.onLoginFacebookClick();
        OperationRequest login = Server.Last(101);
        Assert.Equal(LoginType.FACEBOOK, login[1]);
        // Key 2 carries a string that contains the token rather than the bare user name.
        Assert.Contains("tok-1", (string)login[2]);
    }

    [Fact]
    public void GuestLogInSendsQuick()
    {
        Server.Start();
        GameController.Instance.PanelLogin.onQuickLoginClick();
        // The quick login request is checked only after a frame has run.
        Engine.Frame();
        Assert.Equal(LoginType.QUICK, Server.Last(101)[1]);
        Server.AcceptLogin();
        Assert.Equal(ScreenCode.LIST_GAMES, GameController.CurrentScreen);
    }

    [Fact]
    public void RegisterChecksThePasswordsAndSendsTag100()
    {
        Server.Start();
        GameController.Instance.PanelLogin.onRegisterClick();
        PanelRegister register = GameController.Instance.PanelRegister;
        Assert.True(register.gameObject.activeInHierarchy);
        register.inputUsername.value = "newplayer";
        register.inputPassword.value = "secret1";
        // The repeat differs from the password, so a toast appears and nothing with code 100 is
        // sent; once the two match, the hash of "secret1" + "newplayer" goes out.
        register.inputPasswordRepeat.value = "secret2";
        register.onRegisterClick();
        Engine.Frame();
        Assert.Equal(Config.GetText("PASSWORD_KHONG_GIONG_NHAU"), PopupToast.instance.lblContent.text);
        Assert.Null(Server.Last(100));

        register.inputPasswordRepeat.value = "secret1";
        register.onRegisterClick();
        Engine.Frame();
        OperationRequest sent = Server.Last(100);
        Assert.Equal("newplayer", sent[2]);
        Assert.Equal(Utils.Md5("secret1newplayer"), sent[3]);
    }

    [Fact]
    public void EscapeClosesTheOpenPopupsThenAsksToLogOut()
    {
        Server.LogIn();
        PopupConfirm.Show("?");
        // The first Escape closes the open popup; the second, with no popup open, asks to log out;
        // after accepting, reply 233 ends the session, and an Escape on the login screen asks to
        // quit instead.
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.False(PopupConfirm.isActiveSelf);
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(PopupConfirm.isActiveSelf);
        Assert.Equal(Config.GetText("TXT_QUEST_LOGOUT"), PopupConfirm.instance.lblContent.text);
        PopupConfirm.instance.onAcceptClick();
        Assert.NotNull(Server.Last(116));
        Server.Reply(233);
        Engine.Frame();
        Engine.Press(KeyCode.Escape);
        Engine.Frame();
        Assert.True(PopupConfirm.isActiveSelf);
        Assert.Equal(Localization.Get("quit_game"), PopupConfirm.instance.lblContent.text);
    }

    [Fact]
    public void LogOutAfterConfirmReturnsToTheLoginScreen()
    {
        Server.LogIn();
        GameController.Instance.PanelTop.onBackClick();
        // The back button only asks for confirmation; request 116 goes out and IsLogin turns false
        // on accepting, and the login screen returns only after reply 233 and a frame.
        Assert.Null(Server.Last(116));
        PopupConfirm.instance.onAcceptClick();
        Assert.NotNull(Server.Last(116));
        Assert.False(GameController.IsLogin);
        Server.Reply(233);
        Engine.Frame();
        Assert.False(PhotonNetwork.connected);
        Assert.Equal(ScreenCode.LOGIN, GameController.CurrentScreen);
    }

    [Fact]
    public void ProfileChangesPasswordAndPhoneAndFollowsBalances()
    {
        Server.LogIn(id: 7, zen: 20000);
        PopupUserInfos.show();
        PopupUserInfos profile = PopupUserInfos.instance;
        Assert.Equal("7", profile.lblUsername.text);
        // Amounts are shown with a dot between thousands, so 20000 reads "20.000".
        Assert.Equal("20.000", profile.lblZen.text);

        profile.onUpdatePassClick();
        profile.PopupChangePass.IOldPass.value = "secret1";
        profile.PopupChangePass.INewPass.value = "secret2";
        profile.PopupChangePass.IRepeatPass.value = "secret3";
        // A repeat that differs from the new password stops request 429; once it matches, key 2
        // carries Md5("secret2" + "player1").
        profile.PopupChangePass.OnSubmit();
        Assert.Null(Server.Last(429));
        profile.PopupChangePass.IRepeatPass.value = "secret2";
        profile.PopupChangePass.OnSubmit();
        Assert.Equal(Utils.Md5("secret2player1"), Server.Last(429)[2]);

        profile.onUpdatePhoneNumberClick();
        profile.PopupUpdatePhone.IPhoneNumber.value = "0987654321";
        profile.PopupUpdatePhone.OnSubmit();
        Assert.Equal("0987654321", Server.Last(135)[2]);
        // Reply 244 names the changed field at key 1 and its value at key 2.
        Server.Reply(244, 1, "PhoneNumber", 2, "0987654321");
        Assert.Equal("0987654321", Mine.PhoneNumber);
        Assert.Equal("Cập nhật thành công", PopupToast.instance.lblContent.text);

        // In reply 214 key 1 is the zen shown in the top panel (25000 reads "25.000"); in reply
        // 600 key 2 becomes Mine.Gold.
        Server.Reply(214, 1, 25000L, 2, 60000L, 3, 0);
        Assert.Equal("25.000", GameController.Instance.PanelTop.lblBalanceZen.text);
        Server.Reply(600, 1, 26000L, 2, 61000L);
        Assert.Equal(61000, Mine.Gold);
    }

    [Fact]
    public void SettingsAreSavedOnClose()
    {
        Server.LogIn();
        PopupSettings.Show(true);
        PopupSettings settings = PopupSettings.instance;
        Assert.True(settings.SoundCb.Value);
        Assert.True(settings.AllowInviteCb.Value);
        // OnClick sent this way toggles each checkbox as a click would, so sound off drops the
        // volume to 0 at once, while the saved values and request 138 come only on close.
        settings.SoundCb.SendMessage("OnClick");
        Assert.Equal(0f, NGUITools.soundVolume);
        settings.AllowInviteCb.SendMessage("OnClick");
        settings.onCloseClick();
        Assert.Equal(0, PlayerPrefs.GetInt("@Sound", 1));
        Assert.False(Mine.AlowInvitePlay);
        Assert.Equal(false, Server.Last(138)[1]);
        // Mine is static, so the invite setting is put back to true for the tests that run after
        // this one.
        Mine.AlowInvitePlay = true;
    }
}
