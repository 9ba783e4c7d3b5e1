/*
 * Drives the client side of a dice-betting board that runs on three bet boards in two currencies,
 * Zen and Gold. OnOperationResponse is the single entry point for server replies: it switches on
 * the sub-operation code to open the board, apply bet totals, confirm the player's own bets,
 * switch boards, start a new round, close betting and show results. The click handlers only send
 * requests through MiniGameManager.SendMessage and wait for the matching reply before changing
 * local board or currency state. The two static value tables keep this round's and last round's
 * confirmed bets per currency, board and cell, and they feed the rebet and x2 buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;

public class TccBoardController : MonoBehaviour, IGame
{

	/* CONTROLDER */

	public GameObject btnConfirm;
	public GameObject btnCancelBet;
	public GameObject btnX2Value;
	public GameObject btnReBet;
	public GameObject lbTimer;
	
	public List<UIButton> btnChooseBoards;
	public List<GameObject> sprShakeHistories;
	public TccLuckyNumber sprLucky;
	public TccPlayer player;
	
	public UILabel lbTurn;
	public UIPanel pnlHistories;
	
	public GameObject[] sprStateMoney;
	public GameObject ListHistories;

	public List<TccCell> Cells;
	
	/// <summary>
	/// Last round's bets per currency, indexed [board][cell]. Only rebet, x2 and CheckCanRebetX2
	/// read it. It is static, so it survives closing and reopening the board.
	/// </summary>
	public static Dictionary<TypeMoney, long[][]> ListValuesPre;
	/// <summary>
	/// This round's bets sent per currency, indexed [board][cell]. onSendDataBet adds to it. init
	/// and END_SESSION move it into ListValuesPre and then zero it.
	/// </summary>
	public static Dictionary<TypeMoney, long[][]> ListValuesCurrent;
	public long[] ListResults;
	
	/// <summary>
	/// Chip amount currently selected, set by onClickValueAmount and pushed to every cell.
	/// </summary>
	private long Value; 
	
	public TccShake BowlDisk;
	
	public RadioButtonItem rbAmountBet;
	public RadioButtonItem rbBoards;
	
	public TccRanking Ranking;
	public TccHistory History;
	
	public GameObject Tutorial;

	/* DATA */
	private Int32 TimeCount;
	/// <summary>
	/// Dice values from END_SESSION. Each value is used directly as an index into Cells by
	/// changeColorCellAppear.
	/// </summary>
	private int[] ResultShake;
	private int[] LuckyNumber;
	private Color currentColor;
	
	public Color lockColor;
	
	public bool IsTimeOut; // Check is over bet time
	
	/// <summary>
	/// Per currency, one flag per board. It is true while rebet or x2 may still be used on that
	/// board this round. It is re-armed at BTN_CONTINUE and cleared after a send, a rebet or an x2.
	/// </summary>
	public Dictionary<TypeMoney,bool[]> CanX2Rebet;
	
	private List<string> ShakeHistory;

	/* USER PLAYER */
	private long WinBalanceZen;
	private long WinBalanceCoin;
	/// <summary>
	/// Balances received at END_SESSION are held here and applied to Mine only at the next
	/// BTN_CONTINUE. Zero means nothing is pending.
	/// </summary>
	private long CurrentMoneyZen;
	private long CurrentMoneyCoin;

	/// <summary>
	/// Server-confirmed board, from 0 to 2. It changes only on IN or SET_BOARD replies, never
	/// directly on click.
	/// </summary>
	private int BoardNumber = 0;
	
	private TypeMoney MoneyType;
	
	/// <summary>
	/// True from IN or BTN_CONTINUE until OPEN_DICE. Board and currency switches are refused while
	/// it is false.
	/// </summary>
	private bool CanChangeSetting;
	
	public TccTutorial TutorialGame = null;

	#region INIT

	/// <summary>
	/// The board starts hidden and is shown only by the IN reply. The bowl callback is assigned
	/// once, so every time BowlDisk calls it, it runs makeEffectBalance.
	/// </summary>
	void Awake()
	{
		gameObject.SetActive (false);
		if(BowlDisk.callback == null)
			BowlDisk.callback = delegate{
				makeEffectBalance();	
			};
	}
	
	/// <summary>
	/// Called from the IN case after the object is activated. startCount depends on that order,
	/// because it does nothing while the object is inactive.
	/// </summary>
	private void init()
	{
		Code = 11;
		if (TimeCount > 0) {
			startCount(TimeCount);
		}

		// Each chip's index comes from its GameObject name, so names must parse as integers. index
		// is declared inside the loop, so each lambda captures its own value, and
		// EventDelegate.Set replaces rather than stacks handlers when the board is reopened.
		foreach(GameObject i in rbAmountBet.GameObjects){
			UIButton button = i.GetComponent<UIButton>();
			int index = int.Parse(i.name);
			EventDelegate.Set(button.onClick,
			                  () => onClickValueAmount(index));
		}
		foreach(GameObject i in rbBoards.GameObjects){
			UIButton button = i.GetComponent<UIButton>();
			int index = int.Parse(i.name);
			EventDelegate.Set(button.onClick,
			                  () => onClickChooseBoard(index));
		}
		onClickValueAmount();
		
		// The static tables are built once per process with the arguments 3 and 6. These match the
		// three boards handled in onClickValueAmount and the six-slot bet array in onSendDataBet.
		if(ListValuesPre == null){
			ListValuesPre = new Dictionary<TypeMoney, long[][]>();
			ListValuesPre.Add(TypeMoney.Zen, Utils.PopulateTwoDimension<long>(0, null, 3,6));
			ListValuesPre.Add(TypeMoney.Gold, Utils.PopulateTwoDimension<long>(0, null, 3,6));
		}
		if(ListValuesCurrent == null){
			ListValuesCurrent = new Dictionary<TypeMoney, long[][]>();
			ListValuesCurrent.Add(TypeMoney.Zen, Utils.PopulateTwoDimension<long>(0, null, 3,6));
			ListValuesCurrent.Add(TypeMoney.Gold, Utils.PopulateTwoDimension<long>(0, null, 3,6));
		}else{
			// On reopening, only non-zero current entries overwrite the previous table, and zero
			// entries leave old values in place. Example: Pre board 1 {100,0,…} and Current board
			// 1 {0,50,…} give Pre {100,50,…}, and then Current is zeroed.
			for(int i = 0; i < ListValuesCurrent[TypeMoney.Zen].Length; ++i){
				for(int j = 0 ; j < ListValuesCurrent[TypeMoney.Zen][i].Length ; ++j){
					if(ListValuesCurrent[TypeMoney.Zen][i][j] != 0)
						ListValuesPre[TypeMoney.Zen][i][j] = ListValuesCurrent[TypeMoney.Zen][i][j];
				}
			}
			for(int i = 0; i < ListValuesCurrent[TypeMoney.Gold].Length; ++i){
				for(int j = 0 ; j < ListValuesCurrent[TypeMoney.Gold][i].Length ; ++j){
					if(ListValuesCurrent[TypeMoney.Gold][i][j] != 0)
						ListValuesPre[TypeMoney.Gold][i][j] = ListValuesCurrent[TypeMoney.Gold][i][j];
				}
			}
			Utils.PopulateTwoDimension<long>(0, ListValuesCurrent[TypeMoney.Zen], 0);
			Utils.PopulateTwoDimension<long>(0, ListValuesCurrent[TypeMoney.Gold], 0);
		}
		CanX2Rebet = new Dictionary<TypeMoney, bool[]>();
		currentColor = new Color(255f,255f,255f);
		// Passing false opens betting: the four action buttons are shown and IsTimeOut is cleared.
		setAllButton(false);
		IsTimeOut = false;
		ShakeHistory = new List<string>();
		
		// Rebet and x2 start allowed on all three boards for both currencies.
		CanX2Rebet.Add(TypeMoney.Zen,Utils.PopulateOneDimension<bool>(true, null,3));
		CanX2Rebet.Add(TypeMoney.Gold,Utils.PopulateOneDimension<bool>(true, null,3));
	}

	/// <summary>
	/// Null balances and a null turn leave the current values untouched. The load calls are ordered
	/// so money type and board are stamped on the cells before loadDataCell fills the totals and
	/// user bets.
	/// </summary>
	public void updateData(long? user_money_zen, long? user_money_coin, long[] bet_values, long[] total_bet_values, int? turn, string[] shake_histories){
		if(user_money_zen != null)
			Mine.Zen = user_money_zen.Value;
		if(user_money_coin != null)
			Mine.Gold = user_money_coin.Value;
		if(turn != null)
			lbTurn.text = turn.ToString();
		loadMoneyIcon();
		loadHlChooseBoard();
		loadChooseValueIcon();
		loadUserMoneyIcon();
		onClickValueAmount();
		loadDataCell(total_bet_values, bet_values);
		if(shake_histories != null)
			loadShakeHistory (shake_histories);
	}

	public int Code {get;set;}
	public string Name {get;set;}
	public bool Enable {get;set;}
	
	public string Icon {
		get {	return "icon_game_phom"; }
		set {}
	}
	
	public int Sort {get;set;}


	public void OnEvent(EventData photonEvent){ }

	/// <summary>
	/// Prop:
	/// * 21: MoneyType
	/// * 36: CurrentMoneyCoin
	/// * 35: Result
	/// * 34: Turn
	/// * 33: LuckyNumber
	/// * 32: RevenueList
	/// * 31: RevenueAmount
	/// * 30: Value
	/// * 29: ListValue
	/// * 28: TotalValue
	/// * 27: BoardNumber
	/// * 26: ListUserValue
	/// * 25: ListTotalValue
	/// * 24: DiceHistories
	/// * 23: Time
	/// * 22: CurrentMoneyZen
	/// </summary>
	public void OnOperationResponse (int subOperationCode, OperationResponse operationResponse){
		// Whenever the timer key is present, the running countdown is stopped before a new one
		// starts. Without that, two coroutines would both write to lbTimer.
		if (((Dictionary<byte,object>)operationResponse.Parameters).Keys.Contains((byte)23))
		{
			TimeCount = (Int32)operationResponse [(byte)23];
			stopCount();
			startCount (TimeCount);
		}
		
		// For codes whose value is below END_SESSION, other than ranking and history, each cell's
		// "new" marker is hidden before the reply is applied.
		if (subOperationCode < OperationCode.END_SESSION && subOperationCode != OperationCode.GET_RANKING &&
		    subOperationCode != OperationCode.GET_HISTORY) {
			# region disableNewImg
			foreach (TccCell c in Cells)
				c.NewSprite.SetActive(false);
			# endregion
		}
		
		switch (subOperationCode) { 


		// Opening the board closes every other registered game first, so only this one stays
		// active.
		case OperationCode.IN:
		#region IN GAME

			/// <summary> Param Content:
			/// ( 1) Value
			/// ( 2) ListValue
			/// ( 3) TotalValue
			/// ( 4) BoardNumber
			/// ( 5) ListUserValue
			/// ( 6) ListTotalValue
			/// ( 7) MoneyType
			/// ( 8) CurrentMoneyZen
			/// ( 9) DiceHistories
			/// (10) Turn
			/// (11) Time </summary>
			// Binding common game features.
			foreach(IGame g in MiniGameManager.Instance.Games.Values)
				if(g.Code!= this.Code)
					g.OnCloseGame();

			gameObject.SetActive(true);
			gameObject.transform.localScale = Vector3.one;
			MiniGameManager.Instance.ShowGameBoard((GameCode)this.Code);

			// The history panel and the bowl are placed one and two depth levels above this panel
			// so they draw over the board.
			int depth = this.gameObject.GetComponent<UIPanel>().depth;

			pnlHistories.depth = depth + 1;
			BowlDisk.GetComponent<UIPanel>().depth = depth + 2;

			CanChangeSetting = true;
			init();

			PopupLoading.Hide();
			
			// Position 20 gives the round state on join. It is compared against SATE_GAME values
			// below and also drives the timer colour.
			Int32 timeRemain = (Int32)operationResponse [(byte)20];
			BoardNumber = (Int32)operationResponse [PropertyCode.ParamBoardNumber];
			MoneyType = (TypeMoney)operationResponse [PropertyCode.ParamMoneyType];
			long[] totalBetValues = (long[])operationResponse [(byte)25];

			player.BalanceZen = (long)operationResponse[(byte)22];
			player.BalanceGold = (long)operationResponse[(byte)36];
			long[] userBetValues = (long[])operationResponse [(byte)26];

			Int32 turn = (Int32)operationResponse [(byte)34];
			string[] shake_histories = (string[])operationResponse [(byte)24];
			// Cells must be initialised and bound to the player before updateData, because
			// loadDataCell writes bet values into them.
			for (int i = 0; i < Cells.Count; i++) {
				Cells[i].init();
				Cells[i].setUser(player);
			}

			updateData(player.BalanceZen, player.BalanceGold, userBetValues, totalBetValues, (int)turn, shake_histories);
			loadTimeColor((int)timeRemain);
			// Applied again on its own so that every user-bet label ends up cyan after the join.
			loadDataCell(listUserBet : userBetValues);

			// Joining while results are on show rebuilds the dice from history, locks betting and
			// opens the bowl at once, without a shake.
			if(timeRemain == SATE_GAME.DISPLAY){
				// Get random shake data
				int n; // Dummy variable for Int32.TryParse. It be override.
				// Takes the newest history entry, the one loadShakeHistory also lights up, splits
				// it on '/' and maps any non-numeric part to 0. Example: "1/4/5" gives {1,4,5}.
				int[] shake_datas = shake_histories.Last().Split(new char[]{'/'}).Select(s => Int32.TryParse(s, out n) ? n : 0).ToArray();

				// Set bet state and showing result
				setAllButton(true);
				foreach(TccCell t in Cells){
					t.resetUserBet(true);
					t.IsClick = false;
				}
				BowlDisk.gameObject.SetActive(true);
				BowlDisk.showDices(shake_datas);
				BowlDisk.doOpenBowl();
			}
			else if (timeRemain == SATE_GAME.OPEN_DICE) {
				// Set bet state
				setAllButton(true);
				foreach(TccCell t in Cells){
					t.resetUserBet(true);
					t.IsClick = false;
				}
			}
			#endregion
			break;

		// A bet broadcast refreshes cell totals only when it is for the board this client is
		// viewing. Other boards are ignored.
		case OperationCode.BET:
		#region BET

			/// <summary> Param Content:
			/// ( 1) Value
			/// ( 2) ListValue
			/// ( 3) TotalValue
			/// ( 4) Code
			/// ( 5) Id
			/// ( 6) Name
			/// ( 7) Balance
			/// ( 8) AddMoney
			/// ( 9) AssetValue
			/// (10) CompareValue
			/// (11) LinesHistory
			/// (12) LinesPlayers
			/// (13) ListUserValue
			/// (14) BoardNumber
			/// (15) MoneyType </summary>

			/// <notes> TetraCC uses BoardNumber instead of AssetValue as the others do. </notes>

			totalBetValues = (long[])operationResponse [(byte)25];
			Int32 boardNumber = (Int32)operationResponse [PropertyCode.ParamBoardNumber];
			 
			TypeMoney betMoneyType = (TypeMoney) operationResponse [PropertyCode.ParamMoneyType];

			if(boardNumber == BoardNumber){
				for (int i = 0; i < Cells.Count; i++) {
					 Cells[i].updateTotalBet( totalBetValues[i]);
				}
			}
			#endregion
			break;

		// The server's confirmation of this player's own bet. Confirmed per-cell amounts replace
		// the committed bet for that board and currency, and the pending amounts are cleared.
		case OperationCode.BOARD_BET:
		#region BET SUCCESS

			/// <summary> Param Content:
			/// ( 1) AddMoney
			/// ( 2)  Ext
			/// ( 3)  TaiXiuBets
			/// ( 4)  Balance
			/// ( 5) MoneyType
			/// ( 6) Value
			/// ( 7) ListValue
			/// ( 8) TotalValue
			/// (10) AssetValue
			/// (11) BoardNumber
			/// (12) ListUserValue </summary>
			
			/// <notes> TetraCC uses BoardNumber instead of AssetValue as the others do. </notes>
			long[] userBetValues2 = (long[])operationResponse [(byte)26];
			Int32 boardNumber2 = (Int32)operationResponse [PropertyCode.ParamBoardNumber];
			TypeMoney MoneyType2 = (TypeMoney) operationResponse [PropertyCode.ParamMoneyType];
			// userBetValues2 is indexed by cell, so it needs at least Cells.Count entries.
			for (int i = 0; i < Cells.Count; i++) {
				if(MoneyType2 == TypeMoney.Zen){
					Cells[i].UserBetZen[boardNumber2] = userBetValues2[i];
					Cells[i].TempUserBetZen[boardNumber2] = 0;
				}else if(MoneyType2 == TypeMoney.Gold){
					Cells[i].UserBetGold[boardNumber2] = userBetValues2[i];
					Cells[i].TempUserBetGold[boardNumber2] = 0;
				}
			}
			// The player's pending total for the confirmed currency is moved into the committed
			// total. Example: ZenBet 200 and TempBetZen 150 become 350 and 0.
			if(MoneyType2 == TypeMoney.Zen){
				player.ZenBet += player.TempBetZen;
				player.TempBetZen = 0;
			}else if(MoneyType2 == TypeMoney.Gold){
				player.GoldBet += player.TempBetGold;
				player.TempBetGold = 0;
			}
			loadDataCell(listUserBet : userBetValues2);
			#endregion
			break;

		// Reply to onClickChooseBoard or onClickTypeMoney. This is the only place, apart from IN,
		// where BoardNumber and MoneyType change.
		case OperationCode.SET_BOARD:
		#region SET BOARD

			/// <summary> Param Content:
			/// ( 1) Value
			/// ( 2) ListValue
			/// ( 3) TotalValue
			/// ( 4) BoardNumber
			/// ( 5) ListUserValue
			/// ( 6) ListTotalValue
			/// ( 7) MoneyType </summary>
			
			totalBetValues = (long[])operationResponse [(byte)25];
			// Both values are assigned before loadDataCell, because that method stamps them onto
			// every cell.
			BoardNumber = (Int32)operationResponse [PropertyCode.ParamBoardNumber];
			MoneyType = (TypeMoney) operationResponse [PropertyCode.ParamMoneyType];
			userBetValues = (long[])operationResponse [(byte)26];
			loadDataCell(totalBetValues, userBetValues);
			
			loadHlChooseBoard();
			loadChooseValueIcon();
			loadMoneyIcon();
			// Resets the chip to index 0 using the new board's and currency's amount table.
			onClickValueAmount();
			loadUserMoneyIcon();
			#endregion
			break;

		// Starts a new round: betting opens, cells become clickable, bets are cleared and rebet or
		// x2 is re-armed.
		case OperationCode.BTN_CONTINUE:
		#region BTN CONTINUE

			/// <summary> Param Content:
			/// ( 1) DurationTime
			/// ( 2) MatchInterval
			/// ( 3) RevenueList
			/// ( 4) SessionId
			/// ( 5) LineBets
			/// ( 6) Coefficient
			/// ( 7) CurrentMoneyZen
			/// ( 8) DiceState
			/// ( 9) Ranks
			/// (10) DiceHistories
			/// (11) Turn </summary>
			
			setAllButton(false);
			
			CanChangeSetting = true;
			
			foreach (TccCell c in Cells)
			{
				c.resetUserBet(true);
				c.IsClick = true;
			}
			// Applies the balances held since END_SESSION. A zero value means nothing is pending
			// and leaves Mine unchanged.
			if(CurrentMoneyZen != 0){
				Mine.Zen = CurrentMoneyZen;
				CurrentMoneyZen = 0;
			}
			if(CurrentMoneyCoin != 0){
				Mine.Gold = CurrentMoneyCoin;
				CurrentMoneyCoin = 0;
			}

			player.Reset();
			loadTimeColor(SATE_GAME.STARTED);
			resetTurn();

			// Re-arms rebet and x2 on every board for both currencies.
			Utils.PopulateOneDimension<bool>(true,CanX2Rebet[TypeMoney.Zen],0);
			Utils.PopulateOneDimension<bool>(true,CanX2Rebet[TypeMoney.Gold],0);

			setAllButton(false);

			// loadData
			turn = (Int32)operationResponse [(byte)34];
			lbTurn.text = turn.ToString();
			sprLucky.gameObject.SetActive(false);

			shake_histories = (string[])operationResponse [(byte)24];
			loadShakeHistory(shake_histories);
			// The new round's history is loaded and the bowl is closed so it is ready for the next
			// shake.
			BowlDisk.doCloseBowl();
			
			#endregion
			break;
		// Betting closes: buttons are hidden, IsTimeOut is set, cells stop taking clicks and board
		// or currency switches are refused.
		case OperationCode.OPEN_DICE:
		#region OPEN DICE

			/// <summary> Param Content:
			/// ( 1) DurationTime
			/// ( 2) MatchInterval
			/// ( 3) RevenueList
			/// ( 4) SessionId
			/// ( 5) LineBets
			/// ( 6) Coefficient
			/// ( 7) CurrentMoneyZen
			/// ( 8) DiceState
			/// ( 9) Ranks
			/// (10) DiceHistories
			/// (11) Turn </summary>
			
			setAllButton(true);
			
			CanChangeSetting = false;
			foreach (TccCell c in Cells){
				c.IsClick = false;
			}
			loadTimeColor(SATE_GAME.OPEN_DICE);
			
			setAllButton(true);
			foreach (TccCell c in Cells)
			{
				c.resetUserBet(true);
				c.IsClick = false;
			}

			totalBetValues = (long[])operationResponse [(byte)25];
			boardNumber = (Int32)operationResponse [PropertyCode.ParamBoardNumber];
			// As in BET, totals are applied only for the board being viewed.
			if(BoardNumber == boardNumber){
				for (int i = 0; i < Cells.Count; i++) {
					Cells[i].updateTotalBet( totalBetValues[i]);
				}
			}
			
			// Load lucky number
			LuckyNumber = (int[])operationResponse[(byte)33];
			// A first element of -1 means no lucky number this round. Otherwise the second element
			// picks the tint: 1 green, 2 blue, 3 red. Any other value keeps the current colour.
			if(LuckyNumber[0] != -1){
				sprLucky.gameObject.SetActive(true);
				
				switch(LuckyNumber[1]){
				case 1: sprLucky.GetComponent<UISprite>().color = Color.green; break;
				case 2: sprLucky.GetComponent<UISprite>().color = Color.blue; break;
				case 3: sprLucky.GetComponent<UISprite>().color = Color.red; break;
				}
				
				sprLucky.startDialing(LuckyNumber[0],LuckyNumber[1]);
			}
			#endregion
			break;

		case OperationCode.END_SESSION: // Update info and open bowl
		#region END SESSION

			/// <summary> Param Content:
			/// ( 1) DurationTime
			/// ( 2) MatchInterval
			/// ( 3) RevenueList
			/// ( 4) SessionId
			/// ( 5) LineBets
			/// ( 6) Coefficient
			/// ( 7) CurrentMoneyZen
			/// ( 8) DiceState
			/// ( 9) Ranks
			/// (10) DiceHistories
			/// (11) Turn </summary>
			
			setAllButton(true);
			foreach (TccCell c in Cells){
				c.IsClick = false;
			}
			loadTimeColor(SATE_GAME.DISPLAY);

			ResultShake = (int[])operationResponse [(byte)30]; // shakeValue after play game

			// Win amounts are read only when present. If one is absent, the field keeps its
			// earlier value.
			if(operationResponse.Parameters.ContainsKey((byte)31))
				WinBalanceZen = (long)operationResponse [(byte)31];	// Zen won
			if(operationResponse.Parameters.ContainsKey((byte)35))
				WinBalanceCoin = (long)operationResponse [(byte)35];	// Coin won

			// Balances are stored rather than applied, and BTN_CONTINUE writes them to Mine later.
			CurrentMoneyZen = (long)operationResponse [(byte)22];	// Zen of user
			CurrentMoneyCoin = (long)operationResponse [(byte)36];	// Coin of user
			if(operationResponse.Parameters.ContainsKey((byte)32))
				ListResults = (long[])operationResponse [(byte)32];	// Prize of every slot

			BowlDisk.gameObject.SetActive(true);
			BowlDisk.showDices(ResultShake);
			// The shake animation runs only when the board is visible. The dice are still set so
			// the result is ready.
			if(gameObject.activeSelf)
				BowlDisk.doShake();
			// Every entry, zeros included, is copied, so ListValuesPre becomes exactly this
			// round's sent bets. Rebet and x2 then replay it.
			for(int i = 0; i < ListValuesCurrent[TypeMoney.Zen].Length; ++i){
				for(int j = 0 ; j < ListValuesCurrent[TypeMoney.Zen][i].Length ; ++j){
					ListValuesPre[TypeMoney.Zen][i][j] = ListValuesCurrent[TypeMoney.Zen][i][j];
				}
			}
			for(int i = 0; i < ListValuesCurrent[TypeMoney.Gold].Length; ++i){
				for(int j = 0 ; j < ListValuesCurrent[TypeMoney.Gold][i].Length ; ++j){
					ListValuesPre[TypeMoney.Gold][i][j] = ListValuesCurrent[TypeMoney.Gold][i][j];
				}
			}
			Utils.PopulateTwoDimension<long>(0, ListValuesCurrent[TypeMoney.Zen],0);
			Utils.PopulateTwoDimension<long>(0, ListValuesCurrent[TypeMoney.Gold],0);
			#endregion
			break;

		case OperationCode.GET_RANKING: // GET_RANKING
		#region GET_RANKING
			// Both lists arrive under key 2 as rows of objects. They are handed straight to their
			// panels, and the loading popup is closed.
			object[][] rankinglist = (object[][])operationResponse[2];
			this.Ranking.show(rankinglist);
			PopupLoading.Hide();
			#endregion
			break;

		case OperationCode.GET_HISTORY: // HISTORY WIN LOSE
		#region GET HISTORY
			object[][] histories_hlw = (object[][])operationResponse[2];
			this.History.show(histories_hlw);
			PopupLoading.Hide();
			#endregion
			break;
		}
	}

	#endregion

	#region CHOOSE
	/// <summary>
	/// The amount table is picked by board and currency, then indexed by chip. Example: board 1,
	/// Zen, index 2 gives TccConst.TYPE_AMOUNT_ZEN_2[2]. A board outside 0–2 leaves Value
	/// unchanged, but it is still pushed to the cells.
	/// </summary>
	public void onClickValueAmount(int index = 0){
		switch(BoardNumber){
		case 0: Value = MoneyType == TypeMoney.Zen ? TccConst.TYPE_AMOUNT_ZEN_1[index] : TccConst.TYPE_AMOUNT_COIN_1[index]; break;
		case 1: Value = MoneyType == TypeMoney.Zen ? TccConst.TYPE_AMOUNT_ZEN_2[index] : TccConst.TYPE_AMOUNT_COIN_2[index]; break;
		case 2: Value = MoneyType == TypeMoney.Zen ? TccConst.TYPE_AMOUNT_ZEN_3[index] : TccConst.TYPE_AMOUNT_COIN_3[index]; break;
		}
		rbAmountBet.onShowHighlightClick(index);
		
		foreach (TccCell c in Cells){
			c.setAmount(Value);
		}
	}
	/// <summary>
	/// Only sends a request. BoardNumber changes when the SET_BOARD reply arrives. With send_data
	/// false or after time-out, nothing is sent and no message is shown.
	/// </summary>
	public void onClickChooseBoard(int numberBoard, bool send_data = true){
		if (!CanChangeSetting) {
			PopupToast.Show(Localization.Get("end_time_to_change"));
			return;
		}
		if(!IsTimeOut && send_data)
			MiniGameManager.SendMessage (new Dictionary<byte, object>(){
				{PropertyCode.ParamGameCode, this.Code},
				{PropertyCode.ParamOperation, OperationCode.SET_BOARD},
				{PropertyCode.ParamBoardNumber, numberBoard},
				{PropertyCode.ParamMoneyType, MoneyType}
			});
	}
	/// <summary>
	/// Asks for the other currency on the current board. MoneyType itself changes only when the
	/// SET_BOARD reply arrives.
	/// </summary>
	public void onClickTypeMoney(){
		if(CanChangeSetting){
			TypeMoney otherTypeMoney = MoneyType;
			if(MoneyType == TypeMoney.Zen) otherTypeMoney = TypeMoney.Gold;
			else otherTypeMoney = TypeMoney.Zen;
			MiniGameManager.SendMessage (new Dictionary<byte, object>(){
				{PropertyCode.ParamGameCode, this.Code},
				{PropertyCode.ParamOperation, OperationCode.SET_BOARD},
				{PropertyCode.ParamBoardNumber, BoardNumber},
				{PropertyCode.ParamMoneyType, otherTypeMoney}
			});
		}else{
			PopupToast.Show(Localization.Get("end_time_to_change"));
		}
	}
	#endregion

	#region LOADMONEY
	/// <summary>
	/// sprStateMoney[1] marks Zen and sprStateMoney[0] marks Gold. The currency is also stamped on
	/// each cell.
	/// </summary>
	public void loadMoneyIcon(){
		switch (MoneyType) {
		case TypeMoney.Zen:
			sprStateMoney[1].SetActive(true);
			sprStateMoney[0].SetActive(false);
			break;
		case TypeMoney.Gold:
			sprStateMoney[1].SetActive(false);
			sprStateMoney[0].SetActive(true);
			break;
		}
		for (int i = 0; i < Cells.Count; i++) {
			Cells[i].CellMoneyType = MoneyType;
		}
	}
	/// <summary>
	/// Chip labels come from the same board and currency tables as onClickValueAmount, so the two
	/// must stay in step. Each button needs a child named "Icon".
	/// </summary>
	public void loadChooseValueIcon(){
		foreach(GameObject btn in rbAmountBet.GameObjects){
			UILabel label = btn.GetComponentInChildren<UILabel>();
			UISprite sprite = btn.transform.Find("Icon").GetComponent<UISprite>();
			int index = int.Parse(btn.name);
			switch(BoardNumber){
			case 0: 
				label.text = AppUtils.FormatMoney(MoneyType == TypeMoney.Zen ? TccConst.TYPE_AMOUNT_ZEN_1[index] : TccConst.TYPE_AMOUNT_COIN_1[index]);
				sprite.spriteName = MoneyType == TypeMoney.Zen ? "zen" : "gold";
				break;
			case 1: 
				label.text = AppUtils.FormatMoney(MoneyType == TypeMoney.Zen ? TccConst.TYPE_AMOUNT_ZEN_2[index] : TccConst.TYPE_AMOUNT_COIN_2[index]);
				sprite.spriteName = MoneyType == TypeMoney.Zen ? "zen" : "gold";
				break;
			case 2: 
				label.text = AppUtils.FormatMoney(MoneyType == TypeMoney.Zen ? TccConst.TYPE_AMOUNT_ZEN_3[index] : TccConst.TYPE_AMOUNT_COIN_3[index]);
				sprite.spriteName = MoneyType == TypeMoney.Zen ? "zen" : "gold";
				break;
			}
		}
	}
	/// <summary>
	/// A null array skips that kind of update. Both arrays are indexed by cell and need at least
	/// Cells.Count entries.
	/// </summary>
	public void loadDataCell(long[] listTotalBet = null, long[] listUserBet = null){		
		for (int i = 0; i < Cells.Count; i++) {
			Cells[i].BoardNumber = BoardNumber;
			Cells[i].CellMoneyType = MoneyType;
			
			if(listTotalBet != null)
				Cells[i].updateTotalBet(listTotalBet[i]);
			if(listUserBet != null){
				Cells[i].updateUserBet(listUserBet[i]);	
				Cells[i].lbUserBet.color = Color.cyan;		
			}
		}

	}
	/// <summary>
	/// Rebuilds the history strip from scratch, with one prefab item per entry.
	/// </summary>
	public void loadShakeHistory(string[] histories){
		Utils.cleanAllChilds(ListHistories);
		for(int i = 0; i < histories.Length;++i){
			GameObject itemHistory = Utils.createGO(ResourceControllers.prefabItemHistory, ListHistories);
			// Each '/'-separated number picks a sprite from TccConst.CellSprites for the child
			// named by its position. Example: "2/0/5" sets children "0", "1", "2" to
			// CellSprites[2], [0] and [5].
			string[] shake_data = histories[i].Split(new char[]{'/'});
			for(int j = 0; j < shake_data.Length; ++j){
				GameObject objHl = itemHistory.transform.Find(j.ToString()).gameObject;
				objHl.GetComponent<UISprite>().spriteName = TccConst.CellSprites[int.Parse(shake_data[j])];
				// Only the newest, last entry gets its "Light" sprite turned on.
				if(i == (histories.Length -1)){
					objHl.transform.Find("Light").GetComponent<UISprite>().enabled = true;
				}
			}
		}
		ListHistories.GetComponent<UIGrid>().enabled = true;
	}
	public void loadHlChooseBoard(){
		rbBoards.onShowHighlightClick(BoardNumber);
	}
	
	public void loadUserMoneyIcon(){
		if(MoneyType == TypeMoney.Zen) player.showZen();
		else player.showCoin();
	}
	
	/// <summary>
	/// Only state values 2, 5 and 6 recolour the timer, to white, yellow and red. Any other value
	/// keeps the current colour.
	/// </summary>
	public void loadTimeColor(int state){
		switch (state) {
		case 2:lbTimer.GetComponent<UILabel>().color =Color.white;break;
		case 5:lbTimer.GetComponent<UILabel>().color =Color.yellow;break;
		case 6:lbTimer.GetComponent<UILabel>().color =Color.red;break;
		}
	}
	/// <summary>
	/// status true means betting is closed: IsTimeOut is set and the confirm, cancel, x2 and rebet
	/// buttons are hidden. false reverses both.
	/// </summary>
	private void setAllButton(bool status){
		if (status == false) {
			IsTimeOut = false;
			btnConfirm.SetActive(true);
			btnCancelBet.SetActive(true);
			btnX2Value.SetActive(true);
			btnReBet.SetActive(true);
		}else{
			IsTimeOut = true;
			btnConfirm.SetActive(false);
			btnCancelBet.SetActive(false);
			btnX2Value.SetActive(false);
			btnReBet.SetActive(false);
		}
	}
	#endregion
	#region INGAMES
	/// <summary>
	/// Gathers the pending, unconfirmed amounts for the current board and currency into a six-slot
	/// array. Cells with nothing pending get a cyan label.
	/// </summary>
	public void onSendDataBet()
	{
		// A fixed size of six, so Cells.Count must not exceed six.
		long[] userBet = Utils.PopulateOneDimension<long>(0,null,6);
		bool checkBet = false;
		long totalValue = 0;
		for (int i = 0; i < Cells.Count; i++) {
			if(MoneyType == TypeMoney.Zen){
				if(Cells[i].TempUserBetZen[BoardNumber] == 0){
					Cells[i].lbUserBet.color = Color.cyan;
				}else{
					userBet[i] = Cells[i].TempUserBetZen[BoardNumber];
					totalValue += userBet[i];
					checkBet = true;
				}
			}else{
				if(Cells[i].TempUserBetGold[BoardNumber] == 0){
					Cells[i].lbUserBet.color = Color.cyan;
				}else{
					userBet[i] = Cells[i].TempUserBetGold[BoardNumber];
					totalValue += userBet[i];
					checkBet = true;
				}
			}
		}
		// Example: pending {0,100,0,0,50,0} sends that array with a total of 150. If every amount
		// is zero, only a toast is shown.
		if (checkBet) {
			MiniGameManager.SendMessage (new Dictionary<byte, object>(){
				{PropertyCode.ParamGameCode, this.Code},
				{PropertyCode.ParamOperation, OperationCode.BOARD_BET},
				{(byte)29, userBet},
				{(byte)28, totalValue},
				{PropertyCode.ParamBoardNumber, BoardNumber},
				{PropertyCode.ParamMoneyType, MoneyType}
			});
			// The sent amounts are recorded at once, before the BOARD_BET confirmation, and rebet
			// or x2 is locked for this board.
			CanX2Rebet[MoneyType][BoardNumber] = false;
			for(int i = 0 ; i < userBet.Length ; ++i){
				ListValuesCurrent[MoneyType][BoardNumber][i] += userBet[i];
			}
			
		}else{ 
			PopupToast.Show(Localization.Get("select_slot_to_bet"));
		}
	}
	#endregion
	#region BUTTONBET
	/// <summary>
	/// The bet is sent only after the player accepts the confirm popup, and only while betting is
	/// open.
	/// </summary>
	public void onConfirmClick(){
		if(!IsTimeOut){
			PopupConfirm.Show(Localization.Get("confirm_bet"),() => onSendDataBet());
		}else{
			PopupToast.Show(Localization.Get("bet_time_out"));
		}
	}
	/// <summary>
	/// Pending amounts are cleared only while betting is open.
	/// </summary>
	public void onClearBetClick(){
		if(!IsTimeOut){
			foreach(TccCell c in Cells){
				c.clearCurrentBet();
			}
		}
		// First throws when no sent amount is positive. That exception is swallowed, check stays
		// -1, and rebet or x2 is re-armed because nothing was sent on this board this round.
		long check = -1;
		long[] boardNumber = ListValuesCurrent[MoneyType][BoardNumber];
		try{
			check = boardNumber.First(x => x > 0);
		}catch{}
		if(check == -1){
			CanX2Rebet[MoneyType][BoardNumber] = true;
		}
	}
	/// <summary>
	/// Adds last round's amounts for this board and currency to the cells as new pending bets, once
	/// per round per board.
	/// </summary>
	public void onRebetClick(){
		if (CheckCanRebetX2()) {
			if(CanX2Rebet[MoneyType][BoardNumber]){
				CanX2Rebet[MoneyType][BoardNumber] = false;
				for(int i = 0; i < ListValuesPre[MoneyType][BoardNumber].Length ; ++i ){
					(Cells[i] as TccCell).addUserBet(ListValuesPre[MoneyType][BoardNumber][i]);
				}
			}else{
				PopupToast.Show(Localization.Get("cannot_rebet"));
			}
		} else {
			PopupToast.Show(Localization.Get("cannot_act"));
		}
	}
	/// <summary>
	/// Like onRebetClick but doubled. Example: previous {100,0,50,…} adds 200, 0 and 100.
	/// </summary>
	public void onBetx2(){
		if (CheckCanRebetX2(false)) {
			if(CanX2Rebet[MoneyType][BoardNumber]){
				CanX2Rebet[MoneyType][BoardNumber] = false;
				for(int i = 0; i < ListValuesPre[MoneyType][BoardNumber].Length ; ++i ){
					Cells[i].addUserBet(ListValuesPre[MoneyType][BoardNumber][i] * 2);
				}
			}else{
				PopupToast.Show(Localization.Get("cannot_x2"));
			}
		} else {
			PopupToast.Show(Localization.Get("cannot_act"));
		}
	}
	#endregion
	#region RANKING AND HISTORY
	public void onRanking(){
		this.Ranking.gameObject.SetActive(true);
		this.Ranking.onTabZenClick();
	}
	public void onHistory(){
		this.History.gameObject.SetActive(true);
		this.History.onTabZenClick();
	}
	#endregion
	/// <summary>
	/// Hides the bowl whenever the board is disabled so it doesn't stay on screen.
	/// </summary>
	void OnDisable(){
		BowlDisk.gameObject.SetActive(false);
	}

	#region COUNTER
	/// <summary>
	/// Started by name so stopCount can stop it with the same string. Unity cannot start coroutines
	/// on an inactive object, hence the check.
	/// </summary>
	void startCount(Int32 count){
		if(this.gameObject.activeSelf){
			StartCoroutine("countTime",count);
		}
	}
	void stopCount(){
		if(this.gameObject.activeSelf){
			StopCoroutine("countTime");
		}
	}
	/// <summary>
	/// Counts down to zero inclusive, one step per second. Example: 3 shows 3, 2, 1, 0 and then
	/// ends.
	/// </summary>
	IEnumerator countTime(Int32 time)
	{
		while (time >= 0) 
		{
			lbTimer.GetComponent<UILabel>().text = time.ToString();
			time --;
			yield return new WaitForSeconds(1.0F);
		}
	}
	/// <summary>
	/// Each dice value is an index into Cells. A repeated value highlights the same cell again.
	/// </summary>
	public void changeColorCellAppear(){
		if(ResultShake != null)
			foreach(int shakeValue in ResultShake)
			{
				Cells[shakeValue].changeColorWin();
			}
	}
	
	/// <summary>
	/// Runs only when the win for the current currency is positive. It shows each cell's prize
	/// where the player had a confirmed bet on this board and ListResults holds a positive amount.
	/// </summary>
	void makeEffectBalance(){
		long temp = MoneyType == TypeMoney.Zen ? WinBalanceZen : WinBalanceCoin;
		if(temp > 0){
			for (int i = 0; i < Cells.Count; i++) {
				long tempMyBet = MoneyType == TypeMoney.Zen ? 
					Cells[i].UserBetZen[BoardNumber] : Cells[i].UserBetGold[BoardNumber];
				if(tempMyBet > 0 && ListResults != null && ListResults[i] > 0){
					Cells[i].showEffectBalance(ListResults[i]);
				}
			}
		}
	}
	/// <summary>
	/// Used at BTN_CONTINUE. It clears user and total bets and re-enables clicks, passing false
	/// where the lock paths pass true.
	/// </summary>
	private void resetTurn(){
		foreach (TccCell c in Cells)
		{
			c.resetUserBet(false);
			c.resetTotalBet();
			c.IsClick = true;
		}
	}
	#endregion

	public void onBackClick()
	{
		OnCloseGame();
	}

	/// <summary>
	/// Returns false while any cell has a pending amount on this board in either currency. It also
	/// returns false when last round's total is zero.
	/// </summary>
	public bool CheckCanRebetX2(bool is_rebet = true){
		for (int i = 0; i < Cells.Count; i++) {
			if(Cells[i].TempUserBetGold[BoardNumber] != 0 || Cells[i].TempUserBetZen[BoardNumber] != 0)
				return false;
		}
		long previousTotal = 0;
		long[][] previousValues = ListValuesPre[MoneyType];
		for(int i = 0 ; i < previousValues[BoardNumber].Length; ++i){
			if(previousValues[BoardNumber][i] != 0)
				previousTotal += previousValues[BoardNumber][i];
		}
		// The balance must cover the replay: the total for rebet, twice the total for x2. Example:
		// previous 150 with balance 250 allows rebet but not x2, which needs 300.
		long balance = MoneyType == TypeMoney.Zen ? player.BalanceZen : player.BalanceGold;
		if(previousTotal > 0){
			if((is_rebet == true && balance >= previousTotal) || (is_rebet == false && balance >= previousTotal * 2))
				return true;
			else
				return false;
		}else{
			return false;
		}
	}
	#region TUTORIAL
	/// <summary>
	/// Asks the manager to hide the board and tells the server the player left with OUT_TABLE. The
	/// object is not deactivated here.
	/// </summary>
	public void OnCloseGame()
	{
		MiniGameManager.Instance.HideGameBoard((GameCode)this.Code);
		
		MiniGameManager.SendMessage(new Dictionary<byte, object>(){
			{PropertyCode.ParamGameCode, this.Code},
			{PropertyCode.ParamOperation, OperationCode.OUT_TABLE}});
	}

	/// <summary>
	/// Ignored while the board is inactive.
	/// </summary>
	public void onCloseTutorial(){
		if(this.gameObject.activeSelf == false)	return;
		Tutorial.SetActive(false);
	}

	public void onShowTutorial(){
		Tutorial.SetActive(true);
	}
	#endregion
}
