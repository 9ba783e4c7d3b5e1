using UnityEngine;

/// <summary>
/// One news item: its title, text and picture; a click opens its link.
/// </summary>
public class AdsItem : MonoBehaviour
{
    public UILabel lblTitle;
    public UILabel lblContent;
    public UITexture image;
    public string Title { get; set; }
    public string Content { get; set; }
    public string Link { get; set; }
    public string LinkImage { get; set; }

    public void show()
    {
        lblTitle.text = Title;
        lblContent.text = Content;
        gameObject.SetActive(true);
    }

    public void OnClick()
    {
        if (!string.IsNullOrEmpty(Link))
            Application.OpenURL(Link);
    }
}
