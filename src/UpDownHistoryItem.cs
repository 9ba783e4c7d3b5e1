using UnityEngine;
public class UpDownHistoryItem : MonoBehaviour {

	/*Cách gọi: 
	  SetCard(number, type)
	  number: số của lá bài
	  type: chất của lá bài, 0: cơ, 1: rô, 2: bích, 3: chuồn	
	*/ 
	public void SetCard(int number, int type)
	{
		switch(number){
		case 11:
			CardNumber.text = "J";
			break;
		case 12:
			CardNumber.text = "Q";
			break;
		case 13:
			CardNumber.text = "K";
			break;
		// Ace is shown as "A" here, while CardUpDown builds its sprite name from the digit.
		case 1:
			CardNumber.text = "A";
			break;
		default:
			CardNumber.text = number.ToString();
			break;
		}
		switch(type)
		{
		case 0:
			CardType.spriteName = "co";
			break;
		case 1:
			CardType.spriteName = "ro";
			break;
		case 2:
			CardType.spriteName = "bich";
			break;
		// Any type outside 0 to 2 is drawn as the fourth suit.
		default:
			CardType.spriteName = "tep";
			break;
		}
	}

	public UILabel CardNumber;
	public UISprite CardType;
}
