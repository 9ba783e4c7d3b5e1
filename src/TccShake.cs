using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The Tom Cua Ca bowl: the dice under it, the shake, and the opening that shows them; once opened
/// it runs the callback that the board set.
/// </summary>
public class TccShake : MonoBehaviour
{
	public GameObject Bowl;
	public UISprite[] Dices;
	public Action callback;

	public void showDices(int[] values) {
		for (int i = 0; i < values.Length && i < Dices.Length; i++)
			Dices[i].spriteName = TccConst.CellSprites[values[i]];
	}

	public void doShake() {
		doCloseBowl();
		StartCoroutine(openAfterShake());
	}

	IEnumerator openAfterShake() {
		yield return new WaitForSeconds(2f);
		doOpenBowl();
	}

	public void doOpenBowl() {
		Bowl.SetActive(false);
		if (callback != null)
			callback();
	}

	public void doCloseBowl() {
		Bowl.SetActive(true);
	}
}
