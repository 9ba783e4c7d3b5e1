/*
 * Drives the account registration panel. Update maps Escape to going back to the login screen and
 * Return to registering. onRegisterClick checks the three input fields before handing off to
 * doRegister. If Photon is not connected, registration waits for NetworkController's connect
 * callback, so the request goes out only on a live connection. doRegister packs the form plus
 * device and build data into a byte-keyed dictionary for MessageSender.MRegister and records the
 * password in Mine.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;
using System;
using Assets.Kp.References;
public class PanelRegister : MonoBehaviour
{
    public UIInput inputUsername;
    public UIInput inputPassword;
    public UIInput inputPasswordRepeat;
    void Update()
    {
        // Escape goes back to login only while none of the six listed popups is active.
        if (Input.GetKeyDown(KeyCode.Escape) && !PopupRankings.isActiveSelf && !PopupUserInfos.isActiveSelf && !PopupConfirm.isActiveSelf
            && !PopupInviteConfirm.isActiveSelf && !PopupSettings.isActiveSelf && !PopupInviteToPlay.isActiveSelf)
        {
            btnBackClick();
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            onRegisterClick();
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
        // Clearing all three fields on every show keeps a previous attempt's text out of the form.
        inputUsername.value = string.Empty;
        inputPassword.value = string.Empty;
        inputPasswordRepeat.value = string.Empty;
    }
    public void onRegisterClick()
    {
        if (!ValidateInput())
        {
            return;
        }

        if (!PhotonNetwork.connected)
        {
            NetworkController.Instance.Connect(() =>
            {
                doRegister(LoginType.NORMAL);
            });
        }
        else
        {
            doRegister(LoginType.NORMAL);
        }
    }
    public void doRegister(LoginType login_type)
    {
        PopupLoading.Show(true);
        GameController.LoginType = LoginType.NORMAL;
        var deviceId = SystemInfo.deviceUniqueIdentifier.ToString();
        var deviceOs = GameController.getDeviceOs();
        var deviceModel = SystemInfo.deviceModel.ToString();
        var CPId = GameController.Instance.CPId;
        var version = GameController.Instance.Version;
        Dictionary<byte, object> obj_register = new Dictionary<byte, object>();
        obj_register[(byte)1] = login_type;
        obj_register[(byte)2] = inputUsername.value.Trim();
        // Login type 0 sends the MD5 of the password as typed followed by the trimmed username,
        // e.g. password abc and user bob hash abcbob; any other type sends the password unchanged.
        obj_register[(byte)3] = (int)login_type == 0 ? Utils.Md5(inputPassword.value + obj_register[(byte)2]) : inputPassword.value;
        obj_register[(byte)4] = CPId;
        obj_register[(byte)5] = deviceId;
        obj_register[(byte)6] = deviceOs;
        obj_register[(byte)7] = deviceModel;
        obj_register[(byte)8] = version;
        obj_register[(byte)9] = GameController.DataConfigLoaded;
        MessageSender.MRegister(obj_register);
        // Only login type 0 keeps the trimmed plain password in Mine; other types store an empty
        // string.
        Mine.Password = (int)login_type == 0 ? inputPassword.value.Trim() : string.Empty;
    }
    private bool ValidateInput()
    {
        var username = inputUsername.value.Trim();
        var password = inputPassword.value.Trim();
        var passwordRepeat = inputPasswordRepeat.value.Trim();

        // Username and password checks are delegated to AppUtils; only when both pass is the
        // repeated password compared.
        if (AppUtils.ValidateUsername(username) && AppUtils.ValidatePassword(password))
        {
            if (password != passwordRepeat)
            {
                PopupToast.Show(Config.GetText("PASSWORD_KHONG_GIONG_NHAU"));
                return false;
            }

            return true;
        }

        return false;
    }
    public void btnBackClick()
    {
        GameController.Instance.setScreen(ScreenCode.LOGIN, true);
    }
    public void onHotlineClick()
    {
        Application.OpenURL(string.Format("tel://{0}", GameController.Instance.Hotline));
    }
}
