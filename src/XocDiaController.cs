/*
 * Runs the client side of a betting table for the game code XOC_DIA. Server messages arrive
 * through onTurn, which first passes them to the raw "bet" handler and then switches on the JSON
 * "codeRun" value. "gameState" messages move through the XocDiaState steps, and each step turns
 * the HuyCuocBtn, DatX2Btn and DatLaiBtn buttons on or off, drives the BatDia animations and
 * updates BetSlots. The player's actions (CancelBet, ReBet, BetX2, RegisterDealer, CancelDealer)
 * are checked against gameState and dealerId, and most of them send a request whose reply comes
 * back through onTurn. Steps that span several stages, such as table rebuild, slot buying and
 * match payout, run as coroutines that spread their work over frames and timed waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.Games;

public class XocDiaController : BaseBoardController {
    /// <summary>
    /// Singleton set in Awake and cleared in OnDestroy; IsBetState reads gameState through this
    /// field rather than through this, so it needs a live instance.
    /// </summary>
    public static XocDiaController Instance;
    public BatDiaController BatDia;
    public BetSlot[] BetSlots;
    public XocDiaState gameState;
    /// <summary>
    /// Chip denominations by CoinBtn index; updateTable replaces this array with the server's
    /// "coinValue" list.
    /// </summary>
    public long[] CoinValue = new long[] { 1000, 5000, 10000, 50000, 100000 };
    public CoinController[] CoinBtn;
    public UIButton HuyCuocBtn;
    public UIButton HuyCaiBtn;
    public UIButton DatLaiBtn;
    public UIButton DatX2Btn;
    public UIButton DealerBtn;
    /// <summary>
    /// The one chip shown as active; SelectCoin copies its Amount and Index into every BetSlot.
    /// </summary>
    CoinController currentCoinSelected;
    public HistoryController HistoryController;
    public XocdiaTutorial Tutorial;
    public GameObject HistoryObj;
    /// <summary>
    /// Set back to true on each disable and cleared by onBoardInfosResponse once the local player
    /// is seated at the board.
    /// </summary>
    private bool checkTutorial = true;
    /// <summary>
    /// Id of the current dealer, or -1 when there is none; only setDealer writes it, and
    /// CurrentPlayerIsDealer compares it with Mine.Id.
    /// </summary>
    private int dealerId = -1;
    private void Awake() {
        Instance = this;
        GameId = GameCode.XOC_DIA;
    }

    protected override void init() {
        base.init();
        Inited = true;
    }

    void OnDestroy() {
        Instance = null;
    }

    /// <summary>
    /// The ready button is hidden by a coroutine one frame later, and any win highlight left on the
    /// slots is cleared.
    /// </summary>
    void OnEnable() {
        StartCoroutine(DisableBtnReady());
        GeneralBoardController.HideJackPot();
        for (int i = 0, imax = BetSlots.Length; i < imax; i++) {
            BetSlots[i].SetWin(false);
        }
    }
    /// <summary>
    /// Undoes DisableBtnReady: the ready button goes back to the origin from y = 10000 and is shown
    /// again, and every slot is reset.
    /// </summary>
    void OnDisable() {
        GeneralBoardController.btnReady.transform.localPosition = Vector3.zero;
        GeneralBoardController.btnReady.SetActive(true);
        GeneralBoardController.ShowJackPot();
        checkTutorial = true;
        foreach (var slot in BetSlots) {
            slot.Reset();
        }
    }

    public void ShowHistory() {
        HistoryObj.SetActive(true);
    }

    public void HideHistory() {
        HistoryObj.SetActive(false);
    }

    /// <summary>
    /// Deactivates the previous chip before activating the new one, so only one chip looks
    /// selected. Every slot then holds the chosen chip's amount and type.
    /// </summary>
    public void SelectCoin(CoinController cc) {
        if (currentCoinSelected != null) {
            currentCoinSelected.Deactive();
        }
        currentCoinSelected = cc;
        cc.Active();
        foreach (var slot in BetSlots) {
            slot.Amount = cc.Amount;
            slot.CurrentChipType = cc.Index;
        }
    }

    /// <summary>
    /// Waits one frame, hides the ready button and moves it far off screen, then selects the first
    /// chip, so CoinBtn must hold at least one entry.
    /// </summary>
    IEnumerator DisableBtnReady() {
        yield return 0;
        GeneralBoardController.btnReady.SetActive(false);
        GeneralBoardController.btnReady.transform.localPosition = new Vector3(0, 10000, 0);
        SelectCoin(CoinBtn[0]);
    }

    /// <summary>
    /// Resets the board when board info arrives. All slots are enabled, owner and dealer marks are
    /// cleared, history is emptied, the state goes back to Empty, the bat is reset and the three
    /// bet buttons are turned off.
    /// </summary>
    public override void onBoardInfosResponse(OperationResponse operation_response) {
        base.onBoardInfosResponse(operation_response);
        for (int i = 0; i < BetSlots.Length; i++) {
            BetSlots[i].SetSlotEnable(true);
        }
        // Stays true unless one of the listed players has the local player's id.
        bool isWatching = true;
        for (int i = 0, imax = ListPlayers.Count; i < imax; i++) {
            var p = ListPlayers[i];
            if (p != null) {
                p.setOwner(false);
                ((XocDiaPlayerController)p).SetDealer(false);

                if (Mine.Id == p.Id) {
                    isWatching = false;
                }
            }
        }
        HistoryController.ClearHistory();
        gameState = XocDiaState.Empty;
        BatDia.Reset();
        HuyCuocBtn.isEnabled = false;
        DatX2Btn.isEnabled = false;
        DatLaiBtn.isEnabled = false;
        // Clears the flag only once per enable cycle, and only for a seated player.
        if (!isWatching && checkTutorial) {
            checkTutorial = false;
        }
    }

    /// <summary>
    /// Betting is open in Bet and in PostDealerSellSlot; onTurn's PostDealerSellSlot case also
    /// falls through into the Bet case.
    /// </summary>
    public bool IsBetState() {
        return Instance.gameState == XocDiaState.Bet || Instance.gameState == XocDiaState.PostDealerSellSlot;
    }
    /// <summary>
    /// The button is turned off even when no request is sent; the server's "cancelBet" reply then
    /// updates the slots and the balance.
    /// </summary>
    public void CancelBet() {
        HuyCuocBtn.isEnabled = false;
        if (IsBetState() && !CurrentPlayerIsDealer()) {
            NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "cancelBet" } } });
        }
    }

    /// <summary>
    /// The server's "cancelDealer" reply shows either a popup or the error text.
    /// </summary>
    public void CancelDealer() {
        HuyCaiBtn.isEnabled = false;
        if (CurrentPlayerIsDealer()) {
            NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "cancelDealer" } } });
        }
    }

    /// <summary>
    /// Walks the slots in array order and takes each slot's last bet off the shown balance before
    /// rebetting it. The first slot the player can't afford stops the loop, so later slots are
    /// skipped even when affordable. Example: balance 12000 with last bets 5000, 10000 and 2000
    /// rebets only the first slot, since 10000 &gt; 7000 ends the loop.
    /// </summary>
    public void ReBet() {
        BasePlayerController p = getPlayerById(Mine.Id);
        DatLaiBtn.isEnabled = false;
        if (p != null && IsBetState() && !CurrentPlayerIsDealer()) {
            foreach (var slot in BetSlots) {
                if (p.Balance >= slot.GetLastPlayerBetAmount()) {
                    p.Balance -= slot.GetLastPlayerBetAmount();
                    p.setBalance(p.Balance);
                    slot.Rebet();
                } else {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Doubles each slot's current bet: what the player has on the slot is bet again and taken
    /// off the shown balance.
    /// </summary>
    public void BetX2() {
        // A slot already at its per-user maximum is skipped but doesn't stop the loop. Only a slot
        // the balance can't cover ends it. Example: balance 8000 with bets 3000 (at max), 4000 and
        // 6000 skips the first slot, doubles the second (balance 4000) and stops at the third.
        BasePlayerController p = getPlayerById(Mine.Id);
        DatX2Btn.isEnabled = false;
        if (p != null && IsBetState() && !CurrentPlayerIsDealer()) {
            foreach(var slot in BetSlots) {
                if(p.Balance >= slot.GetUserBetAmount()) {
                    if (slot.IsLessThanMaxPerUser()) {
                        p.Balance -= slot.GetUserBetAmount();
                        p.setBalance(p.Balance);
                        slot.BetX2();
                    }
                } else {
                    break;
                }
            }
        }
        // The button was turned off above and comes back through this coroutine, whether or not
        // any slot was doubled.
        StartCoroutine(ReenableBetX2());
    }

    /// <summary>
    /// Turns DatX2Btn back on after 0.5 s, but only if betting is still open and the local player
    /// hasn't become the dealer in the meantime.
    /// </summary>
    IEnumerator ReenableBetX2() {
        yield return new WaitForSeconds(0.5f);
        if (IsBetState() && !CurrentPlayerIsDealer()) {
            DatX2Btn.isEnabled = true;
        }
    }

    /// <summary>
    /// With no dealer (dealerId -1) this is false, unless Mine.Id is itself -1.
    /// </summary>
    public bool CurrentPlayerIsDealer() {
        return dealerId == Mine.Id;
    }

    /// <summary>
    /// Rebuilds the whole table from a "tableInfo" snapshot in stages split by one-frame yields.
    /// First come the state, countdown, slot clearing and dealer; next the coin values and the
    /// per-slot totals and per-user maximums; next the local player's bets per slot and any shown
    /// chips; last a history request.
    /// </summary>
    IEnumerator updateTable(ResponseBase response) {
        JSONArray slots = response.Data["slots"].AsArray;
        JSONArray coinValue = response.Data["coinValue"].AsArray;
        JSONArray betDetails = response.Data["betDetails"].AsArray;
        int dId = response.Data["dealer"].AsInt;

        JSONArray chips = response.Data["chips"].AsArray;
        XocDiaState _gameState = (XocDiaState)response.Data["gameState"].AsInt;
        // The time is read as a float and truncated, so 7.9 becomes 7; zero or less starts no
        // countdown.
        int time = (int)response.Data["time"].AsFloat;
        if (time > 0) {
            BatDia.StartCountDown(time);
        }
        // gameState must be set before setDealer, because setDealer checks for PostBet.
        gameState = _gameState;
        for (int i = 0; i < BetSlots.Length; i++) {
            BetSlots[i].ClearSlot();
        }
        setDealer(dId);
        yield return 0;

        // The array takes the server's length. Buttons past that length keep their old value, and
        // values past CoinBtn's length are stored but get no button.
        CoinValue = new long[coinValue.Count];
        for (int i = 0; i < CoinValue.Length; i++) {
            CoinValue[i] = long.Parse(coinValue[i]);
            if(CoinBtn.Length> i) {
                CoinBtn[i].SetValue(CoinValue[i]);
            }
        }
        // Reselecting the first chip pushes its updated Amount into every slot.
        SelectCoin(CoinBtn[0]);

        for (int i = 0; i < slots.Count; i++) {
            JSONClass slot = slots[i].AsObject;
            // slotId indexes BetSlots directly; an out-of-range id throws, and the exception ends
            // this coroutine before the later stages run.
            BetSlot bs = BetSlots[slot["slotId"].AsInt];
            bs.SetTotalBet(long.Parse(slot["totalBet"]));
            bs.MaxBetPerUser = long.Parse(slot["max"]);
        }
        yield return 0;
        for (int i = 0; i < betDetails.Count; i++) {
            JSONClass o = betDetails[i].AsObject;
            BetSlot bs = BetSlots[o["slotId"].AsInt];
            bs.SetBet(o["uid"].AsInt, long.Parse(o["bet"]));
        }
        // When the snapshot carries chips, the bat shows them and opens at once instead of running
        // the open animation.
        if (chips.Count > 0) {
            BatDia.SetChip(chips);
            BatDia.ForceOpenBat();
        }
        yield return 0;
        // The reply is handled by the "getHistory" case in onTurn.
        NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "getHistory" } } });
    }

    /// <summary>
    /// Clears the dealer mark on every player (each must be a XocDiaPlayerController), then stores
    /// the new id. With no dealer, DealerBtn is shown and enabled outside PostBet, and HuyCaiBtn
    /// and board ownership are turned off. Otherwise DealerBtn is hidden, the dealer's player gets
    /// the mark if seated, and HuyCaiBtn is enabled only for the local dealer outside PostBet.
    /// </summary>
    void setDealer(int dId) {
        foreach (var player in ListPlayers) {
            XocDiaPlayerController p1 = (XocDiaPlayerController)player;
            p1.SetDealer(false);
        }
        dealerId = dId;
        if (dealerId == -1) {
            if(gameState != XocDiaState.PostBet) {
                DealerBtn.gameObject.SetActive(true);
                DealerBtn.isEnabled = true;
            }
            HuyCaiBtn.isEnabled = false;
            Mine.IsBoardOwner = false;
        } else {
            DealerBtn.gameObject.SetActive(false);
            BasePlayerController p = getPlayerById(dealerId);
            if (p != null) {
                XocDiaPlayerController p1 = (XocDiaPlayerController)p;
                p1.SetDealer(true);
            }
            if (gameState != XocDiaState.PostBet) {
                HuyCaiBtn.isEnabled = CurrentPlayerIsDealer();
            }
            if (CurrentPlayerIsDealer()) {
                Mine.IsBoardOwner = true;
            }
        }
    }

    // Some special response from server, that is not in a JSON type
    bool handleRawBetResponse(OperationResponse operation_response) {
        // Parameters are read by byte keys 1 to 10 with exact casts; a missing key or a different
        // boxed type throws outside the try blocks. Every path returns false, so onTurn goes on to
        // the JSON check afterward.
        if (operation_response[(byte)1] is string) {
            string cmd = (operation_response[(byte)1] as string);
            if (cmd.Equals("bet"))
            {
                bool isBet = (bool)operation_response[(byte)2];
                int uid = (int)operation_response[(byte)3];
                int slotId = (int)operation_response[(byte)4];
                long amount = (long)operation_response[(byte)5];
                long userBet = (long)operation_response[(byte)6];
                long totalBet = (long)operation_response[(byte)7];

                long userBalance = (long)operation_response[(byte)8];
                long extraValue1 = (long)operation_response[(byte)9];
                long extraValue2 = (long)operation_response[(byte)10];

                // Accepted bet: cancel and double are enabled for everyone but the dealer, and
                // rebet is locked. The local player's bet is set directly, while another player's
                // chip flies from their avatar. That flight, and that player's balance update,
                // happen only if the player is found.
                if (isBet)
                {
                    HuyCuocBtn.isEnabled = !CurrentPlayerIsDealer();
                    DatX2Btn.isEnabled = !CurrentPlayerIsDealer();
                    DatLaiBtn.isEnabled = false;
                    try
                    {
                        BasePlayerController p = getPlayerById(uid);
                        if (uid == Mine.Id)
                        {
                            BetSlots[slotId].SetUserBet(userBet);
                            if (p != null)
                            {
                                p.setBalance(userBalance);
                            }
                        }
                        else
                        {
                            if (p != null)
                            {
                                BetSlots[slotId].PlayerBet(p.Avatar.transform.position, uid, amount);
                                p.setBalance(userBalance);
                            }
                        }
                        BetSlots[slotId].SetTotalBet(totalBet);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                }
                else
                {
                    // Rejected bet: the server's values for the user's bet, the slot total and the
                    // balance are applied without any chip animation.
                    try
                    {
                        if (uid == Mine.Id)
                        {
                            BetSlots[slotId].SetUserBet(userBet);
                        }
                        BetSlots[slotId].SetTotalBet(totalBet);
                        BasePlayerController p = getPlayerById(uid);
                        if (p != null)
                        {
                            p.setBalance(userBalance);
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError(ex);
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Messages that are not JSON are dropped after the raw handler has run.
    /// </summary>
    public override void onTurn(OperationResponse operation_response) {
        if (handleRawBetResponse(operation_response)) {

            return;
        }
        if (!NetworkSender.IsJsonMessage(operation_response)) {
            return;
        }
        ResponseBase response = NetworkSender.GetResponse(operation_response);
        int reqId = response.Data["reqId"].AsInt;
        string codeRun = response.Data["codeRun"];
        switch (codeRun) {
            // Both coroutines start in the same frame. DisableBtnReady selects the first chip
            // after one frame, and updateTable selects it again once the new coin values are in
            // place.
            case "tableInfo":
                StartCoroutine(updateTable(response));
                StartCoroutine(DisableBtnReady());
                break;
            case "gameState":
                gameState = (XocDiaState)response.Data["gameState"].AsInt;
                int time = (int)response.Data["time"].AsFloat;
                if (time > 0) {
                    // Any positive time restarts the bat countdown for whichever state follows.
                    BatDia.StartCountDown(time);
                }
                switch (gameState) {
                    case XocDiaState.Empty:
                        break;
                    // A new round begins: the bat is restored, the bet buttons are locked, every
                    // slot is enabled and the dealer is reread. A bad dealer field is logged and
                    // skipped.
                    case XocDiaState.PreShakeDish:
                        BatDia.RestoreBat();
                        HuyCuocBtn.isEnabled = false;
                        DatX2Btn.isEnabled = false;
                        DatLaiBtn.isEnabled = false;
                        for (int i = 0; i < BetSlots.Length; i++) {
                            BetSlots[i].SetSlotEnable(true);
                        }
                        try {
                            int d = response.Data["dealer"].AsInt;
                            setDealer(d);
                        } catch (System.Exception) {
                            Debug.LogError("Error while setting dealer");
                        }
                        break;
                    case XocDiaState.ShakeDish:
                        BatDia.ShakeBatProcedure();
                        break;
                    case XocDiaState.PostShakeDish:
                        break;
                    case XocDiaState.PreBet:
                        // With no dealer, every slot from index 2 up is disabled, so only the
                        // first two take bets. Example: six slots leaves 0 and 1 open and disables
                        // 2 to 5.
                        if (dealerId < 0) {
                            for (int i = 2; i < BetSlots.Length; i++) {
                                BetSlots[i].SetSlotEnable(false);
                            }
                        }
                        break;
                    // Sold slots are disabled and every buy and sell button is hidden. Chips on
                    // refunded slots go back and balances are updated, then the Bet case below
                    // runs too.
                    case XocDiaState.PostDealerSellSlot:
                        for (int i = 0; i < BetSlots.Length; i++) {
                            if (BetSlots[i].isSold) {
                                BetSlots[i].SetSlotEnable(false);
                            }
                            BetSlots[i].DisableBuySellBtn();
                        }
                        JSONArray refundSlots = response.Data["refundSlot"].AsArray;
                        for (int i = 0, imax = refundSlots.Count; i < imax; i++) {
                            JSONClass r = refundSlots[i].AsObject;
                            int slotId = r["slotId"].AsInt;
                            BetSlots[slotId].ReturnChipToPlayer();
                        }
                        JSONArray moneyUpdate = response.Data["moneyUpdate"].AsArray;
                        updateUserMoney(moneyUpdate);
                        goto case XocDiaState.Bet;
                    case XocDiaState.Bet:
                        // The dealer can't use any bet button. For others, rebet opens as soon as
                        // one slot reports CanRebet.
                        if (CurrentPlayerIsDealer()) {
                            HuyCuocBtn.isEnabled = false;
                            DatX2Btn.isEnabled = false;
                            DatLaiBtn.isEnabled = false;
                        } else {
                            HuyCuocBtn.isEnabled = false;
                            DatX2Btn.isEnabled = false;
                            foreach (var slot in BetSlots) {
                                if (slot.CanRebet()) {
                                    DatLaiBtn.isEnabled = true;
                                    break;
                                }
                            }
                        }
                       break;
                    // Betting closes, the dealer is refreshed, and every slot stores its player
                    // bet amount.
                    case XocDiaState.PostBet:
                        HuyCuocBtn.isEnabled = false;
                        DatX2Btn.isEnabled = false;
                        DatLaiBtn.isEnabled = false;
                        int dealer = response.Data["dealer"].AsInt;
                        setDealer(dealer);
                        foreach(var slot in BetSlots) {
                            slot.SavePlayerBetAmount();
                        }
                        break;
                    case XocDiaState.PreDealerSellSlot:
                        break;
                    // Only the dealer gets a sell button, and only on slots holding bets. The sold
                    // and unbought flags are cleared on every slot, ready for "sellSlot" replies.
                    case XocDiaState.DealerSellSlot:
                        for (int i = 0; i < BetSlots.Length; i++) {
                            if (CurrentPlayerIsDealer() && BetSlots[i].TotalBet > 0) {
                                BetSlots[i].EnableSellBtn();
                            }
                            BetSlots[i].noOneBuyThisSlot = false;
                            BetSlots[i].isSold = false;
                        }
                        break;
                    case XocDiaState.PreOpenDish:
                        // Each key in "keys" is a player id and also looks up that player's entry
                        // in "amounts". The local player's own bet on the affected slot is
                        // replaced, and every listed player's amount goes through FakeBalance
                        // before the slot total and balances are set.
                        if (response.Data["hasBalance"].AsBool) {
                            JSONClass balanceResult = response.Data["balanceResult"].AsObject;
                            int slotBalance = balanceResult["slotId"].AsInt;
                            JSONArray balanceKeys = balanceResult["keys"].AsArray;
                            JSONClass balanceAmounts = balanceResult["amounts"].AsObject;
                            long balanceTotalBet = long.Parse(balanceResult["totalBet"]);

                            BetSlot slotAffected = BetSlots[slotBalance];
                            for (int j = 0; j < balanceKeys.Count; j++) {
                                int who = balanceKeys[j].AsInt;
                                JSONClass o = balanceAmounts[balanceKeys[j]].AsObject;
                                long balanceAmount = long.Parse(o["amount"]);
                                if (who == Mine.Id) {
                                    long userBet = long.Parse(o["userBet"]);
                                    slotAffected.SetUserBet(userBet);
                                }
                                slotAffected.FakeBalance(who, balanceAmount);
                            }
                            slotAffected.SetTotalBet(balanceTotalBet);
                            JSONArray balanceMoneyUpdate = response.Data["moneyUpdate"].AsArray;
                            updateUserMoney(balanceMoneyUpdate);
                        }

                        break;
                    case XocDiaState.OpenDish:
                        // The chips are handed to the bat before the open animation runs.
                        BatDia.SetChip(response.Data["chips"].AsArray);
                        BatDia.OpenBatProcedure();
                        break;
                    case XocDiaState.PostOpenDish:
                        break;
                    case XocDiaState.PreMatchResult:
                        JSONArray slots = response.Data["slots"].AsArray;
                        // Win highlights are applied only when the server sends exactly one flag
                        // per slot; otherwise they stay as they were.
                        if (BetSlots.Length == slots.Count) {
                            for (int i = 0, imax = slots.Count; i < imax; i++) {
                                BetSlots[i].SetWin(slots[i].AsBool);
                            }
                        }
                        break;
                    case XocDiaState.MatchResult:
                        // Highlights are cleared, and the payout sequence runs in a coroutine so
                        // its timed steps don't block message handling.
                        for (int i = 0, imax = BetSlots.Length; i < imax; i++) {
                            BetSlots[i].SetWin(false);
                        }
                        JSONArray dealerWin = response.Data["dealerWin"].AsArray;
                        JSONArray playerWin = response.Data["playerWin"].AsArray;
                        JSONArray totalBets = response.Data["slotBets"].AsArray;
                        JSONArray moneyChange = response.Data["moneyChange"].AsArray;
                        JSONArray moneyUpdate1 = response.Data["moneyUpdate"].AsArray;
                        StartCoroutine(MatchResult(dealerWin, playerWin, totalBets, moneyChange, moneyUpdate1));
                        break;
                    case XocDiaState.PostMatchResult:
                        if (BetSlots != null)
                        {
                            for (int i = 0; i < BetSlots.Length; i++)
                            {
                                BetSlots[i].ClearSlot();
                            }
                        }
                        break;
                    case XocDiaState.EndMatch:
                        // The reply updates the history panel through the "getHistory" case.
                        NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "getHistory" } } });
                        break;

                }
                break;
            // The JSON form of a bet reply, handled in the same way as the raw "bet" message.
            case "bet":
                if (response.Data["ok"].AsBool) {
                    HuyCuocBtn.isEnabled = !CurrentPlayerIsDealer();
                    DatX2Btn.isEnabled = !CurrentPlayerIsDealer();
                    DatLaiBtn.isEnabled = false;
                    try {
                        int uid = response.Data["uid"].AsInt;
                        int slotId = response.Data["slotId"].AsInt;
                        long userBet = long.Parse(response.Data["userBet"]);
                        long totalBet = long.Parse(response.Data["totalBet"]);

                        long userGold = long.Parse(response.Data["userGold"]);
                        long userZen = long.Parse(response.Data["userZen"]);
                        long userBalance = long.Parse(response.Data["userBalance"]);
                        long amount = long.Parse(response.Data["amount"]);
                        BasePlayerController p = getPlayerById(uid);
                        if (uid == Mine.Id) {
                            BetSlots[slotId].SetUserBet(userBet);
                            if (p != null) {
                                p.setBalance(userBalance);
                            }
                        } else {
                            if (p != null) {
                                BetSlots[slotId].PlayerBet(p.Avatar.transform.position, uid, amount);
                                p.setBalance(userBalance);
                            }
                        }
                        BetSlots[slotId].SetTotalBet(totalBet);
                    } catch (System.Exception ex) {
                        Debug.LogError(ex);
                    }
                } else {
                    try {

                        int uid = response.Data["uid"].AsInt;
                        int slotId = response.Data["slotId"].AsInt;
                        long userBet = long.Parse(response.Data["userBet"]);
                        long totalBet = long.Parse(response.Data["totalBet"]);

                        long userGold = long.Parse(response.Data["userGold"]);
                        long userZen = long.Parse(response.Data["userZen"]);
                        long userBalance = long.Parse(response.Data["userBalance"]);

                        if (uid == Mine.Id) {
                            BetSlots[slotId].SetUserBet(userBet);
                        }
                        BetSlots[slotId].SetTotalBet(totalBet);
                        BasePlayerController p = getPlayerById(uid);
                        if (p != null) {
                            p.setBalance(userBalance);
                        }

                    } catch (System.Exception ex) {
                        Debug.LogError(ex);
                    }
                }
                break;
            case "cancelBet":
                // After a successful cancel, the uid's chips go back from each listed slot and
                // totals are updated. The balance is applied even when "ok" is false, and these
                // parses sit outside the try, so a missing field throws.
                int id = response.Data["uid"].AsInt;
                if (response.Data["ok"].AsBool) {
                    try {
                        JSONArray slots2 = response.Data["totalBets"].AsArray;
                        for (int i = 0, imax = slots2.Count; i < imax; i++) {
                            JSONNode o = slots2[i];
                            int slotId = o["slotId"].AsInt;
                            long totalBet = long.Parse(o["totalBet"]);
                            BetSlots[slotId].ReturnChip(id);
                            BetSlots[slotId].SetTotalBet(totalBet);
                        }
                    } catch {
                        Debug.LogError("Error while canceling bet");
                    }
                }
                long userGold2 = long.Parse(response.Data["userGold"]);
                long userZen2 = long.Parse(response.Data["userZen"]);
                long userBalance2 = long.Parse(response.Data["userBalance"]);
                BasePlayerController p2 = getPlayerById(id);
                if (p2 != null) {
                    p2.setBalance(userBalance2);
                }
                break;
            case "getHistory":
                JSONArray history = response.Data["history"].AsArray;
                HistoryController.SetHistory(history);
                break;
            case "registerDealer":
                // DealerBtn stays disabled from RegisterDealer in both cases; setDealer shows it
                // again when there is no dealer.
                if (response.Data["ok"].AsBool) {
                    PopupToast.Show(Localization.Get("register_dealer_success"));
                    DealerBtn.gameObject.SetActive(false);
                } else {
                    PopupToast.Show(response.Data["err"]);
                }
                break;
            case "setDealer":
                try {
                    int d = response.Data["dealer"].AsInt;
                    setDealer(d);
                } catch (System.Exception) {
                    Debug.LogError("Error while setting dealer");
                }
                break;
            case "cancelDealer":
                if (response.Data["ok"].AsBool) {
                    // The confirmation says the dealer role ends next round; the dealer id itself
                    // changes only through setDealer.
                    PopupConfirm.Show(Localization.Get("cancel_dealer_next_round"), null, null, false);
                } else {
                    PopupToast.Show(response.Data["err"]);
                }
                break;
            case "sellSlot":
                // Every player but the dealer gets a buy button, and the slot is marked as sold
                // but not yet bought.
                if (response.Data["ok"].AsBool) {
                    int slotId = response.Data["slotId"].AsInt;
                    if(Mine.Id != dealerId) {
                        BetSlots[slotId].EnableBuyBtn();
                    }
                    BetSlots[slotId].noOneBuyThisSlot = true;
                    BetSlots[slotId].isSold = true;
                }
                break;
            case "buySlot":
                if (response.Data["ok"].AsBool) {
                    StartCoroutine(BuySlotEffect(response));
                }
                break;
        }
    }

    /// <summary>
    /// After one frame, the slot's buttons are hidden and it is marked as bought. Owner name,
    /// total, the local player's bet (set to 0), the buyer's chips and balance are updated only if
    /// the buyer is seated. The chip flight from the buyer's avatar starts 0.51 s later.
    /// </summary>
    IEnumerator BuySlotEffect(ResponseBase response) {
        yield return 0;
        int slotId = response.Data["slotId"].AsInt;
        int uid = response.Data["uid"].AsInt;
        long gold = long.Parse(response.Data["userGold"]);
        long zen = long.Parse(response.Data["userZen"]);
        long userBalance = long.Parse(response.Data["userBalance"]);
        long totalBet = long.Parse(response.Data["totalBet"]);

        BetSlot b = BetSlots[slotId];
        b.DisableBuySellBtn();

        b.noOneBuyThisSlot = false;
        b.isSold = true;

        BasePlayerController p = getPlayerById(uid);
        if (p != null) {
            b.SlotOwnerName = p.Name;
            b.SetTotalBet(totalBet);
            if (Mine.Id == uid) {
                b.SetUserBet(0);
            }

            b.ReturnChip(uid);
            p.setBalance(userBalance);
            yield return new WaitForSeconds(0.51f);
            b.PlayerBuySlot(p.Avatar.transform.position);
        }
    }

    /// <summary>
    /// Payout runs in timed stages. Chips on dealer-won slots go to the dealer, then after 2 s
    /// winnings fly to players. Totals follow 0.25 s later, chips return to players after 1.75 s
    /// more, and after 0.5 s results and balances are shown, about 4.5 s plus one frame in all.
    /// </summary>
    IEnumerator MatchResult(JSONArray dealerWin, JSONArray playerWin, JSONArray totalBets, JSONArray moneyChange, JSONArray moneyUpdate) {
        yield return 0;
        for (int i = 0, imax = dealerWin.Count; i < imax; i++) {
            JSONClass d = dealerWin[i].AsObject;
            int slotId = d["slotId"].AsInt;
            // This local shadows the dealerId field, which stays unchanged. When no seated player
            // matches, chips go to DealerBtn's position.
            int dealerId = d["dealer"].AsInt;
            BasePlayerController player = dealerId > -1 ? getPlayerById(dealerId) : null;
            Vector3 playerPos = player != null ? player.Avatar.transform.position : DealerBtn.transform.position;
            BetSlots[slotId].SendAllChipToPlayer(playerPos);
        }
        yield return new WaitForSeconds(2f);
        for (int i = 0, imax = playerWin.Count; i < imax; i++) {
            JSONClass p = playerWin[i].AsObject;
            int slotId = p["slotId"].AsInt;
            int playerId = p["uid"].AsInt;
            long amount = long.Parse(p["amount"]);
            int dealerId = p["dealer"].AsInt;
            Vector3 dealerPos = Vector3.zero;
            // Winnings start at the dealer's avatar, or at DealerBtn when the dealer is -1 or not
            // seated.
            if (dealerId > -1) {
                BasePlayerController o = getPlayerById(dealerId);
                if (o != null) {
                    dealerPos = o.Avatar.transform.position;
                } else {
                    dealerPos = DealerBtn.transform.position;
                }
                BetSlots[slotId].PlayerBet(dealerPos, playerId, amount);
            } else {
                dealerPos = DealerBtn.transform.position;
                BetSlots[slotId].PlayerBet(dealerPos, playerId, amount);
            }
        }
        yield return new WaitForSeconds(0.25f);
        for (int i = 0, imax = totalBets.Count; i < imax; i++) {
            JSONClass b = totalBets[i].AsObject;
            int slotId = b["slotId"].AsInt;
            long totalBet = long.Parse(b["totalBet"]);
            BetSlots[slotId].SetTotalBet(totalBet);
        }
        yield return new WaitForSeconds(1.75f);
        for (int i = 0, imax = BetSlots.Length; i < imax; i++) {
            BetSlots[i].ReturnChipToPlayer();
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0, imax = moneyChange.Count; i < imax; i++) {
            JSONNode o = moneyChange[i];
            int uid = o["uid"].AsInt;
            long earn = long.Parse(o["earn"]);

            // Only players with a positive gain get a result shown.
            if (uid > -1 && earn > 0) {
                BasePlayerController p = getPlayerById(uid);
                if (p != null) {
                    p.setResult(earn > 0 ? 0 : 1, earn);
                }
            }
        }
        //update Balance in this round
        updateUserMoney(moneyUpdate);
    }

    /// <summary>
    /// Only "userBalance" is applied; ids with no seated player are skipped, and a missing balance
    /// field makes long.Parse throw.
    /// </summary>
    void updateUserMoney(JSONArray moneyUpdate) {
        for (int i = 0; i < moneyUpdate.Count; i++) {

            JSONClass p = moneyUpdate[i].AsObject;
            int puid = p["uid"].AsInt;
            JSONNode userGold_ = p["userGold"];
            JSONNode userZen_ = p["userZen"];
            JSONNode userBalance_ = p["userBalance"];

            long userBalance = long.Parse(userBalance_);
            BasePlayerController pl = getPlayerById(puid);
            if (pl != null) {
                pl.setBalance(userBalance);
            }

        }
    }

    /// <summary>
    /// The button stays disabled until setDealer enables it again, which happens only when there is
    /// no dealer and the state isn't PostBet.
    /// </summary>
    public void RegisterDealer() {
        NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "registerDealer" } } });
        DealerBtn.isEnabled = false;
    }

    /// <summary>
    /// The arrays are read in parallel with ListPlayerIds. For every player except Owner, rank 0
    /// plays the money effect at the player's own position, and any other rank sends it toward
    /// Owner.
    /// </summary>
    public IEnumerator onEndGame(OperationResponse operation_response) {
        //End game XocDia
        int[] rank_in_boards = (int[])operation_response[(byte)1];
        long[] balances = (long[])operation_response[(byte)2];
        long[] result_balances = (long[])operation_response[(byte)3];
        long[] chips = (long[])operation_response[(byte)4];
        for (int i = 0; i < rank_in_boards.Length; i++) {
            BasePlayerController b = getPlayerById(ListPlayerIds[i]);
            if (ListPlayerIds[i] != Owner.Id) {
                if (rank_in_boards[i] == 0) {
                    b.MoneyEffect.onMove(b.gameObject.transform.position);
                } else {
                    b.MoneyEffect.onMove(Owner.gameObject.transform.position);
                }
            }
            b.setResult(rank_in_boards[i], result_balances[i]);
        }
        setPlayerBalances(balances, chips);
        ListCardsArea.SetActive(false);
        // Viewing status is read before the 4 s wait, and onWait runs afterward only for a player
        // who wasn't viewing.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;

        yield return new WaitForSeconds(4f);
        if (!viewing) {
            onWait();
        }
    }

}
