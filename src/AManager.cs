using UnityEngine;

/// <summary>
/// The Up/Down aces of the streak: how many are lit, and the jackpot light at three.
/// </summary>
public class AManager : MonoBehaviour
{
	public UILabel lblCount;
	public GameObject WinLight;

	public void TurnA(int count)
	{
		lblCount.text = count.ToString();
	}

	public void TurnWin(bool win)
	{
		WinLight.SetActive(win);
	}
}
