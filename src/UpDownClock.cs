/*
 * Counts down whole seconds on a label and calls OnTimeOut when it reaches zero, unless Stop
 * cancels it first. StartCountDown always cancels the previous countdown, so only one tick
 * coroutine runs at a time.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class UpDownClock : MonoBehaviour 
{
	public UpDownBoard Board;
	public UILabel ClockLb;
	private int RemainTime;
	private int MaxTime;
	private Coroutine coroutine;
	public System.Action OnTimeOut;

	public void StartCountDown(int timeSecond)
	{
		// Without this, a restarted countdown would run two coroutines and tick twice per second.
		Stop();
		RemainTime = MaxTime = timeSecond;
		setTimeLb();
		coroutine = StartCoroutine (tickEachSecond());
	}

	public void Stop()
	{
		if(coroutine!=null){
			StopCoroutine(coroutine);
			coroutine = null;
		}
	}

	/// <summary>
	/// With a start of 0 the loop is skipped, so OnTimeOut runs during StartCountDown itself.
	/// </summary>
	IEnumerator tickEachSecond()
	{
		while(RemainTime>0)
		{
			yield return new WaitForSeconds(1);
			RemainTime--;
			setTimeLb();
		} 
		// Cleared before the callback, so calling Stop or StartCountDown from inside OnTimeOut
		// works on a finished coroutine.
		coroutine = null;
		if(OnTimeOut!=null)
		{
			OnTimeOut();
		}
	}

	private void setTimeLb()
	{
		int min = RemainTime / 60;
		int sec = RemainTime % 60;
		// Seconds are not zero-padded, so 65 shows as "1:5".
		ClockLb.text = min + ":" + sec;
	}
}
