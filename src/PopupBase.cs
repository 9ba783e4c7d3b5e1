/*
 * Base for popups that register with PopupManager while enabled, unregister when disabled, and
 * hide on Escape. When isAddMask is set, Awake replaces any "bgMask" or "Mask" child with a fresh
 * mask from Resources "Popups/Mask". Awake also collects every child UIPanel, including inactive
 * ones, into panelsList.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupBase : MonoBehaviour
{
    [HideInInspector]
    public List<UIPanel> panelsList = new List<UIPanel>();

    public bool isAddMask = true;

    protected virtual void Awake()
    {
        if(isAddMask)
        {
            DestroyChild("bgMask");
            DestroyChild("Mask");
            var maskPrefabs = Resources.Load("Popups/Mask") as GameObject;
            GameObject mask = Utils.createGO(maskPrefabs, gameObject);
        }

        UIPanel[] panels = GetComponentsInChildren<UIPanel>(true);
        foreach (var panel in panels)
            panelsList.Add(panel);
    }

    private void DestroyChild(string name)
    {
        Transform go = transform.Find(name);
        if (go != null)
        {
            // Destroy only takes effect at the end of the frame, so the old mask is deactivated
            // first to hide it at once.
            go.gameObject.SetActive(false);
            Destroy(go.gameObject);
        }
    }

    protected virtual void OnEnable()
    {
        PopupManager.instance.ShowPopup(this);
    }

    protected virtual void OnDisable()
    {
        PopupManager.instance.HidePopup(this);
    }

    protected virtual void Start()
    {

    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Hide();
        }
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}
