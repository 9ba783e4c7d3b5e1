/*
 * Moves one playing-card sprite down its parent while DoFall is set. It speeds up toward
 * FallSpeed, or slows to a floor when Acceleration is negative. Once it passes below ToY, a
 * coroutine places it 222 units above FrontCard, gives it a new random face that tries to differ
 * from FrontCard's, and raises OnRestart. SetCard turns a number and a suit index into a sprite
 * name, and number 0 means a random face. FrontCard must be assigned before Awake, because Awake
 * already calls RandomCard, which reads FrontCard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class CardUpDown : MonoBehaviour {

	public int Number;
	public int Type;
	public UISprite CardSprite;
	/// <summary>
	/// Shared by every card. Only ForceCenter uses it.
	/// </summary>
	private static Vector3 Center = new Vector3(0, -2.75f, 0);
	private bool doFall = false;
	public bool DoFall
	{
		get{return doFall;}
		set{doFall = value;}
	}
	/// <summary>
	/// Current downward speed in local units per second. Nothing here resets it, so a card that
	/// falls again starts from the speed it last had.
	/// </summary>
	private float cSpeed;
	public float FromY;
	public float ToY;
	public float FallSpeed = 10;
	/// <summary>
	/// The sign picks the mode: positive speeds the card up and negative slows it down.
	/// SetAccelerate keeps the magnitude and changes only the sign.
	/// </summary>
	private float Acceleration = 3000;
	public CardUpDown FrontCard;
	public bool RandomNext = true;

	public System.Action OnRestart;

	public UpDownBoard Board;

	private void Awake()
	{
		RandomCard();
	}

	public void SetAccelerate(bool faster)
	{
		// Using Abs means repeated calls with the same argument keep the same sign instead of
		// flipping it back and forth.
		Acceleration = faster? Mathf.Abs(Acceleration) : -1*Mathf.Abs(Acceleration);
	}

	public void SetCard(int number, int cardType)
	{
		Number = number;
		Type = cardType;
		// Number and Type are first stored as given, then RandomCard calls SetCard again with real
		// values and overwrites them.
		if(number == 0){
			RandomCard();
		}else{
			string num = null;
			string type = null;
			// Only 11, 12 and 13 become letters, and every other number, 1 included, is written as
			// digits. For example, SetCard(7, 2) gives the sprite "7_bich".
			switch(number){
			case 11: 
				num = "j";
				break;
			case 12:
				num = "q";
				break;
			case 13:
				num = "k";
				break;
			default :
				num = number.ToString();
				break;
			}

			// Any type outside 0 to 2, negatives included, falls to the last suffix.
			switch(cardType){
			case 0:
				type = "_co";
				break;
			case 1:
				type = "_ro";
				break;
			case 2:
				type = "_bich";
				break;
			default:
				type = "_chuon";
				break;
			}
			CardSprite.spriteName = num + type;
		}
	}

	public void ForceCenter()
	{
		transform.localPosition = Center;
	}

	public void ForceStart()
	{
		transform.localPosition = new Vector3(0, FromY, 0);
	}

	public void ForceEnd()
	{
		transform.localPosition = new Vector3(0, ToY, 0);
	}
		
	IEnumerator ToBehindFrontCard ()
	{
		// Waiting for the end of the frame lets every card's Update run first, so the offset below
		// uses FrontCard's position after its own move this frame.
		yield return new WaitForEndOfFrame();
		transform.localPosition = FrontCard.transform.localPosition + new Vector3(0, 222, 0);
		RandomCard();
		if(OnRestart != null)
		{
			OnRestart();
		}
	}

	public void RandomCard()
	{
		// The upper bound of Random.Range for ints is exclusive, so numbers are 1 to 13 and suits
		// are 0 to 3.
		int number = UnityEngine.Random.Range (1, 14);
		int type = UnityEngine.Random.Range (0, 4);
		int count = 0;
		// Re-rolls while both values match FrontCard, with at most five re-rolls, so a face
		// identical to FrontCard's can still come out.
		while (number==FrontCard.Number && type==FrontCard.Type){
			number = UnityEngine.Random.Range (1, 14);
			type = UnityEngine.Random.Range (0, 4);
			count++;
			if(count >= 5){
				break;
			}
		}
		SetCard (number, type);
	}

	// Update is called once per frame
	void Update () {
		if(doFall)
		{
			float dt = Time.deltaTime;
			Vector3 pos = transform.localPosition;
			// The speed adds Acceleration times frame time. With the defaults, a 0.016 s frame
			// adds 48, so the cap of 10 applies at once.
			cSpeed += Acceleration * dt;
			if(cSpeed> FallSpeed)
				cSpeed = FallSpeed;
			// While slowing, the speed never drops below a sixth of FallSpeed (about 1.67 for 10),
			// so a slowing card keeps creeping down.
			if(Acceleration<0)
			{
				float maxSlowDownSpeed = FallSpeed / 6;
				if(cSpeed< maxSlowDownSpeed)
					cSpeed = maxSlowDownSpeed;
			}
			pos.y -= cSpeed * dt;
			transform.localPosition = pos;
			// Crossing below ToY starts the wrap-around. The coroutine moves the card back up at
			// the end of this same frame.
			if(pos.y < ToY)
				StartCoroutine(ToBehindFrontCard());
		}
	}
}
