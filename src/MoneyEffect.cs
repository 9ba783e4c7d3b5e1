using UnityEngine;

/// <summary>
/// The money a player bets or pays: a label that flies from one seat to another and then hides.
/// </summary>
public class MoneyEffect : MonoBehaviour
{
    public UILabel lblMoney;
    private const float DURATION = 0.5f;

    /// <summary>
    /// Shows the bet beside the player; with effect it flies in from the seat.
    /// </summary>
    public void onBet(long bet, bool effect = true, bool create = false)
    {
        lblMoney.text = AppUtils.FormatMoney(bet, true);
        gameObject.SetActive(bet > 0 || create);
        if (effect && gameObject.activeInHierarchy)
            TweenAlpha.Begin(gameObject, DURATION, 1f);
    }

    /// <summary>
    /// The bet goes to that position and hides.
    /// </summary>
    public void onMove(Vector3 to)
    {
        fly(transform.position, to, null);
    }

    /// <summary>
    /// Pays from this seat to the position, starting from the given point when there is one.
    /// </summary>
    public void onPay(Vector3 to, Vector3 from = default(Vector3))
    {
        fly(from == Vector3.zero ? transform.position : from, to, null);
    }

    public void onPay2(Vector3 from, Vector3 to)
    {
        fly(from == Vector3.zero ? transform.position : from, to, null);
    }

    public void onPooled(Vector3 from, Vector3 to, EndCallback callback)
    {
        fly(from == Vector3.zero ? transform.position : from, to == Vector3.zero ? transform.position : to, callback);
    }

    private void fly(Vector3 from, Vector3 to, EndCallback callback)
    {
        Vector3 home = transform.localPosition;
        gameObject.SetActive(true);
        transform.position = from;
        TweenPosition tween = TweenPosition.Begin(gameObject, DURATION, transform.localPosition);
        tween.worldSpace = true;
        tween.from = from;
        tween.to = to;
        tween.SetOnFinished(() => {
            gameObject.SetActive(false);
            transform.localPosition = home;
            if (callback != null)
                callback();
        });
    }
}
