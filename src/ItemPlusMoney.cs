/*
 * Floating text that rises a fixed step every frame after it is shown. When it reaches a height
 * limit, it hides itself and snaps back to its start position.
 */
using UnityEngine;
public class ItemPlusMoney : MonoBehaviour {
	public float speed = 0.2f;
	public float posMax = 100f;
	public Vector3 posStart = new Vector3(0, 0, 0);
	public GameObject JackpotObj;
	public bool isShow;
	private UILabel label;
	private void OnEnable() {
		gameObject.transform.localPosition = posStart;
		isShow = true;
	}
	void Update () {
	    if (isShow) {
	        // The step is per frame, not per second. With speed 0.2 and posMax 100 starting from y
	        // 0, the rise takes 500 frames.
	        gameObject.transform.localPosition += Vector3.up * speed;
	        if (gameObject.transform.localPosition.y >= posMax) {
	            isShow = false;
				gameObject.transform.localPosition = posStart;
				gameObject.SetActive(false);
	        }
	    }
	}

	public void Show(string content) {
		if (label == null) {
			// The label is looked up once and then cached.
			label = this.GetComponent<UILabel>();
		}
		label.text = content;
		// If the object was inactive, activating it runs OnEnable, which resets the position and
		// restarts the rise.
		gameObject.SetActive(true);
	}
}
