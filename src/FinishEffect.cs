using UnityEngine;

public class FinishEffect : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Hides the effect once its move ends.
	/// </summary>
	public void endMove() {
		this.gameObject.SetActive(false);
	}
}
