/*
 * Shows one short Tai Xiu entry: the time label while running, otherwise the result sprite. Both
 * are filled in every call.
 */
using UnityEngine;

public class TaixiuShortInfoItem : MonoBehaviour
{
	public void Init(bool isRun, int time, bool isTai)
	{
		if (isRun)
		{
			this.timeText.gameObject.SetActive(true);
			this.resultSprite.gameObject.SetActive(false);
		}
		else
		{
			this.timeText.gameObject.SetActive(false);
			this.resultSprite.gameObject.SetActive(true);
		}
		this.resultSprite.spriteName = ((!isTai) ? "_0008_XỈU" : "_0009_TÀI");
		this.timeText.text = string.Empty + time;
	}

	public UILabel timeText;

	public UISprite resultSprite;
}
