/*
 * A tab header that runs the callback given to init on click. It offers two selection styles:
 * swapping the background sprite or toggling the background object. Both record the state in
 * IsActive.
 */
using UnityEngine;

public class TabHeader : MonoBehaviour
{
	private EndCallback ActionWhenClick { get; set; }

	public void init(EndCallback callback)
	{
		this.ActionWhenClick = callback;
	}

	private void OnClick()
	{
		if (this.ActionWhenClick != null)
		{
			this.ActionWhenClick();
		}
	}

	public void onSelectInfo(bool selected)
	{
		if (selected)
		{
			this.IsActive = true;
			// Only headers with index 0 or 4 get a visible sprite when selected; every other
			// header gets an empty sprite name whether it is selected or not.
			if (this.index == 0 || this.index == 4)
			{
				this.Background.spriteName = "Untitled-1_0000_bt1";
			}
			else
			{
				this.Background.spriteName = string.Empty;
			}
		}
		else
		{
			this.IsActive = false;
			this.Background.spriteName = string.Empty;
		}
	}

	public void onSelect(bool selected)
	{
		if (selected)
		{
			this.IsActive = true;
			this.Background.gameObject.SetActive(true);
		}
		else
		{
			this.IsActive = false;
			this.Background.gameObject.SetActive(false);
		}
	}

	public UISprite Background;

	public UILabel lblTitle;

	public int index;

	public bool IsActive;
}
