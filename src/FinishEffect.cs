/*
 * Hides its own game object whenever endMove is called.
 */
using UnityEngine;

public class FinishEffect : MonoBehaviour {
	public void endMove() {
		this.gameObject.SetActive(false);
	}
}
