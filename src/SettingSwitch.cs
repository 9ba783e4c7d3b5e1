using System;
using UnityEngine;

/// <summary>
/// An on/off switch of the settings; a click turns it over and calls back.
/// </summary>
public class SettingSwitch : MonoBehaviour
{
    public GameObject On;
    public GameObject Off;
    public Action<bool> OnValueChange;
    private bool value;

    public bool Value
    {
        get { return value; }
        set
        {
            this.value = value;
            On.SetActive(value);
            Off.SetActive(!value);
        }
    }

    public void OnClick()
    {
        Value = !Value;
        if (OnValueChange != null)
            OnValueChange(Value);
    }
}
