/*
 * Shows the card history as a row of item objects made from a prefab under this object. Items are
 * pooled: SetHistory reuses existing ones and adds more only when the data is longer, and
 * ClearHistory hides them all without destroying them.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
public class HistoryManager : MonoBehaviour {

	public GameObject HistoryItemPrefab;
	public UIGrid TheGrid;
	public int Size;
	/// <summary>
	/// Pool of items, in display order. The capacity of 11 is only a starting size, and the list
	/// grows as needed.
	/// </summary>
	private List<UpDownHistoryItem> Items = new List<UpDownHistoryItem>(11);

	public void SetHistory(JSONArray data)
	{
		// Holds the length of the last array shown. UpDownBoard reads it to decide whether the
		// stop button is enabled.
		Size = data.Count;
		for(int i=0;i<data.Count;i++)
		{
			JSONClass item = data[i].AsObject;
			int number = item["cardNumber"].AsInt;
			int type = item["cardType"].AsInt;
			UpDownHistoryItem obj;
			// Reuses the pooled item at this index. Items past data.Count are left as they were.
			if(Items.Count>i)
			{
				obj = Items[i];
				obj.gameObject.SetActive(true);
			}else{
				GameObject newHistoryObj = NGUITools.AddChild(gameObject, HistoryItemPrefab);
				obj = newHistoryObj.GetComponent<UpDownHistoryItem>();
				Items.Add(obj);
				// The grid is repositioned only when a new item is added, so reused items keep
				// their slots.
				TheGrid.Reposition();
			}
			obj.SetCard(number, type);
		}
	}

	public void ClearHistory()
	{
		foreach(UpDownHistoryItem item in Items)
		{
			item.gameObject.SetActive(false);
		}
	}
}
