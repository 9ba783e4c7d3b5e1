/*
 * Shows one room entry: an uppercased name and a status icon whose width and color are looked up
 * by status. It runs the stored callback on click.
 */
using System;
using UnityEngine;

public class RoomItem : MonoBehaviour
{
	public void init(CRoomData room_data, EndCallback callback)
	{
		this.lblName.text = room_data.Name.ToUpper();
		this.setRoomStatus(room_data.Status);
		this.ActionWhenClick = callback;
	}

	public void setRoomStatus(RoomStatus status)
	{
		this.iconStatus.width = GameConfigs.RoomStateWidths[status];
		this.iconStatus.color = GameConfigs.RoomStateColors[status];
		// The icon is sized and colored for every status but only shown when the status is not
		// EMPTY.
		this.iconStatus.gameObject.SetActive(status != RoomStatus.EMPTY);
	}

	private void OnClick()
	{
		if (this.ActionWhenClick != null)
		{
			this.ActionWhenClick();
		}
	}

	public UISprite Background;

	public UISprite iconStatus;

	public UILabel lblName;

	private EndCallback ActionWhenClick;
}
