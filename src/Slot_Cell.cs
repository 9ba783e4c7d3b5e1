/*
 * One symbol cell of a slot column. It shows the sprite for a symbol value, exposes its local
 * position for moving, and plays a short scale tween that is undone after timeEffectLive seconds.
 */
using UnityEngine;
using System.Collections;

public class Slot_Cell : MonoBehaviour {

    public int id;
    public UISprite ItemImage;
    public GameObject VisualImage;
    public TweenScale tween;
    public int value;
    public float timeEffectLive = 0.2f;

    void Awake()
    {
        // Starts with the tween off and the scale at one.
        StartEffect(false);
    }

    public void ShowVisual(int value)
    {
        this.value = value;
        string itemName = SlotMachineConfig.GetItemName(value);
        ItemImage.spriteName = itemName;
    }
    public Vector3 cellPosition
    {
        get { return transform.localPosition; }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    public void AddPosition(Vector3 deltaPos)
    {
        transform.localPosition += deltaPos;
    }

    public void StartEffect(bool start)
    {
        if (start)
        {
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
            // Ends the effect after timeEffectLive, 0.2 seconds by default, restoring the scale
            // even if the tween has not finished.
            StartCoroutine(StopEffect());
        }
        else
        {
            transform.localScale = Vector3.one;
            tween.enabled = false;
        }
    }

    IEnumerator StopEffect()
    {
        yield return new WaitForSeconds(timeEffectLive);
        transform.localScale = Vector3.one;
        tween.enabled = false;
    }
}
