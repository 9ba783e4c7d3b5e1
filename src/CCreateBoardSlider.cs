/*
 * Shows a stepped slider over a list of money values, shows the chosen value formatted, and passes
 * it to a callback on accept. show must run first, because it fills the list that onSliderChange
 * indexes. Escape, cancel and accept all hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;


public class CCreateBoardSlider : MonoBehaviour {
	public UILabel lblValue;
	public UILabel lblMin;
	public UILabel lblMax;
	public UISlider Slider;

	[HideInInspector]
	public long Value{
		get;
		set;
	}
	private int Step{
		get;
		set;
	}
	private List<int> ListData {
		get;
		set;
	}
	private SlderCallBack ActionWhenAccept {
		get;
		set;
	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			gameObject.SetActive (false);
		}
	}

	public void show(List<int> data, SlderCallBack callback = null){
		ListData = data;
		Slider.numberOfSteps = data.Count;
		this.gameObject.SetActive (true);
		ActionWhenAccept = callback;
		lblMin.text = AppUtils.FormatMoney (data [0], true, string.Empty, string.Empty);
		lblMax.text = AppUtils.FormatMoney (data [data.Count-1], true, string.Empty, string.Empty);
		Value = data [0];
		Step = 0;
		// With n entries the slider starts at 1/n, which onSliderChange maps back to step 0.
		float stepValue = 1f / data.Count;
		if (data.Count > 0) {
			Slider.value = stepValue;
		}
		Slider.ForceUpdate ();
		onSliderChange (); 
	}

	public void onSliderChange(){
		// Turns the 0..1 slider value into a list index: with 5 steps, value 0.5 gives
		// (int)Lerp(1,5,0.5) - 1 = 2, and value 1 gives 4.
		Step =(int)Mathf.Lerp(1f, Slider.numberOfSteps, Slider.value) - 1;
		Value = ListData [Step];
		lblValue.text = AppUtils.FormatMoney (Value, true, string.Empty, string.Empty);
	}

	public void onAcceptClick(){
		if (ActionWhenAccept != null) {
			// Passes the last value chosen; with no callback, accept only hides the panel.
			ActionWhenAccept (Value);
		}
		this.gameObject.SetActive (false);
	}

	public void onCancelclick(){
		this.gameObject.SetActive (false);
	}

}
