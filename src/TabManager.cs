/*
 * Sets up each TabItem's click to call changetab with its own TabCode and opens tab 0 on every
 * enable. changetab compares codes with array positions, so each TabCode must equal its TabObj
 * index.
 */
using UnityEngine;

public class TabManager : MonoBehaviour
{
	private void OnEnable()
	{
		for (int i = 0; i < this.TabObj.Length; i++)
		{
			// id is copied into a local inside the loop so each closure keeps its own tab code.
			int id = this.TabObj[i].TabCode;
			EndCallback callFunc = delegate()
			{
				this.changetab(id);
			};
			this.TabObj[i].init(callFunc);
		}
		this.changetab(0);
	}

	private void showTab(int index)
	{
		this.NewSprite[index].gameObject.SetActive(true);
		this.CurrentSprite[index].gameObject.SetActive(false);
	}

	private void hideTab(int index)
	{
		this.NewSprite[index].gameObject.SetActive(false);
		this.CurrentSprite[index].gameObject.SetActive(true);
	}

	public void changetab(int tabcode)
	{
		this.activeTab = tabcode;
		// NewSprite and CurrentSprite must have at least as many entries as TabObj, or the
		// show/hide calls run past their ends.
		for (int i = 0; i < this.TabObj.Length; i++)
		{
			if (i == tabcode)
			{
				this.showTab(i);
			}
			else
			{
				this.hideTab(i);
			}
		}
	}

	public TabItem[] TabObj;

	public UISprite[] NewSprite;

	public UISprite[] CurrentSprite;

	private int activeTab = -1;
}
