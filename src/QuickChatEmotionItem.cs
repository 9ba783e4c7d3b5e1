using UnityEngine;

/// <summary>
/// A quick chat emoticon; a click sends it.
/// </summary>
public class QuickChatEmotionItem : MonoBehaviour
{
    public UISprite Icon;
    private string emotion;
    private QuickChat onClick;

    public void Init(string emotion_name, QuickChat callback)
    {
        emotion = emotion_name;
        onClick = callback;
        Icon.spriteName = emotion_name;
    }

    public void OnClick()
    {
        if (onClick != null)
            onClick(emotion);
    }
}
