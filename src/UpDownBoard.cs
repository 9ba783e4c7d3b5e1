/*
 * Runs the client side of the up/down card betting mini-game. Button handlers (NewRound, BetUp,
 * BetDown, ChangeMoney) put JSON requests in RequestBase and send them through UpDownNetwork after
 * a 0.1 s delay. Server replies come into OnOperationResponse, where the "codeRun" field picks a
 * branch. Most branches start coroutines that wait until CardController reports the cards have
 * stopped falling, then update labels, buttons, clock, history and aces. Two flags gate input:
 * playing is true while a round is open, and allowAction is cleared when a request goes out and
 * set again by the reply handlers. When the clock runs out, OnTimeOut places a bet automatically.
 */
using System;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.Games;
using SimpleJSON;


public class UpDownBoard : MonoBehaviour, IGame
{
	public int Code { get; set; }
	public string Name { get; set; }
	public bool Enable { get; set; }
	/// <summary>
	/// The icon name is fixed, and assignments to it are ignored.
	/// </summary>
	public string Icon { get{return "icon_game_tren_duoi";} set{} }
	public int Sort { get; set; }

	public UISprite MoneyIcon;
	public UISprite PrizeMoneyIcon;
	public UISprite[] BetMoneyIcons;
	public UIButton Bet1;
	public UIButton Bet2;
	public UIButton Bet3;
	public UIButton Bet4;
	public UIButton NewRoundBtn;
	public UIButton BetUpBtn;
	public UIButton BetDownBtn;
	public UILabel BetUpInfo;
	public UILabel BetDownInfo;
	public UILabel CurrentBetInfo;
	public UILabel PrizeSum;
	public UILabel MoneyLb;
	
	public UILabel SessionLb;
	public UILabel NewRoundLb;
	public UILabel WinLb;
	public AManager Aces;
	public HistoryManager UDHistory;
	public UpDownClock Clock;
	public CardManager CardController;
	/// <summary>
	/// Set from the "playing" field of a start or join reply, and cleared by restart.
	/// </summary>
	private bool playing = false;

	public UpDownRanking PopUpRanking;
	public UpDownHistory PopUpHistory;
	
	public GameObject objTutorial;

	/// <summary>
	/// The stake sent with start and endRound requests. The BetSlotSelect methods change it, and
	/// 1000 matches slot 1.
	/// </summary>
	private long startBet = 1000;
	/// <summary>
	/// Cleared when an action sends a request and set again by SetStart, SetResult or restart, so
	/// clicks made while a reply is pending do nothing.
	/// </summary>
	private bool allowAction = true;

	private TypeMoney moneyType = TypeMoney.Gold;
	/// <summary>
	/// Stays true for 0.5 s after a money-type request. ChangeMoney refuses only while this flag
	/// and playing are both true.
	/// </summary>
	private bool notAllowChangeMoney = false;
	
	void Awake()
	{
		// These handlers are added to static events. OnDestroy removes them, so a destroyed board
		// is no longer called.
		Mine.OnZenChange += OnBalanceChange;
		Mine.OnGoldChange += OnBalanceChange;
	}

	public void btShowTutorial()
	{
		objTutorial.SetActive(true);
	}
	public void btCloseTutorial()
	{
		objTutorial.SetActive(false);
	}
	
	void OnDestroy()
	{
		Mine.OnZenChange -= OnBalanceChange;
		Mine.OnGoldChange -= OnBalanceChange;
	}
	
	private void OnBalanceChange()
	{
		if (MoneyLb != null)
			MoneyLb.text = moneyType == TypeMoney.Gold ? AppUtils.FormatMoney (Mine.Gold, true, string.Empty, string.Empty) : AppUtils.FormatMoney (Mine.Zen, true, string.Empty, string.Empty);
	}

	// Use this for initialization
	void Start () {
		PrizeSum.text = "0";
		// Sets startBet only if the first slot's toggle is on.
		BetSlotSelect1();
		Aces.TurnA(0);
		Clock.OnTimeOut = OnTimeOut;
	}

	private void OnTimeOut()
	{
		if(playing)
		{
			// Follows the button rule in SetStart and SetResult. Card 2 disables the down bet, so
			// a timeout bets up. Card 1 disables the up bet, so a timeout bets down. Any other
			// card picks either side with even odds.
			if(CardController.GetNumber()==2){
				BetUp ();
			} else if(CardController.GetNumber()==1){
				BetDown ();
			} else {
				if(UnityEngine.Random.value<0.5f)
				{
					BetUp ();
				}else{
					BetDown ();
				}
			}
		}
	}

	public void OnEvent (EventData photonEvent)
	{

	}

	public void ShowJpHistory ()
	{
		GeneralBoardController.instance.OnJackPotMiniGameClick (GameCode.UP_DOWN);
	}

	public void OnOperationResponse (int subOperationCode, OperationResponse operationResponse)
	{
		// Replies with any other tag belong to other handlers and are ignored.
		if (subOperationCode != UpDownNetwork.UP_DOWN_DATA_TAG)
			return;
		ResponseBase response = UpDownNetwork.GetResponse(operationResponse);
		JSONNode codeRun = response.Data["codeRun"];
		switch((string)codeRun)
		{
		case "joinGame":
			// Closes every other registered game so only this board stays open.
			foreach(IGame game in MiniGameManager.Instance.Games.Values)
			{
				if(game.Code!=Code)
				{
					game.OnCloseGame();
				}
			}
			
			gameObject.SetActive(true);
			gameObject.transform.localScale = Vector3.one;
			MiniGameManager.Instance.ShowGameBoard ((GameCode)Code);
			PopupLoading.Hide ();
			
			// wait is false, so the join skips the 1.5 s pause before the card is shown.
			StartCoroutine(SetStart (response, false));
			// Runs the changeMoney branch on the same reply, so the money icons and labels match
			// the money type in the join reply.
			goto case "changeMoney";
		case "changeMoney":
			if (response.Data["ok"].AsBool) {
				moneyType = (TypeMoney)response.Data ["moneyType"].AsInt;
				if (moneyType == TypeMoney.Zen) {
					MoneyLb.text = AppUtils.FormatMoney (Mine.Zen, true, string.Empty, string.Empty);
					MoneyIcon.spriteName = "_0003_gem";
					PrizeMoneyIcon.spriteName = "_0003_gem";
					foreach (UISprite spr in BetMoneyIcons) {
						spr.spriteName = "_0003_gem";	
					}
				}else{
					MoneyLb.text = AppUtils.FormatMoney (Mine.Gold, true, string.Empty, string.Empty);
					MoneyIcon.spriteName = "_0004_xu";
					PrizeMoneyIcon.spriteName = "_0004_xu";
					foreach (UISprite spr in BetMoneyIcons) {
						spr.spriteName = "_0004_xu";	
					}
				}
				// The prize is sent as a string. long.Parse throws if it is missing or not a
				// number.
				PrizeSum.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["prize"]), true, string.Empty, string.Empty);
			}
			else {
				PopupToast.Show(Localization.Get("cannot_change_money_while_playing"));
			}
			break;
		case "start":
			if(response.Data["ok"].AsBool){
				StartCoroutine(SetStart (response));
			} else {
				PopupToast.Show(Localization.Get("not_enough_money"));
				restart();
			}
			break;
		case "bet":
			if(response.Data["ok"].AsBool){
				StartCoroutine(SetResult (response));
			} else {
				PopupToast.Show(Localization.Get("match_end"));
				restart();
			}
			break;
		case "updatePrize":
			// Unity cannot start a coroutine on an inactive object. So a hidden board writes the
			// prize at once, without waiting for the cards.
			if(gameObject.activeInHierarchy){
				StartCoroutine(SetPrize (response));
			} else {
				PrizeSum.text = moneyType == TypeMoney.Gold ? AppUtils.FormatMoney (long.Parse ((string)response.Data ["amountGold"]), true, string.Empty, string.Empty) : AppUtils.FormatMoney (long.Parse ((string)response.Data ["amountZen"]), true, string.Empty, string.Empty);
			}
			break;
		case "gotPrize":
			// Run by the manager, which stays active, so a hidden board still shows the prize.
			MiniGameManager.Instance.StartCoroutine(WinEffect(response));
			break;
		case "endRound":
			if(response.Data["ok"].AsBool){
				// The winnings, sent as a string.
				long prize = long.Parse((string)response.Data["amount"]);
				if(gameObject.activeInHierarchy){
					string prizeText = "+" + AppUtils.FormatMoney (prize, true, string.Empty, string.Empty);
					WinLb.text = prizeText;
					WinLb.gameObject.SetActive(true);
					// The label moves by a relative offset of 122 units up over 1.5 s, then is put
					// back at the origin and hidden, ready for the next win.
					HOTween.To(WinLb.transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0, 122f, 0f), true).OnComplete(delegate ()
					                                                                                                                        {
						WinLb.transform.localPosition = Vector3.zero;
						WinLb.gameObject.SetActive(false);
					}));
				} else {
					// While the board is hidden, the general board shows the change in balance
					// instead.
					GeneralBoardController.instance.ShowChangeBalance(prize);
				}
				MoneyLb.text = AppUtils.FormatMoney (long.Parse ((string)response.Data ["balance"]), true, string.Empty, string.Empty);
				restart();
			} else {
				PopupToast.Show(Localization.Get("match_end"));
				restart();
			}
			break;
		case "getRanking":
			PopUpRanking.GotResponse(response);
			break;
		case "getHistory":
			PopUpHistory.GotResponse (response);
			break;
		case "onTimeOut":
			// A server timeout closes the board through MiniGameManager.
			Close ();
			break;
		}
	}

	/// <summary>
	/// Shows the jackpot effect and balance change first, each step one frame apart. It then waits
	/// until the cards stop before showing the win label, lighting the aces and updating the
	/// balance. The toast includes the amount and money type only when prize is above -1.
	/// </summary>
	IEnumerator WinEffect(ResponseBase response)
	{
		long prize = long.Parse((string)response.Data["amount"]);
		JackpotWinEffect.Show (prize);
		yield return 0;
		GeneralBoardController.instance.ShowChangeBalance(prize);
		yield return 0;
		while(CardController.IsFalling())
		{
			yield return 0;
		}
		if(gameObject.activeInHierarchy){
			string prizeText = "+" + AppUtils.FormatMoney (prize, true, string.Empty, string.Empty);
			WinLb.text = prizeText;
			WinLb.gameObject.SetActive(true);
			HOTween.To(WinLb.transform, 1.5f, new TweenParms().Prop("localPosition", new Vector3(0, 122f, 0f), true).OnComplete(delegate ()
			                                                                                                                        {
				WinLb.transform.localPosition = Vector3.zero;
				WinLb.gameObject.SetActive(false);
			}));
		}
		Aces.TurnWin(true);

		MoneyLb.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["balance"]), true, string.Empty, string.Empty);
		PopupToast.Show (string.Format(Localization.Get("get_jack_pot"), prize > -1 ? string.Format("{0} {1}", prize, moneyType) : string.Empty));
	}

	/// <summary>
	/// Applies a start or join reply in order: reset history and disable the bet slots, show
	/// balance and prize, pause 1.5 s unless joining, stop the card on the server's card, and wait
	/// for it to settle. If no round is open, it resets through restart. Otherwise it fills
	/// payouts, clock, history, aces and buttons, then sets allowAction again.
	/// </summary>
	IEnumerator SetStart(ResponseBase response, bool wait=true)
	{
		// Yields one frame before reading the reply or touching the interface.
		yield return 0;
		JSONClass card = response.Data["card"].AsObject;
		int number = card["cardNumber"].AsInt;
		int type = card["cardType"].AsInt;

		UDHistory.ClearHistory();
		Bet1.isEnabled = false;
		Bet2.isEnabled = false;
		Bet3.isEnabled = false;
		Bet4.isEnabled = false;
		playing = response.Data["playing"].AsBool;
		SessionLb.text = "Phiên: " + (string)response.Data ["session"];
		MoneyLb.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["balance"]), true, string.Empty, string.Empty);
		PrizeSum.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["prize"]), true, string.Empty, string.Empty);
		if(wait){
			yield return new WaitForSeconds (1.5f);
		}
		// Hands the server's card to CardController before the coroutine waits for the fall to
		// end.
		CardController.Stop(number, type);
		while(CardController.IsFalling())
		{
			yield return 0;
		}
		// A join with no open round ends here with the idle interface.
		if(!playing){
			restart();
			yield break;
		}
		int ACount = response.Data["ACount"].AsInt;
		BetUpInfo.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["winUp"]), true, string.Empty, string.Empty);
		BetDownInfo.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["winDown"]), true, string.Empty, string.Empty);
		Clock.StartCountDown(response.Data["time"].AsInt);
		CurrentBetInfo.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["currentBet"]), true, string.Empty, string.Empty);
		UDHistory.SetHistory(response.Data["history"].AsArray);
		// When the card is 1, the up bet is disabled and its payout blanked. Card 2 does the same
		// for the down bet. OnTimeOut follows the same rule.
		if(number==1){
			BetUpBtn.isEnabled = false;
			BetUpBtn.state = UIButtonColor.State.Hover;
			BetUpInfo.text = string.Empty;
		} else {
			BetUpBtn.isEnabled = true;
		}
		if(number==2){
			BetDownBtn.isEnabled = false;
			BetDownBtn.state = UIButtonColor.State.Hover;
			BetDownInfo.text = string.Empty;
		} else {
			BetDownBtn.isEnabled = true;
		}
		Aces.TurnA(ACount);
		// The win marker is on only from three aces up: ACount 3 turns it on, 2 turns it off.
		Aces.TurnWin(ACount>=3);
		allowAction = true;
		// The stop button is enabled only when the history holds more than one card. With a single
		// card, as right after a start, it stays disabled.
		if(UDHistory.Size>1){
			NewRoundBtn.isEnabled = true;
			NewRoundLb.text = Localization.Get("stop_playing");
		} else {
			NewRoundBtn.isEnabled = false;
		}
	}

	/// <summary>
	/// Applies a bet reply. It reads every field first, waits 1 s, stops the card on the server's
	/// card and waits for the fall. Then it updates payouts, prize, aces, clock and history. If
	/// result is -1 or lower, the round ends through restart.
	/// </summary>
	IEnumerator SetResult(ResponseBase response)
	{
		int result = response.Data["result"].AsInt;
		// Kept as a node and parsed only when the round goes on, so a lost bet does not need a
		// number here.
		JSONNode cBet = response.Data["currentBet"];
		int ACount = response.Data["ACount"].AsInt;
		JSONClass card = response.Data["card"].AsObject;
		int number = card["cardNumber"].AsInt;
		int type = card["cardType"].AsInt;
		yield return new WaitForSeconds(1f);
		CardController.Stop(number, type);
		while(CardController.IsFalling())
		{
			yield return 0;
		}
		BetUpInfo.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["winUp"]), true, string.Empty, string.Empty);
		BetDownInfo.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["winDown"]), true, string.Empty, string.Empty);
		PrizeSum.text = AppUtils.FormatMoney (long.Parse ((string)response.Data["prize"]), true, string.Empty, string.Empty);
		Aces.TurnA(response.Data["ACount"].AsInt);
		Clock.StartCountDown(response.Data["time"].AsInt);
		UDHistory.SetHistory(response.Data["history"].AsArray);
		if(number==1){
			BetUpBtn.isEnabled = false;
			BetUpBtn.state = UIButtonColor.State.Hover;
			BetUpInfo.text = string.Empty;
		} else {
			BetUpBtn.isEnabled = true;
		}
		if(number==2){
			BetDownBtn.isEnabled = false;
			BetDownBtn.state = UIButtonColor.State.Hover;
			BetDownInfo.text = string.Empty;
		} else {
			BetDownBtn.isEnabled = true;
		}
		NewRoundBtn.isEnabled = true;
		NewRoundLb.text = Localization.Get("stop_playing");
		if(result>-1){	
			CurrentBetInfo.text = AppUtils.FormatMoney (long.Parse ((string)cBet), true, string.Empty, string.Empty);
		} else {
			restart();
		}
		allowAction = true;
	}

	/// <summary>
	/// Holds the prize update until the cards stop, so the new amount appears after the card
	/// reveal.
	/// </summary>
	IEnumerator SetPrize(ResponseBase response)
	{
		while(CardController.IsFalling()){
			yield return 0;
		}
		PrizeSum.text = moneyType == TypeMoney.Gold ? AppUtils.FormatMoney (long.Parse ((string)response.Data ["amountGold"]), true, string.Empty, string.Empty) : AppUtils.FormatMoney (long.Parse ((string)response.Data ["amountZen"]), true, string.Empty, string.Empty);
	}

	/// <summary>
	/// Puts the board back to the idle state. It clears the bet labels and aces, stops the clock,
	/// shows "play" on the new-round button, enables the bet slots and both bet buttons, and sets
	/// playing to false.
	/// </summary>
	private void restart()
	{
		CurrentBetInfo.text = "0";
		BetUpInfo.text = "0";
		BetDownInfo.text = "0";
		Aces.TurnA(0);
		Aces.TurnWin(false);
		Clock.Stop();
		NewRoundBtn.isEnabled = true;
		NewRoundLb.text = Localization.Get("play");
		allowAction = true;
		playing = false;
		Bet1.isEnabled = true;
		Bet2.isEnabled = true;
		Bet3.isEnabled = true;
		Bet4.isEnabled = true;
		CardController.Stop(0,0);
		BetUpBtn.isEnabled = true;
		BetDownBtn.isEnabled = true;
	}

	/// <summary>
	/// Every request goes through this coroutine, so it is sent 0.1 s after the click.
	/// </summary>
	IEnumerator delayRequest(float second, RequestBase request)
	{
		yield return new WaitForSeconds (second);
		UpDownNetwork.SendResquest(request);
	}

	public void Close()
	{
		OnCloseGame();
	}
	
	public void OnCloseGame()
	{
		MiniGameManager.Instance.HideGameBoard ((GameCode)Code);
	}

	public void BetUp()
	{
		if(allowAction && playing)
		{
			RequestBase request = new RequestBase ();
			request.Data["codeRun"] = "bet";
			request.Data["up"] = new JSONData(true);
			// The cards start falling right away while the request is delayed. Stopping the clock
			// keeps OnTimeOut from placing a second bet.
			CardController.DoFall();
			Clock.Stop();
			StartCoroutine(delayRequest(0.1f, request));
			allowAction = false;
			// Only the pressed side is disabled. SetResult sets both buttons again from the new
			// card.
			BetUpBtn.isEnabled = false;
		}
	}

	public void BetDown()
	{
		if(allowAction && playing)
		{
			RequestBase request = new RequestBase ();
			request.Data["codeRun"] = "bet";
			request.Data["up"] = new JSONData(false);
			CardController.DoFall();
			Clock.Stop();
			StartCoroutine(delayRequest(0.1f, request));
			allowAction = false;
			BetDownBtn.isEnabled = false;
		}
	}

	/// <summary>
	/// While playing, this ends the round with an endRound request. Otherwise it starts one after
	/// checking the local balance. Both paths clear allowAction until the reply comes, except the
	/// not-enough-money path, which sets it back at once.
	/// </summary>
	public void NewRound()
	{
		if(allowAction)
		{
			allowAction = false;
			if(playing)
			{
				RequestBase request = new RequestBase ();
				request.Data["codeRun"] = "endRound";
				request.Data["startBet"] = startBet.ToString();
				StartCoroutine(delayRequest(0.1f, request));
			} else {		
				if(moneyType == TypeMoney.Gold){
					// For example, startBet 50000 with 40000 Gold shows a toast and sends nothing.
					if(startBet>Mine.Gold){
						allowAction = true;
						PopupToast.Show(Localization.Get("not_enough_money"));
						return;
					}
				} else{
					if(startBet> Mine.Zen){
						allowAction = true;
						PopupToast.Show(Localization.Get("not_enough_money"));
						return;
					}
				}			

				RequestBase request = new RequestBase ();
				request.Data["codeRun"] = "start";
				request.Data["startBet"] = startBet.ToString();
				// Shows the stake before the server confirms it. A failed start goes through
				// restart, which resets the label to "0".
				CurrentBetInfo.text = AppUtils.FormatMoney (startBet, true, string.Empty, string.Empty);
				StartCoroutine(delayRequest(0.1f, request));
				CardController.ShowCard();
				CardController.DoFall();
				Bet1.isEnabled = false;
				Bet2.isEnabled = false;
				Bet3.isEnabled = false;
				Bet4.isEnabled = false;
			}
			NewRoundBtn.isEnabled = false;
		}
	}

	/// <summary>
	/// Each slot handler checks its own toggle, so when switching slots only the toggle that turned
	/// on changes startBet.
	/// </summary>
	public void BetSlotSelect1()
	{
		if(Bet1.GetComponent<UIToggle>().value)
		{
			startBet = 1000;
		}
	}

	public void BetSlotSelect2()
	{	
		if(Bet2.GetComponent<UIToggle>().value)
		{
			startBet = 10000;
		}
	}

	public void BetSlotSelect3()
	{	
		if(Bet3.GetComponent<UIToggle>().value)
		{
			startBet = 50000;
		}
	}

	public void BetSlotSelect4()
	{	
		if(Bet4.GetComponent<UIToggle>().value)
		{
			startBet = 100000;
		}
	}

	public void ChangeMoney()
	{
		// Outside that 0.5 s window the request is sent, and the server may still refuse it with
		// ok false.
		if(playing && notAllowChangeMoney){
			PopupToast.Show(Localization.Get("cannot_change_money_while_playing"));
			return;
		}
		// Gold switches to Zen, and any other type switches to Gold.
		TypeMoney next = TypeMoney.Gold;
		if(moneyType == TypeMoney.Gold) {
			next = TypeMoney.Zen;
		} 
		RequestBase request = new RequestBase ();
		request.Data["codeRun"] = "changeMoney";
		request.Data["moneyType"] = new JSONData((int)next);
		StartCoroutine (delayRequest (0.1f, request));
		notAllowChangeMoney = true;
		StartCoroutine (enableChangeMoney ());
	}

	IEnumerator enableChangeMoney()
	{
		yield return new WaitForSeconds (0.5f);
		notAllowChangeMoney = false;
	}

	public void OpenRanking()
	{
		PopUpRanking.show(0);
	}
	
	public void OpenInfo()
	{
		PopUpHistory.show(0);
	}
	
	public void OpenHelp()
	{
		
	}
}
