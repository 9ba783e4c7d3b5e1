// Stand-in for NGUI's tweens, layout helpers and utilities: tweens move to their end value over
// simulated time and then run onFinished; grids and scroll views only keep children in
// order; EventDelegate runs the callbacks that code sets; Localization reads the text table
// src/Resources/Localization.txt (KEY,text lines).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();
    readonly Callback callback;
    public bool oneShot;

    public EventDelegate(Callback callback) { this.callback = callback; }

    public void Execute() { if (callback != null) callback(); }

    public static void Set(List<EventDelegate> list, Callback callback)
    {
        list.Clear();
        list.Add(new EventDelegate(callback));
    }
    public static void Add(List<EventDelegate> list, Callback callback) { Add(list, callback, false); }
    /// <summary>
    /// This adds the callback even when the list already holds it, so that callback runs twice;
    /// NGUI's EventDelegate.Add returns the existing entry and adds no second one.
    /// </summary>
    public static void Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        list.Add(new EventDelegate(callback) { oneShot = oneShot });
    }
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToList())
        {
            if (d.oneShot) list.Remove(d);
            d.Execute();
        }
    }
}

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public Style style;
    public float duration = 1f, delay;
    public bool ignoreTimeScale = true;
    float factor, elapsed;
    int direction = 1;


    protected abstract void OnUpdate(float factor, bool isFinished);

    void Sample(float f, bool isFinished) { OnUpdate(f, isFinished); }

    void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        elapsed += delta;
        if (elapsed < delay) return;
        factor += (duration > 0f ? delta / duration : 1f) * direction;
        if (style == Style.Loop && factor > 1f) factor -= 1f;
        else if (style == Style.PingPong && (factor > 1f || factor < 0f)) { direction = -direction; factor = Mathf.Clamp01(factor); }
        if (style == Style.Once && (factor >= 1f || factor <= 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            UITweener previous = current;
            current = this;
            EventDelegate.Execute(onFinished);
            current = previous;
            return;
        }
        Sample(factor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }
    public void PlayForward() { Play(true); }
    public void Play(bool forward)
    {
        direction = forward ? 1 : -1;
        elapsed = delay > 0 ? 0f : elapsed;
        enabled = true;
    }
    public void ResetToBeginning()
    {
        elapsed = 0f;
        factor = direction > 0 ? 0f : 1f;
        Sample(factor, false);
    }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
        tween.style = Style.Once;
        tween.duration = duration;
        tween.delay = 0f;
        tween.elapsed = 0f;
        tween.factor = 0f;
        tween.direction = 1;
        tween.onFinished.Clear();
        tween.enabled = true;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) { value = Vector3.LerpUnclamped(from, to, f); }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tween = Begin<TweenPosition>(go, duration);
        tween.from = tween.value;
        tween.to = pos;
        return tween;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) { transform.localEulerAngles = Vector3.LerpUnclamped(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get { UIRect rect = gameObject.GetComponent<UIRect>(); return rect != null ? rect.alpha : 1f; }
        set { UIRect rect = gameObject.GetComponent<UIRect>(); if (rect != null) rect.alpha = value; }
    }
    protected override void OnUpdate(float f, bool isFinished) { value = from + (to - from) * f; }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha tween = Begin<TweenAlpha>(go, duration);
        tween.from = tween.value;
        tween.to = alpha;
        return tween;
    }
}

public class TweenHeight : UITweener
{
    public int from, to;
    protected override void OnUpdate(float f, bool isFinished)
    {
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget != null) widget.height = Mathf.RoundToInt(from + (to - from) * f);
    }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive, repositionNow;
    public Comparison<Transform> onCustomSort;

    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.SetParent(null);
        return true;
    }

    public List<Transform> GetChildList()
    {
        List<Transform> list = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
        if (onCustomSort != null) list.Sort(onCustomSort);
        return list;
    }

    /// <summary>Lays the children out in order on the grid's cells.</summary>
    public void Reposition()
    {
        repositionNow = false;
        int i = 0;
        foreach (Transform child in GetChildList())
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0, pos = maxPerLine > 0 ? i % maxPerLine : i;
            child.localPosition = new Vector3(pos * cellWidth, -line * cellHeight, child.localPosition.z);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    /// <summary>
    /// This does nothing in this stub; NGUI's ResetPosition moves the scroll view's content back to
    /// its starting position.
    /// </summary>
    public void ResetPosition() { }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }
    /// <summary>
    /// This only records the target; NGUI's UICenterOnChild also springs the panel so that the
    /// target ends up at its centre.
    /// </summary>
    public void CenterOn(Transform target) { centeredObject = target != null ? target.gameObject : null; }
    /// <summary>
    /// This picks the first child, and only when nothing is centred yet; NGUI's Recenter centres on
    /// the child nearest the panel's centre each time it runs.
    /// </summary>
    public void Recenter() { if (transform.childCount > 0 && centeredObject == null) CenterOn(transform.GetChild(0)); }
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public OnInitializeItem onInitializeItem;
    public int itemSize = 100;

    /// <summary>Gives each child its index in order, as the list is laid out from the top.</summary>
    public void SortBasedOnScrollMovement()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            child.localPosition = new Vector3(0, -i * itemSize, 0);
            if (onInitializeItem != null) onInitializeItem(child.gameObject, i, -i);
            i++;
        }
    }
}

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;
    readonly List<string> paragraphs = new List<string>();
    public IList<string> lines { get { return paragraphs; } }

    public void Add(string text)
    {
        paragraphs.Add(text);
        while (paragraphs.Count > paragraphHistory) paragraphs.RemoveAt(0);
        if (textLabel != null) textLabel.text = string.Join("\n", paragraphs);
    }
    public void Clear()
    {
        paragraphs.Clear();
        if (textLabel != null) textLabel.text = "";
    }
}

public static class NGUITools
{
    public static float soundVolume = 1f;

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? (GameObject)UnityEngine.Object.Instantiate(prefab) : new GameObject("GameObject");
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}

public static class NGUIText
{
    /// <summary>Reads an RRGGBB colour at that offset of the text.</summary>
    public static Color ParseColor(string text, int offset = 0)
    {
        Func<int, float> part = i => Convert.ToInt32(text.Substring(offset + i, 2), 16) / 255f;
        return new Color(part(0), part(2), part(4));
    }

    /// <summary>Removes NGUI's [RRGGBB], [-], [b] ... markup from the text.</summary>
    public static string StripSymbols(string text)
    {
        return text == null ? null : System.Text.RegularExpressions.Regex.Replace(text, @"\[(-|[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|/?[bius]|/?sub|/?sup|/?url(=[^\]]*)?)\]", "");
    }
}

public static class Localization
{
    static Dictionary<string, string> texts;

    /// <summary>The text of that key in the project's table; the key itself where it has none.</summary>
    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            var table = Resources.Load("Localization") as TextAsset;
            if (table != null)
                foreach (string line in table.text.Split('\n'))
                {
                    // A line's text is everything after its first comma, with no CSV quoting and
                    // no header row, so the line "A,x,y" gives "x,y" for key A. NGUI's
                    // Localization reads a header row of languages and takes the current
                    // language's column.
                    int comma = line.IndexOf(',');
                    if (comma > 0) texts[line.Substring(0, comma).Trim()] = line.Substring(comma + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
        }
        string text;
        return key != null && texts.TryGetValue(key, out text) ? text : key;
    }
}
