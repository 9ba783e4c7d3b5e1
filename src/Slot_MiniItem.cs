/*
 * One item on the bonus wheel. It shows its multiplier times the current bet, a highlight, and a
 * short scale tween when it wins.
 */
using UnityEngine;
using System.Collections;

public class Slot_MiniItem : MonoBehaviour {
	public UILabel ValueText;
	public GameObject EffectObj;
	public int id;
	private TweenScale tween;
	private void Awake() {
		this.tween = this.GetComponent<TweenScale>();
		tween.enabled = false;
		transform.localScale = Vector3.one;
	}
	public void Init(int id, float value) {
		this.id = id;
		// For example, value 1.5 with bet 20 shows 30; the product is truncated to an int.
		ValueText.text = string.Empty + (int) (value * SlotMachineController.instance.bet);
		ShowTick(false);
	}
	public void ShowTick(bool show) {
		EffectObj.SetActive(show);
	}

	public void ShowResult() {
        StartCoroutine(StartTween());
	}

    /// <summary>
    /// After 0.4 seconds the tween is disabled and the scale reset, so a repeated win starts from
    /// normal size.
    /// </summary>
    IEnumerator StartTween() {
        tween.enabled = true;
        tween.ResetToBeginning();
        tween.PlayForward();
        yield return new WaitForSeconds(0.4f);
        transform.localScale = Vector3.one;
        tween.enabled = false;
    }
}
