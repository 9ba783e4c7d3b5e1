/*
 * Collects the old, new and repeated passwords, checks them locally and sends their hashes to
 * MessageSender.MChangePass.
 */
using UnityEngine;

public class PopupChangePass : MonoBehaviour {
    public UIInput IOldPass;
    public UIInput INewPass;
    public UIInput IRepeatPass;
    public void show()
    {
        gameObject.SetActive(true);
    }
    public void hide()
    {
        // The fields are cleared on hide so the passwords are gone when the popup reopens.
        IOldPass.value = string.Empty;
        INewPass.value = string.Empty;
        IRepeatPass.value = string.Empty;
        gameObject.SetActive(false);
    }
    bool validate()
    {
        string OldPass = IOldPass.value.Trim();
        string NewPass = INewPass.value.Trim();
        string RepeatPass = IRepeatPass.value.Trim();
        if (AppUtils.ValidatePassword(OldPass) && AppUtils.ValidatePassword(NewPass))
        {
            if (NewPass != RepeatPass)
            {
                PopupToast.Show(Config.GetText("PASSWORD_KHONG_GIONG_NHAU"));
                return false;
            }
            return true;
        }
        return false;
    }
    public void OnSubmit()
    {
        if (!validate())
            return;
        // The account name is appended to each password before hashing, so a missing name stops
        // the request.
        if (string.IsNullOrEmpty(Mine.Name))
        {
            PopupToast.Show("Đã có lỗi xảy ra, vui lòng thử lại");
            return;
        }
        PopupLoading.Show(true);
        // For example, password abc for user bob is sent as the MD5 of abcbob.
        string OldPass = Utils.Md5(IOldPass.value.Trim() + Mine.Name);
        string NewPass = Utils.Md5(INewPass.value.Trim() + Mine.Name);
        string RepeatPass = Utils.Md5(IRepeatPass.value.Trim() + Mine.Name);

        MessageSender.MChangePass(OldPass, NewPass, RepeatPass);
    }
}
