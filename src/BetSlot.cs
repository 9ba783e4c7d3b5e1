/*
 * Keeps one Xoc Dia bet slot's state: the slot total, the local player's bet, each player's bet by
 * user id in PlayerChips, and the bet saved from the last round. The click handlers only send bet,
 * sellSlot and buySlot requests; the amounts change when SetTotalBet, SetUserBet, SetBet and the
 * chip methods are called with the server's values. SavePlayerBetAmount has to run before
 * ClearSlot zeroes the user bet, or Rebet has nothing to send.
 */
using System.Collections.Generic;
using Photon.LoadBalancing.KpServer.Games;
using UnityEngine;

/// <summary>
/// A Xoc Dia bet slot: a tap bets the selected chip on it; it shows the slot's total and the local
/// player's bet, keeps each player's chips on it, the last round's bet for a re-bet, and the
/// dealer's sale of the slot (sell and buy buttons).
/// </summary>
public class BetSlot : MonoBehaviour {
    public int SlotId;
    public UILabel lblTotalBet;
    public UILabel lblUserBet;
    public UILabel lblOwnerName;
    public UIButton btnSell;
    public UIButton btnBuy;
    public GameObject WinEffect;
    public long Amount;
    public int CurrentChipType;
    public long MaxBetPerUser;
    public bool isSold;
    public bool noOneBuyThisSlot;
    public long TotalBet { get; private set; }
    public Dictionary<int, long> PlayerChips = new Dictionary<int, long>();
    private long userBet;
    private long lastPlayerBet;
    private bool slotEnable = true;

    public string SlotOwnerName {
        get { return lblOwnerName.text; }
        set { lblOwnerName.text = value; }
    }

    public void OnClick() {
        // A tap does nothing while the slot is disabled, outside the betting phase, or when the
        // local player is the dealer.
        if (slotEnable && XocDiaController.Instance.IsBetState() && !XocDiaController.Instance.CurrentPlayerIsDealer())
            sendBet(Amount);
    }

    public void OnSellClick() {
        // Both buttons are hidden before the request goes out, so repeated taps can't send the
        // same sale or purchase twice.
        DisableBuySellBtn();
        NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "sellSlot" }, { "slotId", SlotId.ToString() } } });
    }

    public void OnBuyClick() {
        DisableBuySellBtn();
        NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "buySlot" }, { "slotId", SlotId.ToString() } } });
    }

    void sendBet(long amount) {
        NetworkSender.SendResquest(new RequestBase() { Data = { { "codeRun", "bet" }, { "slotId", SlotId.ToString() }, { "amount", amount.ToString() } } });
    }

    public void SetWin(bool win) {
        WinEffect.SetActive(win);
    }

    public void Reset() {
        ClearSlot();
        lastPlayerBet = 0;
        SetWin(false);
    }

    public void ClearSlot() {
        PlayerChips.Clear();
        SetTotalBet(0);
        SetUserBet(0);
        DisableBuySellBtn();
        SlotOwnerName = "";
        isSold = false;
        noOneBuyThisSlot = false;
    }

    public void SetSlotEnable(bool enable) {
        slotEnable = enable;
    }

    public long GetLastPlayerBetAmount() {
        return lastPlayerBet;
    }

    public long GetUserBetAmount() {
        return userBet;
    }

    public bool IsLessThanMaxPerUser() {
        // There is no cap when MaxBetPerUser is zero or less; otherwise this is true while
        // doubling the bet, as BetX2 does, stays within the cap: a cap of 1000 and a bet of 500
        // give true, and a bet of 600 gives false.
        return MaxBetPerUser <= 0 || userBet * 2 <= MaxBetPerUser;
    }

    public bool CanRebet() {
        return lastPlayerBet > 0;
    }

    public void SavePlayerBetAmount() {
        // Reset also zeroes this, while ClearSlot keeps it for the next round's Rebet.
        lastPlayerBet = userBet;
    }

    public void Rebet() {
        if (lastPlayerBet > 0)
            sendBet(lastPlayerBet);
    }

    public void BetX2() {
        if (userBet > 0)
            sendBet(userBet);
    }

    public void SetTotalBet(long total) {
        TotalBet = total;
        lblTotalBet.text = total > 0 ? AppUtils.FormatMoneyCompress(total) : "";
    }

    public void SetUserBet(long bet) {
        userBet = bet;
        lblUserBet.text = bet > 0 ? AppUtils.FormatMoneyCompress(bet) : "";
        // Here SetBet sees bet equal to userBet, so it doesn't call back into this method.
        if (Mine.Id > 0)
            SetBet(Mine.Id, bet);
    }

    public void SetBet(int uid, long bet) {
        if (bet > 0)
            PlayerChips[uid] = bet;
        else
            PlayerChips.Remove(uid);
        // A change to the local player's entry also updates the bet label, through SetUserBet.
        if (uid == Mine.Id && bet != userBet)
            SetUserBet(bet);
    }

    public void PlayerBet(Vector3 from, int uid, long amount) {
        long bet;
        PlayerChips.TryGetValue(uid, out bet);
        // Adds to the player's running amount, with a missing entry counting as zero; the labels
        // are left as they are.
        PlayerChips[uid] = bet + amount;
    }

    public void FakeBalance(int uid, long amount) {
        SetBet(uid, amount);
    }

    public void ReturnChip(int uid) {
        PlayerChips.Remove(uid);
        if (uid == Mine.Id)
            SetUserBet(0);
    }

    public void ReturnChipToPlayer() {
        PlayerChips.Clear();
    }

    public void SendAllChipToPlayer(Vector3 playerPos) {
        PlayerChips.Clear();
    }

    public void PlayerBuySlot(Vector3 from) {
        noOneBuyThisSlot = false;
    }

    public void EnableSellBtn() {
        btnSell.gameObject.SetActive(true);
    }

    public void EnableBuyBtn() {
        btnBuy.gameObject.SetActive(true);
    }

    public void DisableBuySellBtn() {
        btnSell.gameObject.SetActive(false);
        btnBuy.gameObject.SetActive(false);
    }
}
