/*
 * Runs the global chat panel. Each message is a JSON ChatContent with user id, name and text.
 * OnEnable replays GameController.messageChatAll into the text list and starts minimized. The
 * panel switches between a minimized strip that is 60 high and acts as a button, and a 540-high
 * view with an input box.
 */
using LitJson;
using UnityEngine;

public class PopupChatAll : MonoBehaviour {
    private const string CHAT_FORMAT = "[FFFF00]{0}[-]: {1}";
    public UIInput mInput;
    public UISprite sprChatWindow;
    public UIButton btnIconChat;
    public UIButton btnClose;
    public UIButton btnBgClose;
    public UITextList areaTextList;
    public UILabel lblContentWithoutOpen;

    public const int MAX_HEIGHT = 540;
    public const int MINIMIZE_HEIGHT = 60;
    public bool IsMinimize = true;

    /// <summary>
    /// This shows the preview line only while the window is hidden, and only for messages from
    /// other players.
    /// </summary>
    public void setTextChatWhenInvisible(string message) {
        if (!sprChatWindow.gameObject.activeSelf) {
            ChatContent chat = JsonMapper.ToObject<ChatContent>(message);
            // Ids are compared as strings, so Mine.Id is converted before the check.
            if (!chat.UserId.Equals(Mine.Id.ToString())) {
                lblContentWithoutOpen.text = string.Format("{0}: {1}", chat.UserName, chat.Content);
            }
        }
    }

    public void OnEnable() {
        // Clears first so the replay does not duplicate lines already shown.
        areaTextList.Clear();
        foreach (string data in GameController.messageChatAll) {
            OnShowText(data);
        }
        IsMinimize = true;
        mInput.gameObject.SetActive(false);
        btnBgClose.gameObject.SetActive(false);
        this.btnClose.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only acts when minimized, so repeated taps do not reset the input text.
    /// </summary>
    public void OnShowWindowChat() {
        if (IsMinimize) {
            IsMinimize = false;
            mInput.value = string.Empty;
            mInput.activeTextColor = new Color(255, 255, 255);
            showMax();
        }
    }

    public void OnHideWindowChat() {
        IsMinimize = true;
        showMinimize();
    }

    public void OnSubmitText() {
        var text = NGUIText.StripSymbols(mInput.value);
        // Length is measured after NGUI symbols are stripped; text of 120 characters or more is
        // refused with a toast.
        if (!string.IsNullOrEmpty(text) && text.Length >= 120) {
            PopupToast.Show(Localization.Get("text_limit_40"));
            return;
        }
        if (!string.IsNullOrEmpty(text)) {
            // After sending, the input is emptied and refocused so the next message can be typed
            // at once.
            MessageSender.MChat(Utils.CheckBadWord(text));
            mInput.value = string.Empty;
            mInput.isSelected = true;
        }
    }

    /// <summary>
    /// CHAT_FORMAT wraps the sender's name in an NGUI colour tag (yellow) and resets it before the
    /// content.
    /// </summary>
    public void OnShowText(string message) {
        ChatContent chat = JsonMapper.ToObject<ChatContent>(message);
        string msgShow = string.Format(CHAT_FORMAT, chat.UserName, chat.Content);
        areaTextList.Add(msgShow);
    }

    /// <summary>
    /// Disables the list's button and collider so taps on the enlarged list do not act as the open
    /// button. The bottom anchor moves to 70 to leave room for the input box.
    /// </summary>
    public void showMax() {
        mInput.gameObject.SetActive(true);
        areaTextList.GetComponent<UIButton>().enabled = false;
        areaTextList.GetComponent<BoxCollider>().enabled = false;
        areaTextList.GetComponent<UISprite>().height = MAX_HEIGHT;
        areaTextList.GetComponent<UISprite>().bottomAnchor.absolute = 70;
        btnBgClose.gameObject.SetActive(true);
        this.btnClose.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reverses showMax: the list becomes a clickable 60-high strip anchored 15 from the bottom,
    /// and the input and close buttons are hidden.
    /// </summary>
    public void showMinimize() {
        mInput.gameObject.SetActive(false);
        areaTextList.GetComponent<UIButton>().enabled = true;
        areaTextList.GetComponent<BoxCollider>().enabled = true;
        areaTextList.GetComponent<UISprite>().bottomAnchor.absolute = 15;
        areaTextList.GetComponent<UISprite>().UpdateAnchors();
        areaTextList.GetComponent<UISprite>().height = MINIMIZE_HEIGHT;
        btnBgClose.gameObject.SetActive(false);
        this.btnClose.gameObject.SetActive(false);
    }
}
