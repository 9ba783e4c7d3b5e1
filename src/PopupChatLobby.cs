/*
 * A lobby quick-chat picker showing preset phrases and emotes from Config. Show builds both grids
 * once, on first creation. Picking an item wraps it in a QuickChatData, sends it as JSON on the
 * lobby chat channel, and hides the popup.
 */
using UnityEngine;

/// <summary>
/// Payload for a quick chat: type says whether msg holds a phrase or an emotion name.
/// </summary>
public class QuickChatData {
    public QuickChatType type;
    public string msg;
}

public class PopupChatLobby : PopupBase {
    public static PopupChatLobby instance;
    private const string CHAT_FORMAT = "[FFFF00]{0}[-]: {1}";

    public UIGrid textGrid;
    public UIGrid emotionGrid;
    public GameObject quickTextPref;
    public GameObject quickEmotionPref;

    public static void Show() {
        if (instance == null) {
            var newPopup = GameController.CreatePopup("PopupChatLobby");
            instance = newPopup.GetComponent<PopupChatLobby>();
            instance.InitQuickChatTexts();
            instance.InitQuickChatEmotions();
        }
        instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the grid, then adds one item per phrase, with OnQuickChatText as its callback. Scale
    /// and position are reset after parenting so items keep prefab size before the grid lays them
    /// out.
    /// </summary>
    private void InitQuickChatTexts() {
        Utils.cleanAllChildsImmediate(textGrid.gameObject);
        foreach(var text in Config.chatTexts) {
            var obj = GameObject.Instantiate(quickTextPref) as GameObject;
            obj.transform.parent = textGrid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            var quickText = obj.GetComponent<QuickChatTextItem>();
            quickText.Init(text, OnQuickChatText);
        }
        textGrid.Reposition();
    }

    /// <summary>
    /// Same as the phrases, but for Config.chatEmotions with OnQuickChatEmotion.
    /// </summary>
    private void InitQuickChatEmotions() {
        foreach (var emotion in Config.chatEmotions) {
            var obj = GameObject.Instantiate(quickEmotionPref) as GameObject;
            obj.transform.parent = emotionGrid.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            var quickText = obj.GetComponent<QuickChatEmotionItem>();
            quickText.Init(emotion, OnQuickChatEmotion);
        }
        emotionGrid.Reposition();
    }

    public void OnCloseBtnClick() {
        Hide();
    }

    /// <summary>
    /// Sends the emotion name, not an image, so receivers must resolve the name themselves.
    /// </summary>
    public void OnQuickChatEmotion(string name) {
        QuickChatData data = new QuickChatData();
        data.type = QuickChatType.Emotion;
        data.msg = name;
        MessageSender.MChatLobby(CurrentStateChat.LOBBY, LitJson.JsonMapper.ToJson(data));
        Hide();
    }

    public void OnQuickChatText(string text) {
        QuickChatData chat = new QuickChatData();
        chat.type = QuickChatType.Text;
        chat.msg = text;
        MessageSender.MChatLobby(CurrentStateChat.LOBBY, LitJson.JsonMapper.ToJson(chat));
        Hide();
    }
}
