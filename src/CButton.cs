/*
 * Switches a button between an enabled look (white background, black outlined title) and a greyed
 * look, and keeps the UIButton's own enabled flag in step.
 */
using UnityEngine;

public class CButton : MonoBehaviour
{
    public UISprite Background;
    public UILabel lblTitle;

    // Use this for initialization
    void Awake()
    {
        // Every button starts enabled on wake, so a greyed state must be set after Awake.
        setEnable(true);
    }

    public void setEnable(bool enable)
    {
        if(enable)
        {
            Background.color = new Color32(255, 255, 255, 255);
            lblTitle.color = new Color32(0, 0, 0, 255);
            lblTitle.effectStyle = UILabel.Effect.Outline;
        }
        else
        {
            Background.color = new Color32(120, 120, 120, 255);
            lblTitle.color = new Color32(36, 36, 36, 255);
            lblTitle.effectStyle = UILabel.Effect.None;
        }
        // Looked up on every call, so the object must carry a UIButton.
        gameObject.GetComponent<UIButton>().isEnabled = enable;
    }
}
