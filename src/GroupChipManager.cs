/*
 * Shows a stack of chips with an amount label at a given local position, and hides it again by
 * clearing the amount and parking it off screen. changeIconListSpr sets one sprite name on every
 * chip sprite in the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroupChipManager : MonoBehaviour
{

	public List<UISprite> listSpr;
	public long value;
	public UILabel lbValue;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void show(long _value,Vector3 pos)
	{
		this.gameObject.SetActive(true);
		value = _value;
		lbValue.text = AppUtils.FormatMoney(value);
		this.gameObject.transform.localPosition = pos;
	}

	public void hide()
	{
		lbValue.text = string.Empty;
		value = 0;
		// Moves the object to a far x offset before it is deactivated.
		this.gameObject.transform.localPosition = new Vector3(10000, -50, 0);
		this.gameObject.SetActive(false);
	}

	public void changeIconListSpr(string str)
	{
		foreach(UISprite spr in listSpr)
		{
			if(spr != null){
				spr.spriteName = str;
			}
		}
	}
}
