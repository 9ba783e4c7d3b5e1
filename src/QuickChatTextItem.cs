using UnityEngine;

/// <summary>
/// A quick chat text; a click sends it.
/// </summary>
public class QuickChatTextItem : MonoBehaviour
{
    public UILabel lblText;
    private string text;
    private QuickChat onClick;

    public void Init(string chat_text, QuickChat callback)
    {
        text = chat_text;
        onClick = callback;
        lblText.text = chat_text;
    }

    public void OnClick()
    {
        if (onClick != null)
            onClick(text);
    }
}
