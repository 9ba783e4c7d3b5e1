using System.Collections;
using UnityEngine;

/// <summary>
/// The Up/Down card column: the cards fall until Stop lands the server's card, which is then the
/// card shown (number 1 to 13, 0 for none yet).
/// </summary>
public class CardManager : MonoBehaviour
{
	public CardUpDown Card;
	public float LandTime = 0.5f;
	private bool falling;
	private bool stopping;

	public int GetNumber()
	{
		return Card.Number;
	}

	public bool IsFalling()
	{
		return falling;
	}

	public void DoFall()
	{
		falling = true;
	}

	public void ShowCard()
	{
		Card.gameObject.SetActive(true);
	}

	public void Stop(int number, int type)
	{
		if (stopping)
			StopAllCoroutines();
		StartCoroutine(land(number, type));
	}

	IEnumerator land(int number, int type)
	{
		stopping = true;
		falling = true;
		yield return new WaitForSeconds(LandTime);
		Card.SetCard(number, type);
		falling = false;
		stopping = false;
	}
}
