/*
 * Marks one button in a list as selected. The selection is shown either by enlarging that button
 * or by moving a light marker onto it. Both methods share LockButton, and clicking the already
 * locked index does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class RadioButtonItem : MonoBehaviour
{
	private void Awake()
	{
		// All buttons are reset to element 0's starting scale, so GameObjects must be non-empty
		// when Awake runs.
		this.CurrentScale = this.GameObjects[0].transform.localScale;
	}

	public void onShowClick(int index)
	{
		if (index != this.LockButton)
		{
			for (int i = 0; i < this.GameObjects.Count; i++)
			{
				if (i != index)
				{
					this.GameObjects[i].transform.localScale = this.CurrentScale;
				}
				else
				{
					// Only x and y grow. Because the locked index is skipped, a button is enlarged
					// once per selection, not once per click, and every other button goes back to
					// CurrentScale.
					Vector3 b = new Vector3(this.FixScale, this.FixScale, 0f);
					this.GameObjects[i].transform.localScale += b;
					this.LockButton = i;
				}
			}
		}
	}

	/// <summary>
	/// Moves and shows Light at the chosen button's world position without changing any scale; an
	/// index outside the list changes nothing.
	/// </summary>
	public void onShowHighlightClick(int index)
	{
		if (index != this.LockButton)
		{
			for (int i = 0; i < this.GameObjects.Count; i++)
			{
				if (i == index)
				{
					if (!this.Light.activeSelf)
					{
						this.Light.SetActive(true);
					}
					Vector3 position = this.GameObjects[i].transform.position;
					this.Light.transform.position = position;
					this.LockButton = i;
				}
			}
		}
	}

	public List<GameObject> GameObjects;

	public float FixScale;

	private Vector3 CurrentScale;

	public GameObject Light;

	/// <summary>
	/// -1 means nothing is selected yet, so the first click on any valid index is accepted.
	/// </summary>
	private int LockButton = -1;
}
