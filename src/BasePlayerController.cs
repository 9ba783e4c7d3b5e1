/*
 * Drives one seat's widgets on a card-game board. init places the seat's widgets from GameConfigs
 * tables keyed by game and client position, then calls setStatus(NONE), which clears Id to -1.
 * setData must therefore come after init, and it fills the player's fields and labels. setStatus
 * hides every overlay and then enables what the status needs; the turn timer, result tweens and
 * chat bubbles or emoticons build on that reset. ResultBalance decides which result label
 * lblResultBalance returns, so it has to be set before that label is read.
 */
using System.Collections;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using LitJson;

public class BasePlayerController : MonoBehaviour
{

	public GameObject iconOwner;
	public GameObject iconReady;
	public GameObject iconSkipTurn;
	public GameObject InfosArea;
	public GameObject AvatarDefault;
	public GameObject AvatarPlus;
	public GameObject CardsArea;
	public GameObject CardsArea2;
	public GameObject CardsArea3;
	public GameObject iconDealer;
	public GameObject iconOneCard;
	public FillTimer FillTimer;
	public UILabel lblName;
	public UILabel lblBalance;
	public UILabel lblChip;
	public UILabel lblWinBalance;
	public UILabel lblLoseBalance;
	public UITexture Avatar;
	public UISprite iconResult;
	public GameObject IconResultPooled;
	public GameObject IconPooled;
	public GameObject TotalTimer;
	private string nameAvatar;
	public MoneyEffect MoneyEffect;
	public MoneyEffect MoneyPooledEffect;
	public ChipEffect ChipEffect;
	public GameObject[] PanelChat;
	public UISprite[] BackgroundChat;
	public UILabel[] lblChat;
	public TotalTimer mTotalTimerScript;
	public List<CardItemController> ListCardItems;
	public GameObject EndGameEffect;
	public UILabel lblChiEndGame;
	public List<CCard> ListCards;
	public long Zen;
	public long Gold;

	private Vector3 OFF_SET_ONE_CARD = new Vector3 (-40f, -50f, 0f);

	//=== Getters ===
	protected UILabel lblResultBalance {
		// Zero counts as a win, so a result of 0 uses lblWinBalance. setResultBalance assigns
		// ResultBalance before any caller reads this getter.
		get { return this.ResultBalance >= 0 ? lblWinBalance : lblLoseBalance; }
	}

	//=== Properties ===
	[HideInInspector]
	public GameCode GameId { get; set; }

	private CGame Game {
		get {
			// The game is searched again on every access. init needs an entry for GameId in
			// GameController.ListGames, because it reads MaxPlayerInBoard from it.
			return GameController.ListGames.FirstOrDefault (game => game.Id == this.GameId);
		}
	}


	public int Id { get; set; }

	public string Name { get; set; }

	public string DisplayName { get; set; }

	public long Balance { get; set; }

	public long Chip { get; set; }

	public long Bet { get; set; }

	public PlayerStatus Status { get; set; }

	public int ClientPosition { get; set; }

	public int RankInBoard { get; set; }

	public long ResultBalance { get; set; }

	public bool Ready { get; set; }

	protected Vector3 ResultBalancePosition { get; set; }

	public int Level { get; set; }

	public string DeviceOs { get; set; }

	public int WinTimes { get; set; }

	public int LoseTimes { get; set; }

	public string Location { get; set; }

	public string RegisterTime { get; set; }

	public string StatusText { get; set; }

	public Vector3 MoneyEffectPosition { get; set; }

	private int PanelChatIndex { get; set; }


	//=== Methods ===
	public void init (GameCode game_id, int client_position)
	{
		gameObject.SetActive (true);
		this.GameId = game_id;
		// Every GameConfigs table used here is indexed first by game and then by seat.
		// client_position must be valid in each of them, including the optional card areas'
		// tables.
		gameObject.gameObject.transform.localPosition = GameConfigs.PlayerUIPositions [this.GameId] [client_position];
		if (this.MoneyEffect != null) {
			this.MoneyEffect.gameObject.transform.localPosition = GameConfigs.MoneyEffectPositions [this.GameId] [client_position];
			this.MoneyEffect.gameObject.SetActive (false);
			// The world position is read after the local position has been set, so
			// MoneyEffectPosition matches the seat's placement.
			MoneyEffectPosition = this.MoneyEffect.gameObject.transform.position;
		}
		if (this.ChipEffect != null) {
			ChipEffect.gameObject.SetActive (false);
		}
		if (iconDealer != null) {
			iconDealer.SetActive (false);
			// For SAM and POKER the dealer icon keeps the position it already has, and only its
			// visibility is reset.
			if (GameId != GameCode.SAM && GameId != GameCode.POKER) {
    			iconDealer.transform.localPosition = GameConfigs.ListIconDealerPositions [client_position];
			}
		}
		PanelChat [0].SetActive (false);
		PanelChat [1].SetActive (false);

		CardsArea.gameObject.transform.localPosition = GameConfigs.ListCardPositions [this.GameId] [client_position];
		if (CardsArea2 != null) {
			CardsArea2.gameObject.transform.localPosition = GameConfigs.ListCardPositions2[this.GameId][client_position];
		}
		if (CardsArea3 != null) {
            CardsArea3.gameObject.transform.localPosition = GameConfigs.ListCardPositions3[this.GameId][client_position];
		}
		ResultBalancePosition = GameConfigs.ResultBalancePositions [this.GameId] [client_position];

		ClientPosition = client_position;
		// This call also sets Id to -1 and clears Ready, so any data given before init is wiped.
		setStatus (PlayerStatus.NONE);

		int total_position = this.Game.MaxPlayerInBoard == 6 ? 3 : 2;
	}

	public void setData (int id, string name, string display_name, 
		long balance, long bet, PlayerStatus status, bool ready, 
		int win_time, int lose_time, string register_time, 
		string status_text, string device_os, string location, int level, long chip)
	{
		this.Id = id;
		this.Name = name;
		this.DisplayName = display_name;
		this.Balance = balance;
		this.Bet = bet;
		this.setStatus (status);
		this.Ready = ready;

		this.WinTimes = win_time;
		this.LoseTimes = lose_time;
		this.RegisterTime = register_time;
		this.StatusText = status_text;
		this.DeviceOs = device_os;
		this.Location = location;
		this.Level = level;
		this.Chip = chip;

		iconReady.SetActive (status == PlayerStatus.PLAYING ? false : ready);
		lblName.text = display_name;
		if (lblBalance != null) {
			lblBalance.text = AppUtils.FormatMoney (balance, true, string.Empty, string.Empty);
		}

		// A seat with a chip label shows chips and hides the balance; a seat without one shows the
		// balance.
		if (lblChip != null) {
			lblChip.gameObject.SetActive (true);
			lblChip.text = AppUtils.FormatMoney (chip, true, string.Empty, string.Empty);
			if (lblBalance != null) {
				lblBalance.gameObject.SetActive (false);
			}
		} else {
			if (lblBalance != null) {
				lblBalance.gameObject.SetActive (true);
			}
		}
	}

	public void showNumberCard (int id, int number = -1)
	{
		if (iconOneCard == null) {
			return;
		}
		// The card-count icon appears only on other players' seats and is placed at a fixed offset
		// from CardsArea.
		if (id != Mine.Id) {
			iconOneCard.SetActive (true);
			Vector3 above_player_positon = CardsArea.transform.localPosition;
			iconOneCard.transform.localPosition = above_player_positon + OFF_SET_ONE_CARD;
			// With the default -1 the label keeps whatever text it already had.
			if (number != -1) {
				iconOneCard.GetComponentInChildren<UILabel> ().text = number.ToString ();
			}
		}
	}

	public void hideNumberCard ()
	{
		if (iconOneCard == null) {
			return;
		}
		iconOneCard.SetActive (false);
	}

	public void setOwner (bool active)
	{
		iconOwner.SetActive (active);
	}

	/// <summary>
	/// Overlays are hidden first so that each status starts from the same blank seat, and the
	/// switch then enables the avatar for that status. Subclasses override this method.
	/// </summary>
	public virtual void setStatus (PlayerStatus status)
	{

		this.Status = status;
		Debug.Log ("setStatus " + status + "  " + System.DateTime.Now);
		AvatarDefault.SetActive (false);
		AvatarPlus.SetActive (false);
		Avatar.gameObject.SetActive (false);
		InfosArea.SetActive (true);
		if (lblWinBalance != null) {
			lblWinBalance.gameObject.SetActive (false);
		}
		if (lblLoseBalance != null) {
			lblLoseBalance.gameObject.SetActive (false);
		}
		hideNumberCard ();
		if (EndGameEffect != null) {
			EndGameEffect.SetActive (false);
		}
		if (lblChiEndGame != null) {
			lblChiEndGame.gameObject.SetActive (false);
		}
		if (IconResultPooled != null) {
			IconResultPooled.gameObject.SetActive (false);
		}
		if (IconPooled != null) {
			IconPooled.gameObject.SetActive (false);
		}
		if (iconSkipTurn != null) {
			iconSkipTurn.SetActive (false);
		}
		if (this.MoneyEffect != null) {
			this.MoneyEffect.gameObject.SetActive (false);
		}
		if (MoneyPooledEffect != null) {
			MoneyPooledEffect.gameObject.SetActive (false);
		}
		if (this.TotalTimer != null) {
			this.TotalTimer.SetActive (false);
		}
		if (mTotalTimerScript != null) {
			this.mTotalTimerScript.gameObject.SetActive (false);
		}

		switch (status) {
		case PlayerStatus.NONE:
			// An empty seat is marked by Id -1. It shows the plus avatar and hides its info area
			// and chat panels.
			this.Id = -1;
			AvatarPlus.SetActive (true);
			InfosArea.SetActive (false);
			Ready = false;
			iconOwner.SetActive (false);
			PanelChat [0].SetActive (false);
			PanelChat [1].SetActive (false);
			break;
		case PlayerStatus.FINISHED:
			AvatarDefault.SetActive (true);
			break;

		case PlayerStatus.PLAYING:
			AvatarDefault.SetActive (true);

			if (this.mTotalTimerScript != null) {
				this.mTotalTimerScript.gameObject.SetActive (true);
			}
			break;
		// VIEWING leaves all three avatars hidden while InfosArea stays visible.
		case PlayerStatus.VIEWING:
			break;
		}

		this.iconReady.SetActive (Ready);

		// This checks the globally current game rather than this seat's GameId. In poker, the fill
		// timer, chip effect and card items keep their state across status changes.
		if (GameController.CurrentGameId != GameCode.POKER) {
			this.FillTimer.gameObject.SetActive (false);
			if (this.ChipEffect != null) {
				this.ChipEffect.gameObject.SetActive (false);
			}
			if (this.ListCardItems.Count > 0) {
				foreach (CardItemController card in this.ListCardItems) {
					card.gameObject.SetActive (false);
				}
			}
		}
	}

	public void setBalance (long balance)
	{
		long old_balance = this.Balance;
		this.Balance = balance;
		if (this.lblBalance != null) {
			// Balance is stored even when there is no label. effectChangeNumber receives the old
			// and new values so it can animate between them.
			Utils.effectChangeNumber (old_balance, balance, this.lblBalance);
		}
	}

	public void setChip (long chip)
	{
		// When there is no chip label, Chip is not updated either.
		if (this.lblChip == null) {
			return;
		}
		long old_chip = this.Chip;
		this.Chip = chip;
		Utils.effectChangeNumber (old_chip, chip, this.lblChip);
	}

	public void onReady (bool ready)
	{
		iconReady.SetActive (ready);
	}

	public void onStartTurn (int total, int start, bool hasCallback = false)
	{
		startTimer (total, start, hasCallback);
	}

	public void onEndTurn ()
	{
		stopTimer ();
	}

	public void setCards (int[] cards)
	{
        this.ListCards = new List<CCard>();
		for (int index = 0; index < cards.Length; index++) {
            CCard card_item = new CCard(GameId, cards[index], index);
            ListCards.Add(card_item);
		}
	}

	public virtual void setResult (int rank_in_board, long result_balance)
	{
		this.RankInBoard = rank_in_board;
		setResultBalance (result_balance);

		TweenAlpha tween_alpha = this.lblResultBalance.gameObject.GetComponent<TweenAlpha> ();
		tween_alpha.ResetToBeginning ();
		tween_alpha.PlayForward ();

		// Rank 0 adds a win and rank 1 adds a loss; any other rank changes neither count.
		if (rank_in_board == 0) { // win
			this.WinTimes++;
		} else if (rank_in_board == 1) { // lose
			this.LoseTimes++;
		} 
	}

	protected void setResultBalance (long result_balance)
	{
		this.ResultBalance = result_balance;
		// For example, -500 gets the sign "-" and 0 gets "+", and the sign is passed to
		// FormatMoney as a prefix.
		string sign = this.ResultBalance >= 0 ? "+" : "-";
		this.lblResultBalance.gameObject.SetActive (true);
		this.lblResultBalance.text = AppUtils.FormatMoney (result_balance, true, string.Empty, sign);

		TweenPosition tween_position = this.lblResultBalance.gameObject.GetComponent<TweenPosition> ();
		tween_position.ResetToBeginning ();
		// The label slides 150 units in from the side of y = 0. A target y of 200 starts from 50,
		// and a target y of -200 starts from -50.
		if (this.ResultBalancePosition.y > 0) {
			tween_position.from.Set (this.ResultBalancePosition.x, this.ResultBalancePosition.y - 150f, this.ResultBalancePosition.z);
		} else {
			tween_position.from.Set (this.ResultBalancePosition.x, this.ResultBalancePosition.y + 150f, this.ResultBalancePosition.z);
		}
		tween_position.to.Set (this.ResultBalancePosition.x, this.ResultBalancePosition.y, this.ResultBalancePosition.z);
		tween_position.PlayForward ();
	}

	/// <summary>
	/// This is a coroutine and runs only through StartCoroutine. The effect text follows the sign
	/// of the result, with zero treated as a win, and both the effect and the label hide after 2.5
	/// seconds.
	/// </summary>
	public IEnumerator setResultSpecialTurn (long result_balance)
	{
		EndGameEffect.gameObject.SetActive (true);
		if (result_balance >= 0) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Localization.Get ("PHOM_AN");
		} else {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Localization.Get ("PHOM_THUA");

		}
		setResultBalance (result_balance);

		TweenAlpha tween_alpha = this.lblResultBalance.gameObject.GetComponent<TweenAlpha> ();
		tween_alpha.ResetToBeginning ();
		tween_alpha.PlayForward ();

		yield return new WaitForSeconds (2.5f);
		EndGameEffect.SetActive (false);
		this.lblResultBalance.gameObject.SetActive (false);
	}

	public virtual void onExit ()
	{
		// The seat is reset to empty first, and then the turn timer is stopped.
		this.setStatus (PlayerStatus.NONE);
		this.onEndTurn ();
	}

	public virtual void endTimeCallback ()
	{
	}

	public void startTimer (int total, int start, bool hasCallback = false)
	{
		if (FillTimer != null) {
			FillTimer.gameObject.SetActive (true);
			// endTimeCallback is an empty virtual method here, so the callback does something only
			// in subclasses that override it.
			if (hasCallback) {
				FillTimer.setup (1.0f, total, endTimeCallback);
			} else {
				FillTimer.setup (1.0f, total);
			}
			FillTimer.startTimer (start);
		}
	}

	public void stopTimer ()
	{
		if (this.FillTimer != null) {
			this.FillTimer.stopTimer ();
		}
	}

	public void onSkipTurn ()
	{
		iconSkipTurn.SetActive (true);
		SoundController.play (SoundController.Instance.SkipTurn, 1f, 1f);
	}

	/// <summary>
	/// Clicking an empty seat opens the invite popup only when the local player is not viewing, is
	/// found on the current board, and is either in XOC_DIA or not playing. Clicking an occupied
	/// seat shows that player's info.
	/// </summary>
	private void OnClick ()
	{
		if (this.Status == PlayerStatus.NONE) {
			if (Mine.Status == PlayerStatus.VIEWING) {
				return;
			}
			BasePlayerController player_currrent = GameController.CurrentBoard.getPlayerById (Mine.Id);
			if (player_currrent == null) {
				return;
			}

			if (this.GameId != GameCode.XOC_DIA && player_currrent.Status == PlayerStatus.PLAYING) { // xoc dia
				return;
			}

			PopupInviteToPlay.show ();
		} else {
			PopupPlayerInfosInboard.show (this);
		}
	}

	private GameObject emotionItemCache;

	/// <summary>
	/// This coroutine parses message as JSON into QuickChatData. Seats at x &gt;= 0 use panel 1 and
	/// the others use panel 0.
	/// </summary>
	public IEnumerator onChat (string message)
	{
		QuickChatData msg = JsonMapper.ToObject<QuickChatData> (message);

		if (gameObject.transform.localPosition.x >= 0) {
			PanelChatIndex = 1;
		} else {
			PanelChatIndex = 0;
		}

		if (msg.type == QuickChatType.Text) {
			HideEmotions ();
			PanelChat [PanelChatIndex].SetActive (true);
			lblChat [PanelChatIndex].text = msg.msg;

			int text_count = msg.msg.Length;
			// Each character adds 14 to the width, up to a cap of 170, and the background is 30
			// wider. For example, 10 characters give 140 and 170, while 20 characters give 170 and
			// 200.
			int label_width = 14 * text_count;
			lblChat [PanelChatIndex].width = (label_width > 170) ? 170 : label_width;
			BackgroundChat [PanelChatIndex].width = (lblChat [PanelChatIndex].width) + 30;

			// A text bubble stays for 8 seconds, unless a later message has taken the panel.
			yield return new WaitForSeconds (8);
			if (lblChat [PanelChatIndex].text == msg.msg)
				PanelChat [PanelChatIndex].SetActive (false);
		} else {
			// emotion
			HideChatPanels ();
			// Emoticons last 3 seconds here instead of the default 6, and any text bubble is
			// hidden first.
			CreateEmotionChat (msg.msg, 3f);
		}
	}

	private void HideEmotions ()
	{
		// Each seat keeps at most one emoticon, so the previous one is destroyed before another is
		// shown.
		if (emotionItemCache != null) {
			Destroy (emotionItemCache);
			emotionItemCache = null;
		}
	}

	private void HideChatPanels ()
	{
		foreach (GameObject panel in PanelChat) {
			panel.gameObject.SetActive (false);
		}
	}

	private void CreateEmotionChat (string iconName, float time = 6f)
	{
		HideEmotions ();
		// The emoticon becomes a child of this seat at the avatar's local position, and it is
		// cached so the next chat can remove it.
		GameObject go = (GameObject)Instantiate (ResourceControllers.prefabEmoticonItem);
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Avatar.gameObject.transform.localPosition;

		EmotionItem emotion = go.GetComponentInChildren<EmotionItem> ();
		emotion.Init (iconName, time);
		emotionItemCache = go;
	}
}
