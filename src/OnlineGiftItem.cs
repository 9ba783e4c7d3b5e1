/*
 * Holds references to the UI parts of one gift row; it has no behaviour of its own.
 */
using UnityEngine;

public class OnlineGiftItem : MonoBehaviour
{
	public UILabel lblTitle;
	public GameObject checkImage;
	public UIButton btnRequestBonus;
	public GameObject allowReceive;
	public UISprite ImageGold;
	
	[HideInInspector]
	public string btnText;
}
