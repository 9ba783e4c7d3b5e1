/*
 * Extends the shared seat view with this game's point label and pooled marker, and turns end-game
 * ranks into a result label and sound.
 */
using UnityEngine;

public class BaCayPlayerController : BasePlayerController
{
    public GameObject CardPoint;
    public GameObject AvaPooled;
    public UILabel lblCardPoint;
    /// <summary>
    /// True when every card item is opened, and also when the list is empty. The board uses it to
    /// show the point after the last manual flip.
    /// </summary>
    public bool AllCardOpened
    {
        get
        {
            foreach (CardItemController card in ListCardItems)
            {
                if (!card.Opened)
                    return false;
            }
            return true;
        }
    }

    public override void setStatus(PlayerStatus status)
    {
        base.setStatus(status);
        // The point label is hidden on every status change so the previous hand's point does not
        // stay.
        CardPoint.SetActive(false);
    }

    public void onBet(bool effect = true, bool create = false)
    {
        // Passes the stored Bet to the money effect together with the effect and create flags.
        MoneyEffect.onBet(Bet, effect, create);
    }

    public override void setResult(int rank_in_board, long win_balance)
    {
        base.setResult(rank_in_board, win_balance);
        CardPoint.SetActive(false);
        CardsArea.SetActive(false);
        EndGameEffect.SetActive(true);
        // Ranks 0, 2 and 3 play the win sound and rank 1 the lose sound, only for the local
        // player. Any other rank keeps the label's old text but still shows and scales the effect.
        if (rank_in_board == 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_THANG");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win, 1, 1);
            }
        }
        else if (rank_in_board == 1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_THUA");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Lose, 1, 1);
            }
        }
        else if (rank_in_board == 2)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_SAP");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win, 1, 1);
            }
        }
        else if (rank_in_board == 3)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("BA_CAY_SAP_DAY");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win, 1, 1);
            }
        }
        TweenScale tween = EndGameEffect.GetComponent<TweenScale>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }
}
