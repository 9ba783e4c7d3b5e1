/*
 * Plays a short roll animation. Roll starts ShowHand, which turns on the hand-move and height
 * tweens for 0.2 seconds and then hides them. ShowHand then starts ShowEffectRoll, which steps a
 * sprite through the frames in listNameSprCan every 0.01 seconds. Coroutine handles are kept in
 * _ShowHand and _ShowEffectRoll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DragBtRoll : MonoBehaviour {
    /// <summary>
    /// Not static: Awake points each component's own field at itself.
    /// </summary>
    public DragBtRoll Instance;
    public GameObject hand;
    bool isDrag;
    public UISprite sprRoll;
    public TweenPosition _moveHand;
    public TweenHeight _ScaleEff;
    public Coroutine _ShowHand;
    public Coroutine _ShowEffectRoll;
    /// <summary>
    /// The sequence ends on the first frame again, so the sprite finishes looking the way it
    /// started.
    /// </summary>
    string[] listNameSprCan = { "xoay1", "xoay2", "xoay3", "xoay4", "xoay5", "xoay6", "xoay7", "xoay8", "xoay1" };

    void Start () {
	
	}

    void Awake()
    {
        Instance = this;
    }
    public void Roll()
    {
        Debug.Log(this.gameObject.name);
        // Unity will not start a coroutine on an inactive GameObject, so Roll only logs in that
        // case.
        if (this.gameObject.activeSelf)
        {
            _ShowHand = StartCoroutine(ShowHand(_moveHand, _ScaleEff));
        }else
        {
            Debug.Log("inactive cmnr");
        }
       
    }

    public IEnumerator ShowHand(TweenPosition moveHand, TweenHeight ScaleEff)
    {
        moveHand.gameObject.SetActive(true);
        ScaleEff.gameObject.SetActive(true);
        moveHand.enabled = true;
        ScaleEff.enabled = true;

        // The hand and the height effect stay visible for this fixed 0.2-second window before the
        // frame animation begins.
        yield return new WaitForSeconds(0.2f);

        moveHand.enabled = false;
        ScaleEff.enabled = false;
        moveHand.gameObject.SetActive(false);
        ScaleEff.gameObject.SetActive(false);

        _ShowEffectRoll = StartCoroutine(ShowEffectRoll(sprRoll, listNameSprCan, 0.01f));
        StopCoroutine(_ShowHand);
    }
    /// <summary>
    /// With nine frames at 0.01 seconds each, the sprite cycle takes about 0.09 seconds, plus frame
    /// timing.
    /// </summary>
    public IEnumerator ShowEffectRoll(UISprite spr, string[] listNameSpr, float time)
    {
        spr.gameObject.SetActive(true);
        for (var i = 0; i < listNameSpr.Length; i++)
        {
                spr.spriteName = listNameSpr[i];
                yield return new WaitForSeconds(time);
            
        }
        isDrag = false;
        StopCoroutine(_ShowEffectRoll);
    }
}
