/*
 * Drives the client side of mini poker: it holds the chosen currency and bet option, checks
 * whether a spin may start, sends spin, currency-change and history requests through
 * MiniGameManager and applies the server's replies in OnOperationResponse. Replies update the
 * shared balances in Mine, the jackpot and session labels and the bet buttons on
 * MiniPokerManager.Instance. Spin results are handed to MiniPokerManager to animate. A status
 * field records whether a spin or an auto spin is running, and canRoll blocks currency and bet
 * changes until reset or a join reply returns it to none.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;

public class MiniPokerController : MonoBehaviour, IGame
{
    /// <summary>
    /// Set in Awake to the controller that last awoke; HistoryMiniPoker reads the game code and
    /// current currency through it.
    /// </summary>
    public static MiniPokerController Instance;
    bool isRequest = false;
    bool isAuto;

    public HistoryMiniPoker history;
    public RankMiniPoker rank;
    public HistoryJPMiniPoker jackpot;
    public DragBtRoll drag;

    /// <summary>
    /// none is idle, isRolling means a spin result is playing, isRollAndAuto means one is playing
    /// with the auto toggle on; set by onResultQuayMiniPoker and cleared by reset and
    /// onJoinMiniPoker.
    /// </summary>
    public enum statusRoll
    {
        none,
        isRolling,
        isRollAndAuto,
    }
    statusRoll status;


    /// <summary>
    /// Bet option indices for the first three bet buttons: listMoneyNormal is used for Gold and
    /// listMoneyVip for Zen. Index v costs 1000 * 10^v Gold, so Gold options 0, 1 and 2 cost 1,000,
    /// 10,000 and 100,000.
    /// </summary>
    List<long> listMoneyNormal = new List<long> { 0, 1, 2 };
    List<long> listMoneyVip = new List<long> { 0, 1, 2 };
    public int Code { get; set; }
    public string Name { get; set; }
    public bool Enable { get; set; }
    public int Sort { get; set; }
    /// <summary>
    /// The setter discards its value, so the icon name is fixed.
    /// </summary>
    public string Icon { get { return "icon_game_poker"; } set { } }
    /// <summary>
    /// Jackpot shown for the current currency, set by join, spin and jackpot-update replies.
    /// </summary>
    long tongQuy { get; set; }
    int valueCard1 { get; set; }
    int valueCard2 { get; set; }
    int valueCard3 { get; set; }
    int valueCard4 { get; set; }
    int valueCard5 { get; set; }
    /// <summary>
    /// Last balances read from join, currency-change and spin replies.
    /// </summary>
    long ZenMoney { get; set; }
    long GoldMoney { get; set; }
    public TypeMoney curentTypeMoney { get; set; }
    /// <summary>
    /// Reset sets it to -1; join and currency-change replies set it to 0, the first option.
    /// </summary>
    long curentValueQuay { get; set; }


    public void ShowJpHistory()
    {
        GeneralBoardController.instance.OnJackPotMiniGameClick(GameCode.MINI_POKER);
    }

    public statusRoll getStatus()
    {
        return status;
    }
    public void setStatus(statusRoll _status)
    {
        status = _status;
    }

    /// <summary>
    /// Code identifies this game in every outgoing request and in the join reply's loop over other
    /// games, so it must be set before any of them.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Code = (int)GameCode.MINI_POKER;
    }

    void Start()
    {
    }
    /// <summary>
    /// Each time the object is enabled, the spin state and bet choice are cleared; reset returns at
    /// once if MiniPokerManager.Instance is null.
    /// </summary>
    void OnEnable()
    {
        reset();
    }

    /// <summary>
    /// Compares the balance with the chosen bet's price for the current currency. Every failure
    /// shows a toast and calls reset, which also clears the bet choice and the auto toggle.
    /// Example: Gold with option 1 needs at least 1000 * 10 = 10,000 Gold. A currency other than
    /// Zen or Gold passes.
    /// </summary>
    public bool checkCanRoll()
    {
        if (curentTypeMoney == TypeMoney.Zen)
        {
            if (Mine.Zen > 0)
            {
                // The bet is an option index, -1 when none is chosen; option i costs 100 * 10^i Zen.
                if (curentValueQuay >= 0)
                {
                    // Mathf.Pow works in float and the result is cast to long; for options 0 to 2
                    // this gives exactly 1, 10 and 100.
                    if (Mine.Zen >= 100 * (long)Mathf.Pow(10f, curentValueQuay))
                    {

                        return true;
                    }
                    else
                    {
                        PopupToast.Show(Localization.Get("not_enough_zen_to_spin"));
                        reset();
                        return false;
                    }
                }
                else
                {
                    PopupToast.Show(Localization.Get("not_choose_zen_to_spin"));
                    reset();
                    return false;
                }
            }
            else
            {
                PopupToast.Show(Localization.Get("not_enough_zen_to_play"));
                reset();
                return false;
            }
        }
        else if (curentTypeMoney == TypeMoney.Gold)
        {
            // The Gold path mirrors the Zen path with a base price of 1000 instead of 100.
            if (Mine.Gold > 0)
            {
                if (curentValueQuay >= 0)
                {
                    if (Mine.Gold >= 1000 * (long)Mathf.Pow(10f, curentValueQuay))
                    {
                        return true;
                    }
                    else
                    {
                        PopupToast.Show(Localization.Get("not_enough_gold_to_spin"));
                        reset();
                        return false;
                    }
                }
                else
                {
                    PopupToast.Show(Localization.Get("not_choose_gold_to_spin"));
                    reset();
                    return false;
                }
            }
            else
            {
                PopupToast.Show(Localization.Get("not_enough_gold_to_play"));
                reset();
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Only checks that no spin is running: it returns true just when status is none, and otherwise
    /// shows a toast whose message depends on whether auto is on. Currency switches and bet
    /// selection call it first.
    /// </summary>
    public bool canRoll()
    {
        if (status == statusRoll.isRollAndAuto)
        {
            PopupToast.Show(Localization.Get("cannot_change_while_spin"));
            return false;
        }
        if (status == statusRoll.isRolling)
        {
            PopupToast.Show(Localization.Get("cannot_act_while_spin"));
            return false;
        }
        return true;
    }
    public void ChangeTypeMoney()
    {
        if (canRoll())
        {
            // Asks for the other currency; the reply (ChangeMoneyTypeMinipoker) switches to it.
            TypeMoney otherTypeMoney = curentTypeMoney == TypeMoney.Zen ? TypeMoney.Gold : TypeMoney.Zen;
            Dictionary<byte, object> parameters = new Dictionary<byte, object> { { (byte)ParameterCode.MONEY_TYPE, otherTypeMoney }, { (byte)ParameterCode.GAME_CODE, Code }, { (byte)ParameterCode.SUB_OPERATION_CODE, (int)MiniGameSubOperationCode.ChangeMoneyType } };
            MiniGameManager.SendMessage(parameters);
        }
    }

    /// <summary>
    /// Rebinds the button's click to select this option and writes the option's price on its label;
    /// EventDelegate.Set replaces the earlier handlers, so repeated calls don't stack. E.g. Zen
    /// option 2 shows 100 * 100 = 10,000.
    /// </summary>
    public void btSelectMoney(TypeMoney type, long value, UIButton bt, UILabel lb)
    {
        EventDelegate.Set(bt.onClick, delegate ()
        {
            setCurentValueQuay(value, bt);
        });

        if (type == TypeMoney.Gold)
        {
            lb.text = AppUtils.FormatMoney(1000 * (long)Mathf.Pow(10f, value), true);
        }
        else if (type == TypeMoney.Zen)
        {
            lb.text = AppUtils.FormatMoney(100 * (long)Mathf.Pow(10f, value), true);
        }
    }

    /// <summary>
    /// While a spin runs, canRoll refuses with a toast and the bet stays unchanged.
    /// </summary>
    public void setCurentValueQuay(long value, UIButton bt)
    {
        if (canRoll())
        {
            curentValueQuay = value;
        }
    }

    //IGAME
    public void OnEvent(EventData photonEvent)
    {
    }

    /// <summary>
    /// Dispatches server replies by sub-operation code; nearly every branch ends by hiding the
    /// loading popup.
    /// </summary>
    public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse)
    {
        switch (subOperationCode)
        {
            case (int)MiniGameSubOperationCode.ConnectMiniPokerServer:
                // Joining mini poker first closes every other registered mini game. This board is
                // then moved back to the origin, since OnCloseGame may have parked it at (10000,
                // 10000) during an auto spin.
                foreach (IGame item in MiniGameManager.Instance.Games.Values)
                {
                    if (item.Code != Code)
                        item.OnCloseGame();
                }
                isRequest = false;
                MiniGameManager.Instance.ShowGameBoard((GameCode)Code);
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                if (!gameObject.activeSelf)
                    gameObject.SetActive(true);

                // The reply is applied after SetActive(true), so the reset run by OnEnable happens
                // first and does not undo the bet setup in onJoinMiniPoker.
                onJoinMiniPoker(operationResponse);
                PopupLoading.Hide();
                break;

            case (int)SubOperationCode.ROLL_MINIPOKER:
                isRequest = false;
                onResultQuayMiniPoker(operationResponse);
                PopupLoading.Hide();
                break;
            // Both replies end any spin state through reset, which also clears the chosen bet.
            case (int)SubOperationCode.UPDATE_GAME_CODE_MINIPOKER:
                isRequest = false;
                reset();
                PopupLoading.Hide();
                break;
            case (int)MiniGameSubOperationCode.CHECK_INFOR:
                isRequest = false;
                reset();
                PopupLoading.Hide();
                break;
            case (int)MiniGameSubOperationCode.UpdateGoldMinipoker:
                onUpdateQuyThuong(operationResponse);
                PopupLoading.Hide();
                break;
            case (int)MiniGameSubOperationCode.ChangeMoneyTypeMinipoker:
                // The reply carries the Gold and Zen jackpots under keys 1 and 2, the Gold and Zen
                // balances under keys 3 and 4 and the new currency under key 5. The bet goes back
                // to option 0.
                curentValueQuay = 0;
                long _GoldJackpot = (long)operationResponse[(byte)1];
                long _ZenJackpot = (long)operationResponse[(byte)2];
                ZenMoney = (long)operationResponse[(byte)4];
                GoldMoney = (long)operationResponse[(byte)3];
                PanelTop.Instance.lblBalanceZen.text = AppUtils.FormatMoney(ZenMoney);
                PanelTop.Instance.lblBalanceCoin.text = AppUtils.FormatMoney(GoldMoney);
                curentTypeMoney = (TypeMoney)operationResponse[(byte)5];
                // Both shared balances are replaced here, whereas a spin reply adjusts only the
                // balance of its own currency.
                Mine.Gold = GoldMoney;
                Mine.Zen = ZenMoney;
                if (curentTypeMoney == TypeMoney.Gold)
                {
                    MiniPokerManager.Instance.txTongQuy.text = AppUtils.FormatMoney(_GoldJackpot);
                    PanelTop.Instance.lblBalanceCoin.text = AppUtils.FormatMoney(GoldMoney);
                    MiniPokerManager.Instance.sprBtTypeMoney.spriteName = "_0004_xu";
                    MiniPokerManager.Instance.PrizeMoneyIcon.spriteName = "_0004_xu";
                    // The first bet button is toggled on and the rest off, then each is rebound to
                    // its option and relabelled with Gold prices.
                    for (int i = 0; i < MiniPokerManager.Instance.listBtSelectMoney.Length; i++)
                    {
                        if (i == 0)
                        {
                            setCurentValueQuay(listMoneyNormal[i], MiniPokerManager.Instance.listBtSelectMoney[i]);
                            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(true, true);
                        }
                        else
                        {
                            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(false, true);
                        }
                        btSelectMoney(curentTypeMoney, listMoneyNormal[i], MiniPokerManager.Instance.listBtSelectMoney[i], MiniPokerManager.Instance.listLableValueMoney[i]);
                    }
                }
                else
                {
                    MiniPokerManager.Instance.sprBtTypeMoney.spriteName = "_0003_gem";
                    MiniPokerManager.Instance.PrizeMoneyIcon.spriteName = "_0003_gem";
                    MiniPokerManager.Instance.txTongQuy.text = AppUtils.FormatMoney(_ZenJackpot);
                    PanelTop.Instance.lblBalanceZen.text = AppUtils.FormatMoney(ZenMoney);
                    for (int i = 0; i < MiniPokerManager.Instance.listBtSelectMoney.Length; i++)
                    {
                        if (i == 0)
                        {
                            setCurentValueQuay(listMoneyVip[i], MiniPokerManager.Instance.listBtSelectMoney[i]);
                            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(true, true);
                        }
                        else
                        {
                            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(false, true);
                        }
                        btSelectMoney(curentTypeMoney, listMoneyVip[i], MiniPokerManager.Instance.listBtSelectMoney[i], MiniPokerManager.Instance.listLableValueMoney[i]);
                    }
                }
                PopupLoading.Hide();
                break;
            // History, rank and jackpot replies all read their rows from the HISTORY key; when
            // that key is missing, the panel is left as it was.
            case (int)MiniGameSubOperationCode.GetHistoryMinipoker:
                if (operationResponse.Parameters.ContainsKey((byte)GameParamaterCode.HISTORY))
                {
                    object[][] data = (object[][])operationResponse[(byte)GameParamaterCode.HISTORY];
                    history.ShowHistory(data);
                }
                PopupLoading.Hide();
                break;
            case (int)MiniGameSubOperationCode.GetRankMinipoker:
                if (operationResponse.Parameters.ContainsKey((byte)GameParamaterCode.HISTORY))
                {
                    object[][] data = (object[][])operationResponse[(byte)GameParamaterCode.HISTORY];
                    rank.gameObject.SetActive(true);
                    rank.loadItemsRank(data);
                }
                PopupLoading.Hide();
                break;
            case (int)MiniGameSubOperationCode.GetJpHistoryMinipoker:
                if (operationResponse.Parameters.ContainsKey((byte)GameParamaterCode.HISTORY))
                {
                    object[][] data = (object[][])operationResponse[(byte)GameParamaterCode.HISTORY];
                    jackpot.gameObject.SetActive(true);
                    jackpot.loadItemsJackPot(data);
                }
                PopupLoading.Hide();
                break;
        }
    }
    /// <summary>
    /// Applies a jackpot update only when its currency (key 3) matches the selected one; key 2
    /// holds the Zen jackpot and key 1 the Gold one.
    /// </summary>
    public void onUpdateQuyThuong(OperationResponse operationResponse)
    {
        TypeMoney _Type = (TypeMoney)operationResponse[(byte)3];
        if (_Type == curentTypeMoney)
        {
            if (_Type == TypeMoney.Zen)
            {
                tongQuy = (long)operationResponse[(byte)2];
            }
            else
            {
                tongQuy = (long)operationResponse[(byte)1];
            }
            MiniPokerManager.Instance.txTongQuy.text = AppUtils.FormatMoney(tongQuy);
        }
    }

    /// <summary>
    /// Join reply: key 2 is the Zen balance, key 3 the Gold balance, key 4 the currency and key 5
    /// the session number. The jackpot comes from key 1 for Zen or key 6 for Gold; if that key is
    /// absent, tongQuy keeps its previous value.
    /// </summary>
    public void onJoinMiniPoker(OperationResponse operationResponse)
    {
        ZenMoney = (long)operationResponse[(byte)2];
        GoldMoney = (long)operationResponse[(byte)3];
        curentValueQuay = 0;
        curentTypeMoney = (TypeMoney)operationResponse[(byte)4];
        Mine.Zen = ZenMoney;
        Mine.Gold = GoldMoney;
        // Status is set to none before the bet buttons are set up, so the canRoll check inside
        // setCurentValueQuay passes.
        setStatus(statusRoll.none);
        if (curentTypeMoney == TypeMoney.Zen)
        {
            if (operationResponse.Parameters.ContainsKey((byte)1))
            {
                tongQuy = (long)operationResponse[(byte)1];
            }
        }
        else if (curentTypeMoney == TypeMoney.Gold)
        {
            if (operationResponse.Parameters.ContainsKey((byte)6))
            {
                tongQuy = (long)operationResponse[(byte)6];
            }
        }
        MiniPokerManager.Instance.txTongQuy.text = AppUtils.FormatMoney(tongQuy);
        // Read as a long and appended to the localized "phien_" text; the spin reply writes the
        // same label from key 10.
        long Phien = (long)operationResponse[(byte)5];
        MiniPokerManager.Instance.txPhien.text = Localization.Get("phien_") + Phien.ToString();

        if (curentTypeMoney == TypeMoney.Gold)
        {
            MiniPokerManager.Instance.PrizeMoneyIcon.spriteName = "gold";
            MiniPokerManager.Instance.sprBtTypeMoney.spriteName = "gold";
            for (int i = 0; i < MiniPokerManager.Instance.listBtSelectMoney.Length; i++)
            {
                // Buttons and toggles are re-enabled here because a spin reply disables them.
                MiniPokerManager.Instance.listBtSelectMoney[i].enabled = true;
                MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().enabled = true;
                if (i == 0)
                {
                    setCurentValueQuay(listMoneyNormal[i], MiniPokerManager.Instance.listBtSelectMoney[i]);
                    MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(true, true);
                }
                else
                {
                    MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(false, true);
                }
                btSelectMoney(curentTypeMoney, listMoneyNormal[i], MiniPokerManager.Instance.listBtSelectMoney[i], MiniPokerManager.Instance.listLableValueMoney[i]);
            }
        }
        else
        {
            MiniPokerManager.Instance.PrizeMoneyIcon.spriteName = "zen";
            MiniPokerManager.Instance.sprBtTypeMoney.spriteName = "zen";
            for (int i = 0; i < MiniPokerManager.Instance.listBtSelectMoney.Length; i++)
            {
                MiniPokerManager.Instance.listBtSelectMoney[i].enabled = true;
                MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().enabled = true;
                if (i == 0)
                {
                    setCurentValueQuay(listMoneyVip[i], MiniPokerManager.Instance.listBtSelectMoney[i]);
                    MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(true, true);
                }
                else
                {
                    MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(false, true);
                }
                btSelectMoney(curentTypeMoney, listMoneyVip[i], MiniPokerManager.Instance.listBtSelectMoney[i], MiniPokerManager.Instance.listLableValueMoney[i]);
            }
        }
    }

    /// <summary>
    /// Spin reply: checks the result type, applies balances and jackpot, locks the spin and bet
    /// buttons, records whether auto is on, then passes the results and amounts to
    /// MiniPokerManager.startResult to play. A NONE result shows a fixed toast and returns before
    /// any state changes.
    /// </summary>
    public void onResultQuayMiniPoker(OperationResponse operationResponse)
    {
        TypeMiniPoker _TypeResult = (TypeMiniPoker)operationResponse[(byte)3];


        if (_TypeResult == TypeMiniPoker.NONE)
        {
            PopupToast.Show("Lỗi tham số !");
            return;
        }

        // Key 1 holds the result values as int[] and is passed unchanged to startResult.
        int[] _ListResult = (int[])operationResponse[(byte)1];
        TypeMoney _Type = (TypeMoney)operationResponse[(byte)4];
        GoldMoney = (long)operationResponse[(byte)9];
        ZenMoney = (long)operationResponse[(byte)5];
        long prizeTotal = 0;
        // Subtracted from the reported balance of the reply's currency to set the local balance;
        // e.g. reported Zen 5,000 and _money 500 leave Mine.Zen at 4,500. The other currency's
        // balance in Mine is not touched.
        long _money = (long)operationResponse[(byte)6];
        long _GoldJackpot = (long)operationResponse[(byte)7];
        long _ZenJackpot = (long)operationResponse[(byte)8];
        // Key 11 is optional; prizeTotal stays 0 without it.
        if (operationResponse.Parameters.ContainsKey((byte)11))
        {
            prizeTotal = (long)operationResponse[(byte)11];
        }
        string moneyTypeString = "";

        long Phien = (long)operationResponse[(byte)10];
        MiniPokerManager.Instance.txPhien.text = Localization.Get("phien_") + Phien.ToString();

        if (_Type == TypeMoney.Zen)
        {
            moneyTypeString = AppUtils.FormatMoney(_ZenJackpot);
            tongQuy = _ZenJackpot;
            Mine.Zen = ZenMoney - _money;
        }
        else
        {
            moneyTypeString = AppUtils.FormatMoney(_GoldJackpot);
            tongQuy = _GoldJackpot;
            Mine.Gold = GoldMoney - _money;
        }
        // startQuay makes btQuay refuse further spins until reset or OnCloseGame sets it back to
        // false.
        MiniPokerManager.Instance.startQuay = true;
        MiniPokerManager.Instance.btQuay.enabled = false;
        // The auto toggle's value when the reply arrives decides the status, and isRollAndAuto
        // later makes OnCloseGame park the board off-screen instead of resetting the round.
        if (MiniPokerManager.Instance.objAuto.gameObject.GetComponent<UIToggle>().value)
        {
            setStatus(statusRoll.isRollAndAuto);
        }
        else
        {
            setStatus(statusRoll.isRolling);
        }
        // Bet buttons and their toggles stay disabled for the spin; reset and the join reply
        // enable them again.
        for (int i = 0; i < MiniPokerManager.Instance.listBtSelectMoney.Length; i++)
        {
            MiniPokerManager.Instance.listBtSelectMoney[i].enabled = false;
            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().enabled = false;
        }

        // The coroutine runs on this controller, so Unity stops it if this object is deactivated.
        StartCoroutine(MiniPokerManager.Instance.changeSprBgRoll(MiniPokerManager.Instance.sprBgRoll));
        MiniPokerManager.Instance.txToast.text = "";
        MiniPokerManager.Instance.startResult(_ListResult, _TypeResult, _money, moneyTypeString, ZenMoney, GoldMoney, prizeTotal);
    }

    /// <summary>
    /// Returns to idle: unlocks the spin button, sets status to none, turns the auto toggle off,
    /// sets the bet to -1 and re-enables and deselects every bet button.
    /// </summary>
    public void reset()
    {
        if (MiniPokerManager.Instance == null)
            return;

        MiniPokerManager.Instance.startQuay = false;
        MiniPokerManager.Instance.btQuay.enabled = true;
        setStatus(statusRoll.none);
        // The second argument to UIToggle.Set tells NGUI to notify listeners, so handlers on these
        // toggles run as they are cleared.
        MiniPokerManager.Instance.objAuto.gameObject.GetComponent<UIToggle>().Set(false, true);
        curentValueQuay = -1;
        for (int i = 0; i < MiniPokerManager.Instance.listBtSelectMoney.Length; i++)
        {
            MiniPokerManager.Instance.listBtSelectMoney[i].enabled = true;
            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().enabled = true;
            MiniPokerManager.Instance.listBtSelectMoney[i].GetComponent<UIToggle>().Set(false, true);
        }
    }

    /// <summary>
    /// Spin button handler, refused with a toast while startQuay is true. drag.Instance.Roll() runs
    /// before the bet check, so it runs even when no bet is chosen and no request is sent.
    /// </summary>
    public void btQuay()
    {
        if (!MiniPokerManager.Instance.startQuay)
        {
            drag.Instance.Roll();
            // curentValueQuay is -1 after a reset until a bet is chosen; checkCanRoll is not called
            // on this path.
            if (curentValueQuay >= 0)
            {
                // MONEY carries the bet option index, not an amount; with Gold option 2 it is 2,
                // which prices at 100,000 Gold.
                Dictionary<byte, object> parameters = new Dictionary<byte, object> { { (byte)ParameterCode.MONEY_TYPE, curentTypeMoney }, { (byte)ParameterCode.MONEY, curentValueQuay }, { (byte)ParameterCode.GAME_CODE, Code }, { (byte)ParameterCode.SUB_OPERATION_CODE, (int)MiniGameSubOperationCode.RollMoupan } };
                MiniGameManager.SendMessage(parameters);
            }
            else
            {
                PopupToast.Show(Localization.Get("not_choose_money"));
            }
        }
        else
        {
            PopupToast.Show(Localization.Get("not_spin_done"));
        }

    }

    /// <summary>
    /// Called on every other game when one joins (see the ConnectMiniPokerServer case). During an
    /// auto spin the board is moved to (10000, 10000) and keeps its state. Otherwise an inactive
    /// board returns early without hiding anything, and an active one has its round reset. Both
    /// paths that reach the end hide the game board.
    /// </summary>
    public void OnCloseGame()
    {
        if (Instance == null)
        {
            return;
        }
        if (Instance.getStatus() == MiniPokerController.statusRoll.isRollAndAuto)
        {
            gameObject.transform.localPosition = new Vector3(10000, 10000, 0);
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            MiniPokerManager.Instance.resetMiniPoker();
            MiniPokerManager.Instance.startQuay = false;
        }
        MiniGameManager.Instance.HideGameBoard((GameCode)Code);
    }



}
