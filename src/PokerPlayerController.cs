/*
 * Drives one poker seat's on-screen feedback on top of BasePlayerController: floating money labels
 * drawn from a reusable pool, staggered chip-flight tweens, blind icons, the hand-name label and
 * the win/lose banner. onBet reads the current board's bet from GameController.CurrentBoard to
 * pick which chip effect ChipEffect plays. setStatusWin and setResult both show EndGameEffect, set
 * its label and restart its TweenScale from the beginning. Win and lose sounds play only when this
 * seat's Id equals Mine.Id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PokerPlayerController : BasePlayerController {
    public  List<TweenPosition> listTwpMove;
    public GameObject CardType, listTextPlusMoney, itemPlusMoney;
    public GameObject iconBB;
    public GameObject iconSB;
    public UILabel lblCardType;
    public UILabel lblStatusPlayer;

    /// <summary>
    /// Pool for showTextPlusMoney. Inactive entries are reused before new ones are made, so the
    /// list only grows, and nothing here turns a label off again.
    /// </summary>
    public List<GameObject> listItemTextPlus = new List<GameObject>();

    void Awake() {
	    lblStatusPlayer.text = string.Empty;
	}

    /// <summary>
    /// Takes the first inactive pooled label. Only when every pooled label is active does it
    /// instantiate itemPlusMoney under listTextPlusMoney and add it to the pool. The new label is
    /// named by its 1-based position, so with three pooled labels the new one is "textPlusMoney4".
    /// </summary>
    public void showTextPlusMoney(string conten)
    {
        GameObject _temp = null;
        for (int i = 0; i < listItemTextPlus.Count; i++)
        {
            if (!listItemTextPlus[i].active)
            {
                _temp = listItemTextPlus[i];
                break;
            }
        }
        if(_temp == null)
        {
            _temp = (GameObject)Instantiate(itemPlusMoney);
            _temp.name = "textPlusMoney" + (listItemTextPlus.Count + 1);
            _temp.transform.parent = listTextPlusMoney.transform;
            // Setting transform.parent keeps the world scale, so the local scale is reset to one
            // to match the parent.
            _temp.transform.localScale = Vector3.one;
            _temp.SetActive(true);
            _temp.GetComponent<UILabel>().text = conten;
            listItemTextPlus.Add(_temp);
        }
        else
        {
            _temp.SetActive(true);
            _temp.GetComponent<UILabel>().text = conten;
        }
    }
    /// <summary>
    /// Coroutine that sends every tween in listTwpMove along the same world-space path, starting
    /// them one by one with timeDelay between starts. With 3 tweens and a delay of 0.1 they start
    /// at 0, 0.1 and 0.2 s, and the coroutine ends at 0.3 s whether or not the last flight has
    /// finished. ResetToBeginning makes a tween played before start again from _from.
    /// </summary>
    public IEnumerator effectMoveListChip(Vector3 _to, Vector3 _from, float timeMove, float timeDelay)
    {
        for (int i = 0; i < listTwpMove.Count; i++)
        {
            listTwpMove[i].worldSpace = true;
            listTwpMove[i].gameObject.SetActive(true);
            listTwpMove[i].to = _to;
            listTwpMove[i].from = _from;
            listTwpMove[i].duration = timeMove;
            listTwpMove[i].ResetToBeginning();
            listTwpMove[i].PlayForward();
            yield return new WaitForSeconds(timeDelay);
        }
    }

    public override void setStatus(PlayerStatus status) {
		base.setStatus (status);
	}

	/// <summary>
	/// effect_type is 1 when a first bet equals half the board bet and 2 when it equals the whole
	/// board bet; otherwise it is 0. With board.Bet 100, first bets of 50, 100 and 70 give 1, 2 and
	/// 0. Integer halving turns a board bet of 101 into 50. The animate flag passed to ChipEffect
	/// is true only for type 0 with effect requested. The cast throws if CurrentBoard is not a
	/// PokerBoardController.
	/// </summary>
	public void onBet(long bet, bool effect, bool first_bet = false)
	{
		PokerBoardController board = (PokerBoardController)GameController.CurrentBoard;
		this.Bet = bet;
		int effect_type = 0;
		if (this.Bet == board.Bet / 2 && first_bet)
		{
			effect_type = 1;
		}
		else if (this.Bet == board.Bet && first_bet)
		{
			effect_type = 2;
		}
		this.ChipEffect.onBet(effect_type, this.Bet, effect && effect_type == 0, this.MoneyEffectPosition);
	}

	public void ShowBB()
	{
		iconBB.SetActive(true);
	}

	public void HideBB()
	{
		iconBB.SetActive(false);
	}

	public void ShowSB()
	{
		iconSB.SetActive(true);
	}

	public void HideSB()
	{
		iconSB.SetActive(false);
	}
	
	/// <summary>
	/// Each named hand rank maps to its localized text. Any other value, such as NONE or
	/// STRAIGHT_2, still shows CardType but leaves the label's previous text.
	/// </summary>
	public void setCardType(PokerCardType card_type) {
		CardType.SetActive (true);
		if (card_type == PokerCardType.HIGH_CARD) {
			lblCardType.text = Config.GetText ("TXT_POKER_HIGH_CARD");
		}
		else if (card_type == PokerCardType.ONE_PAIR) {
			lblCardType.text = Config.GetText ("TXT_POKER_ONE_PAIR");
		}
		else if (card_type == PokerCardType.TWO_PAIR) {
			lblCardType.text = Config.GetText ("TXT_POKER_TWO_PAIR");
		}
		else if (card_type == PokerCardType.THREE_OF_KIND) {
			lblCardType.text = Config.GetText ("TXT_POKER_THREE_OF_KIND");
		}
		else if (card_type == PokerCardType.STRAIGHT) {
			lblCardType.text = Config.GetText ("TXT_POKER_STRAIGHT");
		}
		else if (card_type == PokerCardType.FLUSH) {
			lblCardType.text = Config.GetText ("TXT_POKER_FLUSH");
		}
		else if (card_type == PokerCardType.FULL_HOUSE) {
			lblCardType.text = Config.GetText ("TXT_POKER_FULL_HOUSE");
		}
		else if (card_type == PokerCardType.FOUR_OF_KIND) {
			lblCardType.text = Config.GetText ("TXT_POKER_FOUR_OF_KIND");
		}
		else if (card_type == PokerCardType.STRAIGHT_FLUSH) {
			lblCardType.text = Config.GetText ("TXT_POKER_STRAIGHT_FLUSH");
		}
	}

    /// <summary>
    /// 1 sets the win text and -1 the lose text. For 0 or any other value the banner is still shown
    /// and replayed with whatever text it had before.
    /// </summary>
    public void setStatusWin(int status)
    {
        EndGameEffect.SetActive(true);
        if (status == 0)
        {

        }
        if (status == 1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THANG");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win, 1f, 1f);
            }
        }
        if (status == -1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THUA");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Lose, 1f, 1f);
            }
        }

        TweenScale twt = EndGameEffect.GetComponent<TweenScale>();
        twt.ResetToBeginning();
        twt.PlayForward();
    }

    /// <summary>
    /// Rank 0 counts as the winner and every other rank as a loser. The card type and cards area
    /// are hidden so the banner stands alone.
    /// </summary>
    public override void setResult(int rank_in_board, long win_balance) {
        base.setResult(rank_in_board, win_balance);
        CardType.SetActive(false);
        CardsArea.SetActive(false);
        EndGameEffect.SetActive(true);
        if (rank_in_board == 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THANG");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Win, 1f, 1f);
            }
        }
        else
		{
			EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("POKER_THUA");
            if (Id == Mine.Id)
            {
                SoundController.play(SoundController.Instance.Lose, 1f, 1f);
            }
        }

        TweenScale twt = EndGameEffect.GetComponent<TweenScale>();
        twt.ResetToBeginning();
        twt.PlayForward();
    }

	public override void onExit ()
	{
		base.onExit ();
	}
}
