/*
 * Shows one phone-card choice. init takes the label text from the card type's enum name and the
 * sprite name from its lowercase form. A click passes the stored type to the charge-card popup.
 */
using System;
using UnityEngine;

public class PhoneCardItem : MonoBehaviour
{
	public void init(VippayCard_CardInfo.CardType nameCard)
	{
		this.Card = nameCard;
		this.LblNameCard.text = nameCard.ToString();
		this.SprCard.spriteName = nameCard.ToString().ToLower();
	}

	public void OnClick()
	{
		PopupChargeCard.instance.ChangeCard(this.Card);
	}

	public UILabel LblNameCard;

	public UISprite SprCard;

	private VippayCard_CardInfo.CardType Card;
}
