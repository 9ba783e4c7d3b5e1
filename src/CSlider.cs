using UnityEngine;

/// <summary>
/// A bet slider from min to max: Value is the amount shown; the amount chosen is called back once
/// when the user accepts it, and setCallBack's action runs when the slider is closed without choosing.
/// </summary>
public class CSlider : MonoBehaviour
{
    public UISlider Slider;
    public UILabel lblValue;
    private long min;
    private long max;
    private SlderCallBack onAccept;
    private EndCallback onClose;

    public long Value { get; private set; }

    public void show(long min_value, long max_value, long value, SlderCallBack on_accept)
    {
        min = min_value;
        max = max_value;
        onAccept = on_accept;
        gameObject.SetActive(true);
        EventDelegate.Set(Slider.onChange, onSliderChange);
        Slider.value = max > min ? (float)(value - min) / (max - min) : 0f;
        setValue(value);
    }

    public void setCallBack(EndCallback callback)
    {
        onClose = callback;
    }

    private void onSliderChange()
    {
        setValue(min + (long)Mathf.Round(Slider.value * (max - min)));
    }

    private void setValue(long value)
    {
        Value = value;
        lblValue.text = AppUtils.FormatMoney(value);
    }

    public void onAcceptClick()
    {
        gameObject.SetActive(false);
        if (onAccept != null)
            onAccept(Value);
    }

    public void onCloseClick()
    {
        gameObject.SetActive(false);
        if (onClose != null)
            onClose();
    }
}
