using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class itemMoveGC : MonoBehaviour
{
    public UILabel txValueChip;
    public TweenPosition twp;

    // Use this for initialization
    void Start () {
	
	}
	
    // Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Replays the tween from the start and hides the item after one second; the tween duration
    /// should fit within it.
    /// </summary>
    public IEnumerator moveObj()
    {
        twp.ResetToBeginning();
        twp.enabled = true;
        yield return new WaitForSeconds(1.0f);
        this.gameObject.SetActive(false);
    }
}
