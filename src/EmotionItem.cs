using UnityEngine;

/// <summary>
/// An emoticon over a player's avatar, shown for some seconds.
/// </summary>
public class EmotionItem : MonoBehaviour
{
    public UISprite Icon;

    public void Init(string icon_name, float time)
    {
        Icon.spriteName = icon_name;
        gameObject.SetActive(true);
        Invoke("Hide", time);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
