// Stand-in for the NGUI widget library: widgets keep their state, and buttons, toggles, inputs,
// popup lists and sliders run the EventDelegate callbacks that code gives them. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
    public class AnchorPoint { public int absolute; }
    public AnchorPoint bottomAnchor = new AnchorPoint(), topAnchor = new AnchorPoint();
    /// <summary>
    /// Both do nothing here; in NGUI they recompute the widget's anchored rectangle and resize the
    /// widget to its content.
    /// </summary>
    public void UpdateAnchors() { }
    public void MakePixelPerfect() { }
    public Color color = Color.white;
    public int width = 100, height = 100, depth;
    public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Outline }
    public string text = "";
    public Effect effectStyle;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Disabled }
    public Color defaultColor = Color.white;
    public State state { get; set; }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    bool enabledState = true;

    /// <summary>
    /// This is kept as a flag in this stub, so a button with no collider still counts as enabled;
    /// NGUI's isEnabled reads the button's collider, and its setter switches that collider on or
    /// off.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && enabledState; }
        set { enabledState = value; state = value ? State.Normal : State.Disabled; }
    }

    /// <summary>A click: runs the callbacks while the button is enabled.</summary>
    public void OnClick()
    {
        if (!isEnabled || !gameObject.activeInHierarchy) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}

public class UIToggle : MonoBehaviour
{
    public static UIToggle current;
    static readonly List<UIToggle> all = new List<UIToggle>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int group;
    bool state;

    public bool value { get { return state; } set { Set(value); } }

    void Awake() { all.Add(this); }
    void OnDestroy() { all.Remove(this); }

    public void Set(bool value, bool notify = true)
    {
        if (value == state) return;
        state = value;
        if (value && group != 0)
            foreach (UIToggle other in all.Where(t => t != this && t.group == group && t.state).ToList()) other.Set(false, notify);
        if (!notify) return;
        UIToggle previous = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = previous;
    }

    public void OnClick() { if (enabled && !(group != 0 && state)) value = !value; }
}

public class UIInput : MonoBehaviour
{
    public static UIInput current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public UILabel label;
    public int characterLimit;
    public Color activeTextColor = Color.white;
    public bool isSelected;
    string text = "";

    public string value
    {
        get { return text; }
        set
        {
            value = value ?? "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (value == text) return;
            text = value;
            if (label != null) label.text = value;
            Run(onChange);
        }
    }

    public void RemoveFocus() { isSelected = false; }

    void Run(List<EventDelegate> list)
    {
        UIInput previous = current;
        current = this;
        EventDelegate.Execute(list);
        current = previous;
    }
}

public class UIPopupList : MonoBehaviour
{
    public static UIPopupList current;
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selection;

    public string value
    {
        get { return selection; }
        set
        {
            if (value == selection) return;
            selection = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
    public void Clear() { items.Clear(); }
    public void AddItem(string text) { items.Add(text); }
}

public class UIProgressBar : UIWidgetContainer
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int numberOfSteps;
    float amount = 1f;

    public float value
    {
        get { return amount; }
        set
        {
            value = Mathf.Clamp01(value);
            if (numberOfSteps > 1) value = Mathf.Round(value * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (value == amount) return;
            amount = value;
            UIProgressBar previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
    public void ForceUpdate() { }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UISlider : UIProgressBar { }

public class UIPanel : UIRect
{
    public int depth, sortingOrder;
    public Vector2 clipOffset;
}
