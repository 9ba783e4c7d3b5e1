using System.Collections;
using UnityEngine;

/// <summary>
/// The lucky number of a Tom Cua Ca round: it dials through numbers for a moment, then stops on
/// the server's number.
/// </summary>
public class TccLuckyNumber : MonoBehaviour
{
	public UILabel lbNumber;

	public void startDialing(int number, int color) {
		StopAllCoroutines();
		StartCoroutine(dialing(number));
	}

	IEnumerator dialing(int number) {
		for (int i = 0; i < 10; i++) {
			lbNumber.text = Random.Range(0, 10).ToString();
			yield return new WaitForSeconds(0.1f);
		}
		lbNumber.text = number.ToString();
	}
}
