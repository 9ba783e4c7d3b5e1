/*
 * Runs the client side of a poker table. Photon operation responses come in, and the class updates
 * the player controllers, the community cards, the pot chip groups and the action buttons; the
 * local player's actions go back through MessageSender.MTurn. onBoardInfosResponse rebuilds the
 * whole table when joining or reconnecting, and onTurn sends each PokerStatus sub-message to its
 * turn* handler. The turn handlers write shared state (TurnPlayer, TurnBet, curent_bet_type,
 * value_call and BoardCards), and ProcessCheckAuto and the click handlers read it later, so the
 * click handlers rely on a turn message having set TurnPlayer first. Pot groups are pooled
 * GameObjects in listObjGroupChip, and listGroupChip is rebuilt from that pool every time the pots
 * are laid out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Const = PokerClient;

public class PokerBoardController : BaseBoardController
{
	#region properties

	/// <summary>
	/// Assigned in Awake, so it points at the most recently awakened board.
	/// </summary>
	public static PokerBoardController Instance;

	/// <summary>
	/// Its position is the deck origin: dealt cards fly from it, and doFoldCard sends folded cards
	/// back to it.
	/// </summary>
	public GameObject NewCards;
	/// <summary>
	/// Community card slots, kept parallel to BoardCards. doDealBoardCards indexes them by board
	/// position, so there must be a slot for every community card dealt.
	/// </summary>
	public List<CardItemController> BoardCardItems;
	public listButtonController ListButtonController;
	public bool AutoBuyChip;

	/// <summary>
	/// The bet type from the latest SET_BET message, whichever player made it. Auto buttons are not
	/// offered after an ALLIN or FOLD, and ProcessCheckAuto receives this value as the last bet
	/// type.
	/// </summary>
	private PokerBetType curent_bet_type;
	public long valueAutoBuyChip;
	/// <summary>
	/// Lower and upper bounds that onBetClick passes to the bet slider popup for the POKER game.
	/// </summary>
	public long minBet, maxBet;
	/// <summary>
	/// Chips added on top of TurnPlayer.Bet when onBetPoker sends a CALL. ProcessCheckAuto sets it
	/// as the call amount capped at the player's stack.
	/// </summary>
	public long valueBet;
	/// <summary>
	/// Total raise amount sent by onBetPlusPoker. ProcessCheckAuto starts it at the slider minimum.
	/// </summary>
	public long valueBetPlus;
	/// <summary>
	/// Snapshot of TurnBet used by the auto-call option, which fires only while TurnBet still
	/// equals it. It is set to Bet on the deal, to 0 on a new round, and by setValueCall.
	/// </summary>
	public long value_call;
	/// <summary>
	/// Prefab cloned for each pot chip group; clones are parented under parentObjGroupChip.
	/// </summary>
	public GameObject itemObjGroupChip;
	public GameObject parentObjGroupChip;

	/// <summary>
	/// Prefab for flying chip sprites. CreateAndMoveGC keeps its instances pooled in listObjMoveGC.
	/// </summary>
	public GameObject itemMoveGroupChip;
	public GameObject parentMoveGroupChip;
	public List<itemMoveGC> listObjMoveGC = new List<itemMoveGC>();

	/// <summary>
	/// Grows on demand and is never shrunk here. listGroupChip holds the GroupChipManager of its
	/// first N entries, where N is the number of pots last shown.
	/// </summary>
	public List<GameObject> listObjGroupChip = new List<GameObject>();
	public List<GroupChipManager> listGroupChip = new List<GroupChipManager>();

	public PokerTutorial tutorial;

	#endregion

	#region private properties

	/// <summary>
	/// Set to DEAL_CARDS on the deal and to BETTING when a betting round starts or continues.
	/// onBoardInfosResponse restores the turn timer only in BETTING.
	/// </summary>
	private PokerStatus SubStatus{
		get;
		set;
	}

	/// <summary>
	/// The player whose action is awaited or was just reported. Turn messages set it, and
	/// turnSetBet resets it only when the message carries a player id.
	/// </summary>
	private PokerPlayerController TurnPlayer{
		get;
		set;
	}

	/// <summary>
	/// Community cards in deal order, parallel to BoardCardItems. It is reset at each deal so that
	/// doDealBoardCards appends from index 0.
	/// </summary>
	private List<CCard> BoardCards{
		get;
		set;
	}

	/// <summary>
	/// The bet amount to match this round. It is compared with TurnPlayer.Bet to decide between
	/// check and call, and to size the call and the minimum raise.
	/// </summary>
	private long TurnBet{
		get;
		set;
	}

	#endregion

	#region public methods

	/// <summary>
	/// Awake runs before init, so GameId is already POKER when the base class initialises.
	/// </summary>
	void Awake(){
		GameId = GameCode.POKER;
		Instance = this;
	}

	protected override void init(){
		base.init();
		Inited = true;
	}

	/// <summary>
	/// Restores a table already in progress: sub status, per-seat bets and action labels, the local
	/// hole cards, community cards, pot groups and, in BETTING, the turn timer and buttons. The
	/// bets (Data25) and action types (Data26) arrays are read by seat index in ListPlayerIds order
	/// and are ignored past their length.
	/// </summary>
	public override void onBoardInfosResponse(OperationResponse operation_response){
		base.onBoardInfosResponse(operation_response);
		SubStatus = (PokerStatus)operation_response[Const.Data21];
		tutorial.StartTutorial();
		tutorial.RunTutorial(tutorial.TutorialInvitePlayer, tutorial.statusInvitePlayer,status_run.InvitePlayer);

		foreach(CardItemController card in this.BoardCardItems){
			card.transform.position = this.NewCards.transform.position;
			card.Background.spriteName = "back";
		}
		long[] bets = null;
		if(operation_response.Parameters.ContainsKey(Const.Data25)){
			bets = (long[])operation_response[Const.Data25];
		}
		PokerBetType[] bet_types = null;
		if(operation_response.Parameters.ContainsKey(Const.Data26)){
			bet_types = (PokerBetType[])operation_response[Const.Data26];
		}

		if(operation_response.Parameters.ContainsKey(Const.Data22)){
			for(int i = 0; i < this.ListPlayerIds.Count; ++i){
				PokerPlayerController player = (PokerPlayerController)this.getPlayerByIndex(i);
				if(player == null){
					continue;
				}
				// Bet is reset before it is drawn from the bets array, so the bet display and the
				// stored Bet agree on reconnect.
				player.Bet = 0;
				if(bets != null && i < bets.Length){
					player.Bet = bets[i];
					if(player.Bet > 0){
						player.onBet(player.Bet, false, true);
					}
				}
				if(bet_types != null && i < bet_types.Length){
					PokerBetType type = bet_types [i];
					// A bet type of 0 means the seat has no recorded action, so the label is left
					// as it is.
					if (type > 0) {
						if(type == PokerBetType.CHECK){
							player.lblStatusPlayer.text = Localization.Get("view");
						} else if(type == PokerBetType.CALL ||type == PokerBetType.RAISE ||type == PokerBetType.ALLIN){
							if(type == PokerBetType.CALL)
								player.lblStatusPlayer.text = Localization.Get("call");
							if(type == PokerBetType.RAISE)
								player.lblStatusPlayer.text = Localization.Get("add_bet");
							if(type == PokerBetType.ALLIN)
								player.lblStatusPlayer.text = Localization.Get("all_in");	
						}else if(type == PokerBetType.FOLD){
							player.lblStatusPlayer.text = Localization.Get("fold");
						}
					}
				}
				int player_id = player.Id;
				// Every seat's card list is cleared, and only the local player gets real cards
				// back from Data22. Other seats show face-down slots.
				player.ListCards = null;
				if(player.Id == Mine.Id){
					int[] card_values = (int[])operation_response[Const.Data22];
					// An empty Data22 array means the local player holds no cards in this hand, so
					// the card display is skipped.
					if(card_values.Length <= 0){
						continue;
					}
					player.setCards(card_values);
					if(player.ListCardItems == null){
						continue;
					}
					foreach(CardItemController card_item in player.ListCardItems){
						int ci = player.ListCardItems.IndexOf(card_item);
						card_item.show(player.ListCards[ci].SpriteName, false);
						// Already-dealt hole cards are flipped open straight away on rejoin
						// instead of playing the deal animation.
						card_item.onOpenCard(0.15f, 0.30f);
					}
				} else {
					if(player.ListCardItems == null){
						continue;
					}
					foreach(CardItemController card_item in player.ListCardItems){
						int ci = player.ListCardItems.IndexOf(card_item);
						card_item.show(string.Empty, false);
					}
				}
			}
		}
		if(operation_response.Parameters.ContainsKey(Const.Data23)){
			int[] card_values = (int[])operation_response[Const.Data23];
			if(card_values.Length > 0){
				// The board list is rebuilt so that the cards in Data23 fill slots from index 0 on
				// a rejoin.
				this.BoardCards = new List<CCard>();
				StartCoroutine(this.doDealBoardCards(true, card_values));
			}
		}

		//totalbet
		if (operation_response.Parameters.ContainsKey(Const.Data24)) {
			long[] values = (long[])(operation_response[Const.Data24]);
			// Adds pool objects until there is one per pot value. Existing objects are reused,
			// never destroyed.
			if (listObjGroupChip.Count < values.Length) {
				for (int i = listObjGroupChip.Count; i < values.Length; i++) {
					GameObject obj = (GameObject)Instantiate (itemObjGroupChip);
					obj.transform.parent = parentObjGroupChip.transform;
					obj.transform.localScale = new Vector3 (1, 1, 1);
					// New groups are parked far off screen at x 10000 until show gives them a real
					// position.
					obj.transform.localPosition = new Vector3 (10000, -50, 0);
					obj.name = "GroupChip" + i.ToString ();
					listObjGroupChip.Add (obj);
					listGroupChip.Add (obj.GetComponent<GroupChipManager> ());
				}
			}
			Debug.Log ("listGroupChip.Clear.Count " + listGroupChip.Count);
			// listGroupChip is cleared and refilled with exactly values.Length managers, all
			// hidden first, so pots from a previous layout do not stay visible.
			listGroupChip.Clear ();
			for (int i = 0; i < values.Length; i++) {
				GroupChipManager itemChip = listObjGroupChip [i].GetComponent<GroupChipManager> ();
				itemChip.hide ();
				listGroupChip.Add (itemChip);
			}
			// Pots sit 90 units apart, centred on x 0 at y -50. With 4 pots, index 0 to 3 go to
			// -135, -45, 45 and 135. With 3 pots, the middle one goes to 0 and the others to -90
			// and 90.
			if (values.Length % 2 == 0) {
				for (int i = values.Length / 2 - 1; i >= 0; i--) {
					listGroupChip [i].show (values [i], new Vector3 (-45 - (values.Length / 2 - 1 - i) * 90, -50, 0));
				}
				for (int i = values.Length / 2; i < values.Length; i++) {
					listGroupChip [i].show (values [i], new Vector3 (45 + (i - values.Length / 2) * 90, -50, 0));
				}
			} else {
				listGroupChip [values.Length / 2].show (values [values.Length / 2], new Vector3 (0, -50, 0));
				for (int i = values.Length / 2 - 1; i >= 0; i--) {
					listGroupChip [i].show (values [i], new Vector3 (-1 * (values.Length / 2 - (i)) * 90, -50, 0));
				}
				for (int i = values.Length / 2 + 1; i < values.Length; i++) {
					listGroupChip [i].show (values [i], new Vector3 ((i - values.Length / 2) * 90, -50, 0));
				}
			}
		}

		//set Time turn
		if(this.SubStatus == PokerStatus.BETTING && operation_response.Parameters.ContainsKey(Const.Data27)){
			// Data27 holds the turn player's id, Data28 the seconds left on the timer and Data29
			// the bet to match.
			int turn_player_id = (int)operation_response[Const.Data27];
			int time_left = (int)operation_response[Const.Data28];
			this.TurnPlayer = (PokerPlayerController)this.getPlayerById(turn_player_id);
			this.doStartTurnTimer(this.TurnPlayer, time_left);
			this.TurnBet = (long)operation_response[Const.Data29];
			bool isNewRound = (bool)operation_response[Const.Data30];
			// A turn player with no chips left gets no buttons and no auto handling.
			if (this.TurnPlayer.Chip > 0) {
				
				if (this.TurnPlayer.Id == Mine.Id)
				{
					// On the local player's turn, any armed auto option may act now. Otherwise the
					// manual buttons are set up, and the auto row is hidden.
					this.ProcessCheckAuto (false,  curent_bet_type);
					ListButtonController.hideBtAuto ();
				}else  if (this.curent_bet_type != PokerBetType.ALLIN && this.curent_bet_type != PokerBetType.FOLD){
					ListButtonController.showBtAuto ();
				}
			}		
		}
	}

	/// <summary>
	/// Animates a flying chip group from vt3PosStart to vt3PosEnd. The first pooled item with an
	/// inactive GameObject is reused; a new one is instantiated and added to the pool only when
	/// every item is active.
	/// </summary>
	public void CreateAndMoveGC(Vector3 vt3PosStart, Vector3 vt3PosEnd){
		foreach (itemMoveGC item in listObjMoveGC) {
			if (!item.gameObject.active) {
				item.gameObject.SetActive (true);
				item.twp.from = vt3PosStart;
				item.twp.to = vt3PosEnd;
				StartCoroutine (item.moveObj());
				return;
			}
		}
		GameObject obj = (GameObject)Instantiate (itemMoveGroupChip);
		obj.transform.parent = parentMoveGroupChip.transform;
		obj.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		itemMoveGC gc = obj.GetComponent<itemMoveGC>();
		listObjMoveGC.Add (gc);
		gc.twp.from = vt3PosStart;
		gc.twp.to = vt3PosEnd;
		StartCoroutine (gc.moveObj());
	}

	/// <summary>
	/// Callback for the buy-in slider. It sends the chosen amount together with the current money
	/// type as a turn message.
	/// </summary>
	private void onPlayerBuyChip(long chip_value){
		Debug.Log ("onPlayerBuyChip");
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = chip_value;
		mtur_param[Const.Data2] = GameController.TypeMoneyBet;
		MessageSender.MTurn(mtur_param);
	}

	/// <summary>
	/// Clears action labels, hand-type badges and card slots before the base start logic, and
	/// closes any open slider popup.
	/// </summary>
	public override void onStartGame(OperationResponse operation_response){
		Debug.Log ("onStartGame");
		foreach (BasePlayerController p in ListPlayers) {
			PokerPlayerController player = (PokerPlayerController)p;
			player.lblStatusPlayer.text = string.Empty;
			player.CardType.SetActive (false);
			foreach(CardItemController card_item in p.ListCardItems){
				card_item.gameObject.SetActive(false);
			}
		}
		base.onStartGame(operation_response);
		GeneralBoardController.instance.popupSlider.gameObject.SetActive (false);
	}

	/// <summary>
	/// Response keys 1 and 2 hold the Zen and Gold balances. The base implementation is not called.
	/// </summary>
	public override void updateMoney(OperationResponse operation_response){
		Mine.Zen = (long)operation_response[(byte)1];
		Mine.Gold = (long)operation_response[(byte)2];
	}

	/// <summary>
	/// Data1 carries the PokerStatus sub-message. END_ROUND and FINISHED run as coroutines because
	/// they animate with waits; the other handlers finish within this call.
	/// </summary>
	public override void onTurn(OperationResponse operation_response){
		Debug.Log ("onTurn");
		PokerStatus turn_status = (PokerStatus)operation_response[Const.Data1];
		switch(turn_status){
		// BUY_CHIP messages are received but ignored on this board.
		case PokerStatus.BUY_CHIP:
			break;
		case PokerStatus.DEAL_CARDS:
			this.SubStatus = turn_status;
			this.turnDealCards(operation_response);
			break;
		case PokerStatus.DEAL_BOARD_CARDS:
			this.turnDealBoardCards(operation_response);
			tutorial.RunTutorial(tutorial.TutorialBoardCard, tutorial.statusBoardCard,status_run.BoardCard);
			break;
		case PokerStatus.SET_SHOW_PLAYER_CARD:
			this.turnSetShowPlayerCards(operation_response);
			break;
		case PokerStatus.SHOW_PLAYER_CARD:
			this.turnShowPlayerCard(operation_response);
			break;
		case PokerStatus.NEW_ROUND:
			this.turnNewRound(operation_response);
			break;
		case PokerStatus.CONTINUE_ROUND:
			this.turnContinueRound(operation_response);
			break;
		case PokerStatus.END_ROUND:
			StartCoroutine(turnEndRound(operation_response));
			break;
		case PokerStatus.SET_BET:
			this.turnSetBet(operation_response);
			break;
		case PokerStatus.FINISHED:
			StartCoroutine(this.turnFinish(operation_response));
			// The jackpot balance defaults to 0 when Data25 is absent, and the label is only
			// updated while the jackpot panel is visible.
			long balance_jackpot = 0;
				if(operation_response.Parameters.ContainsKey(Const.Data25)){
					balance_jackpot = (long)(operation_response[Const.Data25]);
				} 
			Debug.Log ("balance_jackpot FINISHED "+ balance_jackpot);

			if (this.GeneralBoardController.Jackpot.activeSelf) {
				this.GeneralBoardController.Jackpot.transform.Find ("txtJackPot").GetComponent<UILabel> ().text = AppUtils.FormatMoney (balance_jackpot, true);
			}
			break;
		}
		Debug.Log ("PokerStatus: " + turn_status.ToString ());
		if (this.TurnPlayer != null) {
			Debug.Log ("--TurnPlayer: " + this.TurnPlayer.Name + "--TurnPlayer Bet: " + this.TurnPlayer.Bet
				+ "--Bet: " + this.TurnBet);
		}
	}

	/// <summary>
	/// Takes a TurnBet snapshot only when the auto-call option is visible and not ticked. If the
	/// option is ticked later, it calls only if no raise has changed TurnBet since.
	/// </summary>
	public void setValueCall(){		
		if (ListButtonController.auto_theo.gameObject.activeSelf) {
			if (!ListButtonController.auto_theo.value) {
				this.value_call = TurnBet;
			}
		}
	}

	#endregion

	#region protected methods

	/// <summary>
	/// The chips array is read by seat index and must have at least one entry per id in
	/// ListPlayerIds.
	/// </summary>
	protected void setPlayerChips(long[] chips){
		for(int i = 0; i < this.ListPlayerIds.Count; ++i){
			BasePlayerController player = this.getPlayerByIndex(i);
			player.setChip(chips[i]);
		}
	}

	#endregion

	#region turn methods

	/// <summary>
	/// Starts a hand. Data3, Data4 and Data5 are the dealer, small blind and big blind ids, Data6
	/// is the stacks by seat, and Data2 is the local hole cards. Blinds are posted as Bet/2 and
	/// Bet: with Bet 1000, the small blind posts 500, the big blind posts 1000, and TurnBet and
	/// value_call both start at 1000.
	/// </summary>
	public void turnDealCards(OperationResponse operation_response){
		Debug.Log ("Start turnDealCards");
		this.ListCardsArea.gameObject.SetActive(true);

		foreach(CardItemController card_item in this.BoardCardItems){
			// Community card slots go back to a fixed resting position before the new hand's cards
			// are dealt.
			card_item.transform.localPosition=new Vector3(0,160,0);
		}

		this.TurnBet = this.Bet;
		int dealer_id = (int)operation_response[Const.Data3];
		int sb_id = (int)operation_response[Const.Data4];
		int bb_id = (int)operation_response[Const.Data5];
		long[] chips = (long[])operation_response[Const.Data6];

		Debug.Log ("ListPlayerIds " + ListPlayerIds.Count);
		value_call = Bet;
		this.setPlayerChips(chips);
		for(int i = 0; i < this.ListPlayerIds.Count; ++i){
			PokerPlayerController player = (PokerPlayerController)getPlayerByIndex(i);
			int player_id = player.Id;
			player.ListCards = null ;
			// Every seat's bet is zeroed before blinds are posted, so only the two blind seats
			// start with a bet.
			player.Bet = 0;
			if(player.Id == Mine.Id){
				int[] card_values = (int[])operation_response[Const.Data2];
				player.setCards(card_values);

				foreach(CardItemController card_item in player.ListCardItems){
					int ci = player.ListCardItems.IndexOf(card_item);
					card_item.show(player.ListCards[ci].SpriteName, false);
				}
			} else {
				foreach(CardItemController card_item in player.ListCardItems){
					int ci = player.ListCardItems.IndexOf(card_item);
					card_item.show(string.Empty, false);
				}
			}
			player.iconDealer.SetActive(player.Id == dealer_id);
			if(player.Id == sb_id){
				long bet_value = this.Bet / 2;
				player.Bet = bet_value;
				player.onBet(bet_value, true, true);
				player.setChip(player.Chip);
				player.ShowSB();
			} else if(player.Id == bb_id){
				long bet_value = this.Bet;
				player.Bet = bet_value;
				player.onBet(bet_value, true, true);
				player.setChip(player.Chip);
				player.ShowBB();
			}
		}
		// The board is emptied before the deal coroutine runs, so its hand evaluation sees no
		// community cards.
		this.BoardCards = new List<CCard>();
		StartCoroutine(this.doDealCards(true));

		//tutorial player card
		tutorial.RunTutorial(tutorial.TutorialPlayerCard, tutorial.statusPlayerCard,status_run.PlayerCard);
		Debug.Log ("End turnDealCards");
	}

	/// <summary>
	/// The timer is stopped while community cards are dealt. Data2 holds only the new cards, and
	/// they are appended after the ones already on the board.
	/// </summary>
	public void turnDealBoardCards(OperationResponse operation_response){
		Debug.Log ("Start turnDealBoardCards");
		this.doStartTurnTimer(null, 0);
		int[] card_values = (int[])operation_response[Const.Data2];
		StartCoroutine(this.doDealBoardCards(true, card_values));
		Debug.Log ("End turnDealBoardCards");
	}

	/// <summary>
	/// Starts the timer for the player who must now choose whether to reveal their cards.
	/// </summary>
	public void turnSetShowPlayerCards(OperationResponse operation_response){
		Debug.Log ("Start turnSetShowPlayerCards");
		int player_id = (int)operation_response[Const.Data2];
		int time_left = (int)operation_response[Const.Data3];
		this.TurnPlayer = (PokerPlayerController)this.getPlayerById(player_id);
		this.doStartTurnTimer(this.TurnPlayer, time_left);
		Debug.Log ("End turnSetShowPlayerCards");
	}

	/// <summary>
	/// Data2 (player ids) and Data3 (their card arrays) are parallel. The local player is skipped
	/// because their cards are already face up.
	/// </summary>
	public void turnShowPlayerCard(OperationResponse operation_response){
		Debug.Log ("Start turnShowPlayerCard");
		int[] player_ids = (int[])operation_response[Const.Data2];
		int[][] card_values = (int[][])operation_response[Const.Data3];
		for(int i = 0; i < player_ids.Length; ++i){
			BasePlayerController player = this.getPlayerById(player_ids[i]);
			if(player.Id != Mine.Id){
				player.setCards(card_values[i]);
				foreach(CardItemController card_item in player.ListCardItems){
					int ci = player.ListCardItems.IndexOf(card_item);
					card_item.show(player.ListCards[ci].SpriteName, false);
					card_item.onOpenCard(0.15f, 0.0f);
				}
			}
		}
		Debug.Log ("End turnShowPlayerCard");
	}

	/// <summary>
	/// A new betting round. TurnBet is read from Data4 only when it is the local player's turn;
	/// otherwise the previous value is kept. value_call is zeroed, so auto-call will not match
	/// until setValueCall runs again.
	/// </summary>
	public void turnNewRound(OperationResponse operation_response){
		Debug.Log ("Start turnNewRound");
		this.SubStatus = PokerStatus.BETTING;
		int turn_player_id = (int)operation_response[Const.Data2];
		int time_left = (int)operation_response[Const.Data3];
		this.TurnPlayer = (PokerPlayerController)this.getPlayerById(turn_player_id);
		value_call = 0;
		this.doStartTurnTimer(this.TurnPlayer, time_left);

		if (this.TurnPlayer.Chip > 0) {
			if (this.TurnPlayer.Id == Mine.Id) {
				this.TurnBet = (long)operation_response [Const.Data4];
				// Passing true skips every auto option and goes straight to the manual buttons.
				ProcessCheckAuto (true,  curent_bet_type);
				ListButtonController.hideBtAuto ();

			} else if (this.curent_bet_type != PokerBetType.ALLIN && this.curent_bet_type != PokerBetType.FOLD) {
				ListButtonController.showBtAuto ();
				tutorial.RunTutorial(tutorial.TutorialBtAutoPlayCard, tutorial.statusBtAutoPlayCard,status_run.BtAutoPlayCard);
				Debug.Log ("statusBtAutoPlayCard = " + tutorial.statusBtAutoPlayCard.ToString ());
			}
		}
	}

	/// <summary>
	/// Runs on the local player's turn. When isNewRound is false, armed auto options are tried in a
	/// fixed order: call-any, check-or-fold, fold, then call. The first one that applies sends its
	/// action and returns. Otherwise, or when isNewRound is true, the check, fold, call, all-in and
	/// raise buttons are shown to suit TurnBet.
	/// </summary>
	public void ProcessCheckAuto(bool isNewRound, PokerBetType lastBetType)
	{
		if (!isNewRound) {
			if (ListButtonController.auto_theo_moi_cuoc.gameObject.activeSelf && ListButtonController.auto_theo_moi_cuoc.value) {
				if (lastBetType == PokerBetType.ALLIN || lastBetType == PokerBetType.CALL || lastBetType == PokerBetType.RAISE) {
					// The call amount is capped at the stack. With TurnBet 2000, Bet 500 and Chip
					// 1000, valueBet is 1000, and onBetPoker sends 1500 as the new total.
					this.valueBet = this.TurnPlayer.Chip > this.TurnBet - this.TurnPlayer.Bet ? (this.TurnBet - this.TurnPlayer.Bet) : this.TurnPlayer.Chip;
					if (valueBet > 0) {
						this.onBetPoker ();
						return;
					}else{
						ListButtonController.resetBtAuto();
					}
				}else {
						ListButtonController.resetBtAuto();}
				
			} 
			if(ListButtonController.auto_xem_bai_bo_bai.gameObject.activeSelf && ListButtonController.auto_xem_bai_bo_bai.value){				
				// Checks when nothing is owed (TurnBet at or below the player's bet), otherwise
				// folds.
				if (this.TurnBet <= this.TurnPlayer.Bet) {					
					this.onCheckClick ();				
				}else {					
					this.onFoldClick ();				
				}
				ListButtonController.resetBtAuto();
				return;
			}
			if (ListButtonController.auto_bo_bai.gameObject.activeSelf && ListButtonController.auto_bo_bai.value){
				this.onFoldClick();
				ListButtonController.resetBtAuto();
				return;
			}
			if (ListButtonController.auto_theo.gameObject.activeSelf && ListButtonController.auto_theo.value) {
				Debug.Log ("auto_theo value_call = " + value_call + "this.TurnBet = " + this.TurnBet);
				// Acts only if no raise happened since the snapshot. If the owed amount is 0 it
				// checks instead of sending a zero call.
				if (value_call == this.TurnBet) {
					this.valueBet = this.TurnPlayer.Chip > this.TurnBet - this.TurnPlayer.Bet ? (this.TurnBet - this.TurnPlayer.Bet) : this.TurnPlayer.Chip;
					Debug.Log ("valueBet = " + valueBet);
					if (valueBet > 0) {
						this.onBetPoker ();
						ListButtonController.resetBtAuto();
					} else {
						this.onCheckClick ();
						ListButtonController.resetBtAuto ();
					}
				}
				return;
			}

		}
		//tutorial
		Debug.Log("TurnBet "+this.TurnBet.ToString()+" this.TurnPlayer "+this.TurnPlayer.ToString());
		// valueBet is cleared so a stale auto amount cannot leak into the manual call button.
		this.valueBet = 0;
		tutorial.RunTutorial(tutorial.TutorialBtPlayCard, tutorial.statusBtPlayCard, status_run.BtPlayCard);
		// Nothing to match this round: check, fold, all-in and raise are offered, with no call
		// button.
		if (this.TurnBet <= 0) {
			Debug.Log ("TurnBet <= 0 ");
			ListButtonController.bt_xem_bai.gameObject.SetActive(true);
			ListButtonController.bt_bo_bai.gameObject.SetActive(true);

			// EventDelegate.Set replaces the button's existing onClick list, so handlers do not
			// pile up across turns.
			EventDelegate.Set (ListButtonController.bt_bo_bai.onClick, new EventDelegate.Callback (() => {
				this.onFoldClick();
			}
			)
			);
			EventDelegate.Set (ListButtonController.bt_xem_bai.onClick, new EventDelegate.Callback (() => {
				this.onCheckClick();
			}
			)
			);

			if (this.TurnPlayer.Chip > 0) {
				ListButtonController.bt_tat_tay.gameObject.SetActive(true);
				EventDelegate.Set (ListButtonController.bt_tat_tay.onClick, new EventDelegate.Callback (() => {
					this.onAllinClick();
				}
				)
				);
			}

			// A raise needs chips for at least double TurnBet minus what is already bet, and at
			// least double the table bet. With TurnBet 1000, player Bet 500 and table Bet 1000,
			// Chip must be at least 2000.
			if (this.TurnPlayer.Chip >= this.TurnBet*2 - this.TurnPlayer.Bet && this.TurnPlayer.Chip >= this.Bet*2) {
				ListButtonController.bt_them_cuoc.gameObject.SetActive(true);
				ListButtonController.slider_them_cuoc.value = 0;
				// In this branch TurnBet is not positive, so the minimum is twice the table bet.
				// The maximum is the whole stack plus the current bet.
				ListButtonController.minSlider = TurnBet>0?TurnBet*2:Bet*2;
				ListButtonController.maxSlider = this.TurnPlayer.Chip+this.TurnPlayer.Bet;
				
				ListButtonController.tx_value_them_cuoc.text = AppUtils.FormatMoney (ListButtonController.minSlider);

				valueBetPlus = ListButtonController.minSlider;

				EventDelegate.Set (ListButtonController.bt_them_cuoc.onClick, new EventDelegate.Callback (() => {
					this.onBetPlusPoker();
				}
				)
				);
			}
		} else {
			Debug.Log ("TurnBet > 0 ");
			// The player has already matched TurnBet, so this offers the same choices as when
			// nothing is owed.
			if (this.TurnBet == this.TurnPlayer.Bet) {
				Debug.Log ("TurnBet == this.TurnPlayer.Bet");
				ListButtonController.bt_xem_bai.gameObject.SetActive(true);
				ListButtonController.bt_bo_bai.gameObject.SetActive(true);

				EventDelegate.Set (ListButtonController.bt_bo_bai.onClick, new EventDelegate.Callback (() => {
					this.onFoldClick();
				}
				)
				);
				EventDelegate.Set (ListButtonController.bt_xem_bai.onClick, new EventDelegate.Callback (() => {
					this.onCheckClick();
				}
				)
				);
				if (this.TurnPlayer.Chip > 0) {
					ListButtonController.bt_tat_tay.gameObject.SetActive(true);
					EventDelegate.Set (ListButtonController.bt_tat_tay.onClick, new EventDelegate.Callback (() => {
						this.onAllinClick();
					}
					)
					);
				}

				if (this.TurnPlayer.Chip >= this.TurnBet*2 - this.TurnPlayer.Bet && this.TurnPlayer.Chip >= this.Bet*2) {
					ListButtonController.bt_them_cuoc.gameObject.SetActive(true);
					ListButtonController.slider_them_cuoc.value = 0;
					ListButtonController.minSlider = TurnBet>0?TurnBet*2:Bet*2;
					ListButtonController.maxSlider = this.TurnPlayer.Chip+this.TurnPlayer.Bet;
					
					ListButtonController.tx_value_them_cuoc.text = AppUtils.FormatMoney (ListButtonController.minSlider);

					valueBetPlus = ListButtonController.minSlider;

					EventDelegate.Set (ListButtonController.bt_them_cuoc.onClick, new EventDelegate.Callback (() => {
						this.onBetPlusPoker();
					}
					)
					);
				}
			} else if (this.TurnBet > this.TurnPlayer.Bet) {
				Debug.Log ("TurnBet > this.TurnPlayer.Bet");
				ListButtonController.bt_theo.gameObject.SetActive(true);
				ListButtonController.bt_bo_bai.gameObject.SetActive(true);
				long value = this.TurnBet - this.TurnPlayer.Bet;
				this.valueBet = this.TurnPlayer.Chip >= value ? value : this.TurnPlayer.Chip;
				ListButtonController.tx_theo.text = Localization.Get("call") + "\n" + AppUtils.FormatMoney (valueBet);
				if (this.TurnPlayer.Chip > 0) {
					ListButtonController.bt_tat_tay.gameObject.SetActive(true);
					EventDelegate.Set (ListButtonController.bt_tat_tay.onClick, new EventDelegate.Callback (() => {
						this.onAllinClick();
					}
					)
					);
				}

				EventDelegate.Set (ListButtonController.bt_bo_bai.onClick, new EventDelegate.Callback (() => {
					this.onFoldClick();
				}
				)
				);

				EventDelegate.Set (ListButtonController.bt_theo.onClick, new EventDelegate.Callback (() => {
					this.onBetPoker();
				}
				)
				);
				// Same raise rule as above. Here TurnBet is positive, so the slider minimum is
				// twice TurnBet.
				if (this.TurnPlayer.Chip >= this.TurnBet*2 - this.TurnPlayer.Bet && this.TurnPlayer.Chip >= this.Bet*2) {
					ListButtonController.bt_them_cuoc.gameObject.SetActive(true);
					ListButtonController.slider_them_cuoc.value = 0;
					ListButtonController.minSlider = TurnBet>0?TurnBet*2:Bet*2;
					ListButtonController.maxSlider = this.TurnPlayer.Chip+this.TurnPlayer.Bet;
					
					ListButtonController.tx_value_them_cuoc.text = AppUtils.FormatMoney (ListButtonController.minSlider);

					valueBetPlus = ListButtonController.minSlider;
					EventDelegate.Set (ListButtonController.bt_them_cuoc.onClick, new EventDelegate.Callback (() => {
						this.onBetPlusPoker();
					}
					)
					);
				}
			}
			
		}
	}

	/// <summary>
	/// Continues a betting round. Data4 always updates TurnBet, and the local player's turn runs
	/// ProcessCheckAuto with auto options allowed.
	/// </summary>
	public void turnContinueRound(OperationResponse operation_response){
		Debug.Log ("Start turnContinueRound");
		this.SubStatus = PokerStatus.BETTING;
		int turn_player_id = (int)operation_response[Const.Data2];
		int time_left = (int)operation_response[Const.Data3];
		this.TurnPlayer = (PokerPlayerController)this.getPlayerById(turn_player_id);
		this.doStartTurnTimer(this.TurnPlayer, time_left);
		this.TurnBet = (long)operation_response[Const.Data4];
		bool isNewRound = (bool)operation_response[Const.Data5];
		if (this.TurnPlayer.Chip > 0) {
			if (this.TurnPlayer.Id == Mine.Id) {
				this.ProcessCheckAuto (false,  curent_bet_type);
				ListButtonController.hideBtAuto ();
			}else  if (this.curent_bet_type != PokerBetType.ALLIN && this.curent_bet_type != PokerBetType.FOLD){
				ListButtonController.showBtAuto ();
				tutorial.RunTutorial(tutorial.TutorialBtAutoPlayCard, tutorial.statusBtAutoPlayCard,status_run.BtAutoPlayCard);
			}
		}
		Debug.Log ("End turnContinueRound");
	}

	/// <summary>
	/// Closes a betting round: every player's bet chips fly to the newest pot group, bets are
	/// zeroed, and labels are cleared except fold and all-in. After 0.2 seconds the pots are laid
	/// out again from the Data3 values.
	/// </summary>
	public IEnumerator turnEndRound(OperationResponse operation_response){
		Debug.Log ("Start turnEndRound");
		long[] listValueGroupChip = (long[])(operation_response [Const.Data3]);

		// Makes sure at least one pot group exists to serve as the target of the chip animation.
		if (listObjGroupChip.Count <= 0) {
			GameObject obj = (GameObject)Instantiate (itemObjGroupChip);
			obj.transform.parent = parentObjGroupChip.transform;
			obj.transform.localScale = new Vector3 (1, 1, 1);
			obj.transform.localPosition = new Vector3 (10000, -50, 0);
			obj.name = "GroupChip0";
			listGroupChip.Add (obj.GetComponent<GroupChipManager> ());
			listObjGroupChip.Add (obj);
		} else if (listGroupChip.Count <= 0) {
			listGroupChip.Add (listObjGroupChip [0].GetComponent<GroupChipManager> ());
		}

		foreach (BasePlayerController pl in ListPlayers) {
			PokerPlayerController player = (PokerPlayerController)pl;
			if (player == null) {
				continue;
			}
			if (player.Bet > 0) {
				Debug.Log("listGroupChip.Count " + listGroupChip.Count);
				// The target is the last group in listGroupChip from the previous layout, which is
				// the most recently opened pot.
				StartCoroutine(player.effectMoveListChip(listGroupChip[listGroupChip.Count-1].transform.position,player.ChipEffect.gameObject.transform.position, 0.35f, 0.2f));
				pl.Bet = 0;
			}
			player.ChipEffect.gameObject.SetActive (false);
			// Fold and all-in labels are kept for the rest of the hand.
			if(player.lblStatusPlayer.text != Localization.Get("fold") && player.lblStatusPlayer.text != Localization.Get("all_in"))
				player.lblStatusPlayer.text = string.Empty;
		}

		// Gives the chip animations a head start before the pot groups are rebuilt under them.
		yield return new WaitForSeconds (0.2f);

		if (listObjGroupChip.Count < listValueGroupChip.Length) {
			for (int i = listObjGroupChip.Count; i < listValueGroupChip.Length; i++) {
				GameObject obj = (GameObject)Instantiate (itemObjGroupChip);
				obj.transform.parent = parentObjGroupChip.transform;
				obj.transform.localScale = new Vector3 (1, 1, 1);
				obj.transform.localPosition = new Vector3 (10000, -50, 0);
				obj.name = "GroupChip" + i.ToString ();
				listObjGroupChip.Add (obj);
				listGroupChip.Add (obj.GetComponent<GroupChipManager> ());
			}
		}
		Debug.Log ("listGroupChip.Clear.Count " + listGroupChip.Count);
		listGroupChip.Clear ();
		for (int i = 0; i < listValueGroupChip.Length; i++) {
			GroupChipManager itemChip = listObjGroupChip [i].GetComponent<GroupChipManager>();
			itemChip.hide ();
			listGroupChip.Add(itemChip);
		}
		if (listValueGroupChip.Length % 2 == 0) {
			for (int i = listValueGroupChip.Length / 2 - 1; i >= 0; i--) {
				listGroupChip [i].show (listValueGroupChip [i], new Vector3 (-45 - (listValueGroupChip.Length / 2 - 1 - i) * 90, -50, 0));
			}
			for (int i = listValueGroupChip.Length / 2; i < listValueGroupChip.Length; i++) {
				listGroupChip [i].show (listValueGroupChip [i], new Vector3 (45 + (i - listValueGroupChip.Length / 2) * 90, -50, 0));
			}
		} else {
			listGroupChip [listValueGroupChip.Length / 2].show (listValueGroupChip [listValueGroupChip.Length / 2], new Vector3 (0, -50, 0));
			for (int i = listValueGroupChip.Length / 2 - 1; i >= 0; i--) {
				listGroupChip [i].show (listValueGroupChip [i], new Vector3 (-1 * (listValueGroupChip.Length / 2 - (i)) * 90, -50, 0));
			}
			for (int i = listValueGroupChip.Length / 2 + 1; i < listValueGroupChip.Length; i++) {
				listGroupChip [i].show (listValueGroupChip [i], new Vector3 ((i - listValueGroupChip.Length / 2) * 90, -50, 0));
			}
		}
		Debug.Log ("End turnEndRound");
	}

	/// <summary>
	/// Applies one player's action. Data2 is the bet type, Data3 the bet amount, Data4 the
	/// resulting chip balance, and Data5 an optional player id. Without Data5, the TurnPlayer from
	/// the last turn message is used.
	/// </summary>
	public void turnSetBet(OperationResponse operation_response){
		Debug.Log ("Start turnSetBet");
		this.ListButtonController.hideButtons();
		this.doStartTurnTimer(null, 0);
		Debug.Log ("____"+operation_response [Const.Data2]);
		PokerBetType bet_type = (PokerBetType)operation_response [Const.Data2];
		// Stored whoever acted, so the next turn handler sees this action as the last one.
		this.curent_bet_type = bet_type;
		Debug.Log ("bet_type: " + bet_type.ToString ());
		long bet_value = (long)operation_response[Const.Data3];
		long balance = (long)operation_response[Const.Data4];

		if (operation_response.Parameters.ContainsKey (Const.Data5)) {
			int player_id = (int)operation_response [Const.Data5];
			this.TurnPlayer = (PokerPlayerController)this.getPlayerById (player_id);
		}

		// With no known acting player there is nothing to label, so the message is dropped.
		if (this.TurnPlayer == null) {
			return;
		}
		if (bet_type == PokerBetType.CHECK) {
			this.TurnPlayer.lblStatusPlayer.text = Localization.Get ("view");
			if (TurnPlayer.Id == Mine.Id) {
				ListButtonController.showBtAuto ();
				tutorial.RunTutorial(tutorial.TutorialBtAutoPlayCard, tutorial.statusBtAutoPlayCard,status_run.BtAutoPlayCard);
				this.ListButtonController.hideButtons();
			}
		} else if (bet_type == PokerBetType.CALL || bet_type == PokerBetType.RAISE || bet_type == PokerBetType.ALLIN) {
			if (bet_type == PokerBetType.CALL) {
				this.TurnPlayer.lblStatusPlayer.text = Localization.Get ("call");			
			}
			if (bet_type == PokerBetType.RAISE) {
				this.TurnPlayer.lblStatusPlayer.text = Localization.Get ("add_bet");
			}
			if (bet_type == PokerBetType.ALLIN) {
				this.TurnPlayer.lblStatusPlayer.text = Localization.Get ("all_in");			
			}
			//effect
			this.TurnPlayer.setChip (balance);
			// The stack is set from the server balance before the bet animation is played.
			this.TurnPlayer.onBet (bet_value, true, false);
			if (bet_type == PokerBetType.ALLIN) {
				if (TurnPlayer.Id == Mine.Id) {
					ListButtonController.hideBtAuto ();
					this.ListButtonController.hideButtons();
				}

			} else {

				if (this.curent_bet_type != PokerBetType.ALLIN && TurnPlayer.Id == Mine.Id) {
					ListButtonController.showBtAuto ();
					tutorial.RunTutorial(tutorial.TutorialBtAutoPlayCard, tutorial.statusBtAutoPlayCard,status_run.BtAutoPlayCard);
				}
				this.ListButtonController.hideButtons();
			}

			// When auto-call is ticked but its snapshot is below TurnBet, the auto_none option is
			// selected, which clears the auto-call choice.
			if (ListButtonController.auto_theo.gameObject.activeSelf && ListButtonController.auto_theo.value) {
				if (value_call < TurnBet) {
					ListButtonController.auto_none.value = true;
				}
			} 
		} else if (bet_type == PokerBetType.FOLD) {
			this.TurnPlayer.lblStatusPlayer.text = Localization.Get ("fold");			
			this.doFoldCard ();
			if (TurnPlayer.Id == Mine.Id) {
				ListButtonController.hideBtAuto ();
				this.ListButtonController.hideButtons();
			}
		}

		Debug.Log ("End turnSetBet");
	}
	
	/// <summary>
	/// Settles the hand. Data20 is a jagged array of winner ids per pot, and Data21 the matching
	/// winnings. Each winner gets the win status, a plus-money label and a chip animation, with a 1
	/// second wait per winner and then Length seconds per pot. A pot with 2 winners takes 4 seconds
	/// before its group is hidden. listObjGroupChip needs an entry for every pot index.
	/// </summary>
	public IEnumerator turnFinish(OperationResponse operation_response){
		doStartTurnTimer (null, 0);
		ListButtonController.hideButtons ();
		ListButtonController.hideBtAuto ();
		int [][]listIdPlayerWin=new int[0][];
		// If the winners array is null, listIdPlayerWin stays empty and no chips move to winners.
		if (operation_response [Const.Data20] == null) {
			Debug.Log ("operation_response[Const.Data20] = null");
		} else {
			listIdPlayerWin = (int[][])(operation_response [Const.Data20]);
		}
		// Every player who still has cards gets a hand-type badge worked out against the final
		// board.
		foreach (BasePlayerController p in this.ListPlayers) {
			PokerPlayerController player = (PokerPlayerController)p;
			if (player.ListCards != null) {
				PokerValue best_cards_value = PokerRule.getBestCardsValue(player.ListCards, this.BoardCards);
				player.setCardType(best_cards_value.Type);
			}
		}

		long [][]listValuePlayerWin = (long[][])(operation_response[Const.Data21]);

		//chip Effect
		for (int i = 0; i < listIdPlayerWin.Length; ++i) {
			for (int j = 0; j < listIdPlayerWin[i].Length; j++) {
				PokerPlayerController player = (PokerPlayerController)this.getPlayerById (listIdPlayerWin [i] [j]);
				player.setStatusWin (1);
				if (listValuePlayerWin[i][j] != 0) {	
					player.showTextPlusMoney("+"+AppUtils.FormatMoney(listValuePlayerWin[i][j]));
				}
				if (listObjGroupChip [i] != null) {
					StartCoroutine (player.effectMoveListChip (player.gameObject.transform.position, listObjGroupChip [i].transform.position, 0.3f, 0.2f));
				}
				yield return new WaitForSeconds (1.0f);
			}
			// The wait after each pot grows with its number of winners, on top of the one second
			// per winner above.
			yield return new WaitForSeconds (listIdPlayerWin [i].Length);
			listObjGroupChip [i].SetActive (false);
		}
		// Blind and dealer markers are removed and every pooled pot group is hidden, ready for the
		// next hand.
		foreach (BasePlayerController p in this.ListPlayers) {
			PokerPlayerController player = (PokerPlayerController)p;
			player.HideBB ();
			player.HideSB ();
			player.iconDealer.SetActive (false);
		}
		for(int i = 0; i < listObjGroupChip.Count; i++){
			listObjGroupChip[i].SetActive(false);
		}
		listGroupChip.Clear ();
	}

	#endregion

	#region private methods

	/// <summary>
	/// bets is read by seat index in ListPlayerIds order.
	/// </summary>
	private void doSetBet(int[] bets, bool effect){
		for(int i = 0; i < this.ListPlayerIds.Count; ++i){
			PokerPlayerController player = (PokerPlayerController)this.getPlayerByIndex(i);
			player.onBet(bets[i], effect, false);
		}
	}

	/// <summary>
	/// With effect, deals two rounds of one card per seat at 0.2 seconds per card, opens the local
	/// player's cards, waits 0.4 seconds, then moves each card to its GameConfigs slot. With 4
	/// seats the deal takes 1.6 seconds before that pause. Without effect, cards snap straight to
	/// their final position and rotation. Each seat needs at least two card items.
	/// </summary>
	private IEnumerator doDealCards(bool effect){
		if(effect){
			for(int j = 0; j < this.ListPlayerIds.Count; j++){
				BasePlayerController p = this.getPlayerByIndex(j);
				p.CardsArea.SetActive(true);
			}
			for(int i = 0; i < 2; ++i){
				for(int j = 0; j < this.ListPlayerIds.Count; j++){
					BasePlayerController player = this.getPlayerByIndex(j);
					CardItemController card_item = player.ListCardItems[i];
					card_item.gameObject.SetActive(true);
					Vector3 position = player.CardsArea.transform.position;

					card_item.transform.localPosition = Vector3.zero;
					card_item.transform.localRotation = Quaternion.Euler(0, 0, 0);
					if(player.Id == Mine.Id){
						card_item.onMoveCard(this.NewCards.transform.position, position, 0.35f, true);
						card_item.onOpenCard(0.15f, 0.3f);
						SoundController.play(SoundController.Instance.DealCard);
					} else {
						card_item.onMoveCard(this.NewCards.transform.position, position, 0.35f, true);
					}
					yield return new WaitForSeconds(0.2f);
				}
			}
			yield return new WaitForSeconds(0.40f);

			for(int i = 0; i < this.ListPlayerIds.Count; ++i){
				PokerPlayerController player = (PokerPlayerController)this.getPlayerByIndex(i);
				foreach(CardItemController card_item in player.ListCardItems){
					int ci = player.ListCardItems.IndexOf(card_item);
					// PokerCardPositions is indexed by card slot, so it needs an entry for each
					// card item a player has.
					Vector3 sprPos = GameConfigs.PokerCardPositions[ci];
					card_item.onSortCard(sprPos);
				}				
			}
			// Spectators (VIEWING) hold no cards, so their hand is not evaluated.
			if(Mine.Status != PlayerStatus.VIEWING){
				this.setPlayerCardType(Mine.Id);
			}
		} else {
			for(int i = 0; i < this.ListPlayerIds.Count; ++i){
				BasePlayerController player = this.getPlayerByIndex(i);
				player.CardsArea.SetActive(true);
				foreach(CardItemController card_item in player.ListCardItems){
					int ci = player.ListCardItems.IndexOf(card_item);
					Vector3 sprPos = GameConfigs.PokerCardPositions[ci];
					Quaternion sprRot = GameConfigs.PokerCardRotations[ci];
					card_item.onSortCardNotEffect(sprPos, sprRot);
				}
			}
			if(Mine.Status != PlayerStatus.VIEWING){
				this.setPlayerCardType(Mine.Id);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Appends community cards after the ones already dealt, so flop, turn and river arrive as
	/// separate calls. With effect, each new card slides to x = -150 + 85*index: after a 3-card
	/// flop, the turn card goes to slot 3 at x 105. Each card takes 0.35 seconds, and the local
	/// hand is evaluated again at the end.
	/// </summary>
	private IEnumerator doDealBoardCards(bool effect, int[] card_values){
		if (this == null) {
			Debug.Log ("this == null");
		}
		// A rejoin or deal message may arrive before BoardCards was created, so an empty list is
		// made here.
		if (this.BoardCards == null) {
			Debug.Log ("this.BoardCards == null");
			this.BoardCards = new List<CCard>();
		}
		int first_index = this.BoardCards.Count;
		for(int i = 0; i < card_values.Length; ++i){
			CCard new_card = new CCard(GameId,card_values[i],0);
			this.BoardCards.Add(new_card);
			CardItemController card_item = BoardCardItems[first_index + i];
			card_item.show(BoardCards[first_index + i].SpriteName, false);
		}
		if(effect){
			for(int i = first_index; i < this.BoardCards.Count; ++i){
				CardItemController card_item = this.BoardCardItems[i];
				card_item.gameObject.SetActive(true);
				Vector3 tp = new Vector3(-150, 0, 0) + i * new Vector3(85,0,0);
				card_item.onMoveCard(this.NewCards.transform.localPosition, tp, 0.35f, false);
				card_item.onOpenCard(0.2f, 0.25f);
				yield return new WaitForSeconds(0.35f);
			}
			if(Mine.Status != PlayerStatus.VIEWING){
				this.setPlayerCardType(Mine.Id);
			}
		} else {
			if(Mine.Status != PlayerStatus.VIEWING){
				this.setPlayerCardType(Mine.Id);
			}
		}
	}

	/// <summary>
	/// The local player's folded cards are turned face down first. Then the turn player's cards are
	/// reset to their slot and fly back to the deck position.
	/// </summary>
	private void doFoldCard(){
		if(this.TurnPlayer.Id == Mine.Id){
			foreach(CardItemController card_item in this.TurnPlayer.ListCardItems){
				card_item.onCloseCard(0.15f);
			}
			Debug.Log ("1 _ Mine :" + Mine.Name + " TurnPlayer :" + this.TurnPlayer.Name);
		}
		foreach(CardItemController card_item in this.TurnPlayer.ListCardItems){
			card_item.transform.localPosition = Vector3.zero;
			card_item.transform.localRotation = Quaternion.Euler(0, 0, 0);
			card_item.onMoveCard(card_item.transform.position, this.NewCards.transform.position, 0.35f, true);
		}

		Debug.Log ("Mine :" + Mine.Name + " TurnPlayer :" + this.TurnPlayer.Name);
	}
	#endregion

	#region on click on ui methods

	/// <summary>
	/// Ignored unless it is the local player's turn. For POKER the slider spans minBet to maxBet;
	/// otherwise it spans the owed amount up to the whole stack.
	/// </summary>
	public void onBetClick(){
		if(this.TurnPlayer.Id != Mine.Id) return;
		if(this.GameId == GameCode.POKER){
			GeneralBoardController.instance.popupSlider.show(minBet, maxBet, minBet, onBetValueChange);
		} else{
			GeneralBoardController.instance.popupSlider.show(this.TurnBet - this.TurnPlayer.Bet, this.TurnPlayer.Chip, this.TurnBet - this.TurnPlayer.Bet, onBetValueChange);
		}
	}

	/// <summary>
	/// Slider value 1 (fully right) sends ALLIN; values from 0 up to but not including 1 send
	/// RAISE. The amount sent is the total in valueBetPlus.
	/// </summary>
	private void onBetPlusPoker(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		if ((ListButtonController.slider_them_cuoc.value >= 0) && (ListButtonController.slider_them_cuoc.value < 1)) {
			mtur_param[Const.Data1] = PokerBetType.RAISE;
		} else if (ListButtonController.slider_them_cuoc.value == 1){
			mtur_param[Const.Data1] = PokerBetType.ALLIN;
		}

		mtur_param[Const.Data2] = valueBetPlus ;
		MessageSender.MTurn(mtur_param);
	}

	/// <summary>
	/// Sends a CALL with the new total bet, not the increment: valueBet 1000 on top of an existing
	/// 500 sends 1500.
	/// </summary>
	private void onBetPoker(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = PokerBetType.CALL;
		mtur_param[Const.Data2] = this.valueBet + this.TurnPlayer.Bet;
		MessageSender.MTurn(mtur_param);
	}


	/// <summary>
	/// A slider result of 0 is sent as a check. Any other value is sent as a raise to that amount
	/// plus the existing bet.
	/// </summary>
	private void onBetValueChange(long bet_value){
		if(bet_value == 0){
			this.onCheckClick();
		} else {
			Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
			mtur_param[Const.Data1] = PokerBetType.RAISE;
			mtur_param[Const.Data2] = bet_value + this.TurnPlayer.Bet;
			MessageSender.MTurn(mtur_param);
		}
	}

	/// <summary>
	/// Sends a CALL without an amount, unlike onBetPoker, which adds the total.
	/// </summary>
	public void onCallClick(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = PokerBetType.CALL;
		MessageSender.MTurn(mtur_param);
	}

	public void onAllinClick(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = PokerBetType.ALLIN;
		MessageSender.MTurn(mtur_param);
	}

	public void onCheckClick(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = PokerBetType.CHECK;
		MessageSender.MTurn(mtur_param);
	}

	public void onFoldClick(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = PokerBetType.FOLD;
		MessageSender.MTurn(mtur_param);
	}

	/// <summary>
	/// The buy-in cap is 100 times the table bet, further limited by the balance. With Bet 1000 and
	/// Balance 50000, the cap is 50000. No popup opens when the stack already reaches the cap;
	/// otherwise it opens when chips fall below one table bet, or when show_bet asks for it.
	/// </summary>
	private void processBuyChip(bool show_bet = false){
		Debug.Log("processBuyChip");
		BasePlayerController player = this.getPlayerById(Mine.Id);
		if(player == null){
			return;
		}
		long bet_value = 100 * this.Bet;
		bet_value = player.Balance > bet_value ? bet_value : player.Balance;
		if(player.Chip >= bet_value){
			return;
		}
		else if(player.Chip < this.Bet || show_bet){
			GeneralBoardController.instance.popupSlider.show(this.Bet, bet_value, bet_value, onPlayerBuyChip);
		}
	}

	/// <summary>
	/// The slider runs from the larger of the current stack and the table bet up to the smaller of
	/// 100 times the table bet and the balance. It opens at that maximum.
	/// </summary>
	public void onBuyChipClick(){
		Debug.Log("onBuyChipClick");
		BasePlayerController player = this.getPlayerById(Mine.Id);
		if(player == null){
			return;
		}
		long min_value = player.Chip;
		min_value = min_value < this.Bet ? this.Bet : min_value;
		long max_value = 100 * this.Bet;
		max_value = player.Balance > max_value ? max_value : player.Balance;
		GeneralBoardController.instance.popupSlider.show(min_value, max_value, max_value, onPlayerBuyChip);
	}

	/// <summary>
	/// Zeroes every seat's bet and waits 0.3 seconds only if at least one seat had a bet.
	/// </summary>
	private IEnumerator setBoardBet(long board_bet){
		bool has_player_bet = false;
		for(int i = 0; i < this.ListPlayerIds.Count; ++i){
			PokerPlayerController player = (PokerPlayerController)this.getPlayerByIndex(i);
			if(player.Bet <= 0){
				continue;
			}
			player.Bet = 0;
			has_player_bet = true;
		}
		if(has_player_bet)
			yield return new WaitForSeconds(0.30f);
	}

	/// <summary>
	/// Evaluates the player's best hand from their cards plus the board and shows its type. Cards
	/// that belong to the best hand are drawn at full brightness, and the rest are dimmed to grey
	/// 130.
	/// </summary>
	private void setPlayerCardType(int player_id){
		PokerPlayerController player = (PokerPlayerController)this.getPlayerById(player_id);
		if(player == null){
			return;
		}
		PokerValue cv = PokerRule.getBestCardsValue(player.ListCards, this.BoardCards);
		player.setCardType(cv.Type);
		//	card color = 130 .
		if(player.ListCards != null){
			foreach (CCard c in player.ListCards) {
				// ListCards and ListCardItems are parallel, so a card's position in the list gives
				// its slot.
				CardItemController card_item = player.ListCardItems[player.ListCards.IndexOf(c)];
				if(cv.BestCards.FirstOrDefault(_ => _.Value == c.Value) != null){
					card_item.Background.color = new Color32(255,255,255,255); ;
				} else
				{
					card_item.Background.color = new Color32(130,130,130,255); ;
				}
			}
			Debug.Log("player.ListCards.Count = " + player.ListCards.Count);

		} else {
			Debug.Log("player.ListCards == null");
		}
		if(this.BoardCards != null){
			foreach (CCard c in this.BoardCards) {
				CardItemController card_item = this.BoardCardItems[this.BoardCards.IndexOf(c)];
				if (cv.BestCards.FirstOrDefault(_ => _.Value == c.Value) != null) {
					card_item.Background.color = new Color32(255, 255, 255, 255);
				} else {
					card_item.Background.color = new Color32(130, 130, 130, 255);
				}
			}
		} else {
			Debug.Log("this.BoardCards != null");
		}
	}

	/// <summary>
	/// Sends true in Data1, and onCloseCardsClick sends false. It is the player's choice to reveal
	/// or keep their cards.
	/// </summary>
	public void onShowCardsClick(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = true;
		MessageSender.MTurn(mtur_param);
	}

	public void onCloseCardsClick(){
		Dictionary<byte, System.Object> mtur_param = new Dictionary<byte, System.Object>();
		mtur_param[Const.Data1] = false;
		MessageSender.MTurn(mtur_param);
	}

	/// <summary>
	/// Clears the table, applies the final balances and stacks, then waits 4 seconds before going
	/// back to waiting. Whether the local player was a spectator is read before the wait, and
	/// spectators skip onWait.
	/// </summary>
	public IEnumerator onEndGame(OperationResponse operation_response){
		long[] balances = (long[])operation_response[Const.Data2];
		long[] chips = (long[])(operation_response[Const.Data4]);
		foreach (BasePlayerController player in ListPlayers) {
			((PokerPlayerController)player).lblStatusPlayer.text = string.Empty;
			((PokerPlayerController)player).CardType.SetActive (false);
			((PokerPlayerController)player).ListCards = null;
			foreach (CardItemController card_item in player.ListCardItems) {
				card_item.gameObject.SetActive (false);
			}
		}
		this.setPlayerBalances (balances, chips);
		this.ListCardsArea.gameObject.SetActive (false);
		bool viewing = Mine.Status == PlayerStatus.VIEWING;

		yield return new WaitForSeconds(4.0f);
		if(!viewing){
			this.onWait();
		}
	}

	#endregion
}
