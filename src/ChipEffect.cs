using UnityEngine;

/// <summary>
/// A Poker player's chips on the table; type 0 puts the bet in front of the player.
/// </summary>
public class ChipEffect : MonoBehaviour
{
    public UILabel lblChip;

    public void onBet(int type, long bet, bool effect, Vector3 position)
    {
        lblChip.text = AppUtils.FormatMoney(bet, true);
        gameObject.SetActive(bet > 0);
        if (effect && gameObject.activeInHierarchy)
        {
            TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, transform.localPosition);
            tween.worldSpace = true;
            tween.from = position;
            tween.to = transform.position;
        }
    }
}
