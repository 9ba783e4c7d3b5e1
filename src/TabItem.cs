/*
 * A clickable tab that runs ActionCall on click when one is set. TabManager sets it through init.
 */
using UnityEngine;

public class TabItem : MonoBehaviour
{
	public void init(EndCallback callFunc)
	{
		this.ActionCall = callFunc;
	}

	private void OnClick()
	{
		if (this.ActionCall != null)
		{
			this.ActionCall();
		}
	}

	public int TabCode;

	public EndCallback ActionCall;
}
