/*
 * Shows a whole-second countdown. Begin sets the time, shows the object and turns the tween off.
 * Update counts down, plays the tween below 15 s and hides the object at zero.
 */
using UnityEngine;

public class MauBinhTimer : MonoBehaviour {
    public UILabel lblTime;

    public TweenPosition tween;

    private float TotalTime;

    private float countTime;

    /// <summary>
    /// Resets the tween to its start so the later PlayForward runs from the beginning.
    /// </summary>
    void Awake()
    {
        if (tween == null)
        {
            tween = GetComponent<TweenPosition>();
        }
        tween.ResetToBeginning();
    }

    public void Begin(float time)
    {
        TotalTime = time;
        countTime = 0;
        lblTime.text = time.ToString();
        gameObject.SetActive(true);
        tween.enabled = false;
    }

	/// <summary>
	/// Counts whole seconds. The fraction left over each tick is kept for the next second.
	/// </summary>
	void Update () {
        if (TotalTime <= 0)
        {
            gameObject.SetActive(false);
        }

        if (TotalTime < 15)
        {
            tween.enabled = true;
            tween.PlayForward();
        }

        countTime += Time.deltaTime;
        if (countTime >= 1f)
        {
            countTime -= 1f;
            TotalTime -= 1;
            lblTime.text = TotalTime.ToString();
        }
	}
}
