using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the popups that are open, in the order they were opened. Every popup registers itself
/// while it is enabled (PopupBase).
/// </summary>
public class PopupManager : MonoBehaviour
{
    public static PopupManager instance;
    public List<PopupBase> activePopups = new List<PopupBase>();

    void Awake()
    {
        instance = this;
    }

    public void ShowPopup(PopupBase popup)
    {
        activePopups.Remove(popup);
        activePopups.Add(popup);
    }

    public void HidePopup(PopupBase popup)
    {
        activePopups.Remove(popup);
    }

    public void HideAllPopups()
    {
        foreach (PopupBase popup in activePopups.ToArray())
            popup.Hide();
        activePopups.Clear();
    }
}
