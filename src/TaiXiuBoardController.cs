/*
 * Sends Tai Xiu requests through MiniGameManager, each stamped with the game code and a
 * sub-operation tag, and routes the server's replies by tag to the view, the session row and the
 * history and detail popups. A join reply closes the other mini games, shows this board, resets
 * the view and loads the board's currencies and last sessions before it draws the board. Later
 * board updates go through the same drawing. Each draw sets curentTypeMoney, which history
 * requests and balance updates then use.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Assets.Kp.GameTaiXiu;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;

/// <summary>
/// The Tai Xiu mini game: it speaks the tags of TaiXiuTag as sub-operations of the mini games and
/// hands the server's replies to its view (TaiXiuManager), the session row (PhiensManager), the
/// session detail (ChiTietPhien) and the player's history (HistoryPlayerTX).
/// Board info (400, 401): 1 phien id, 2 StatusWait, 3 remaining seconds, 4 currency, 5/6 Tai count
/// and sum, 7/8 Xiu count and sum, 9-11 dice, 12 balance, 13/14 the player's Tai and Xiu bets;
/// 400 adds 15 the currencies the board runs and 16 the last sessions ([id, dice 1-3] rows).
/// </summary>
public class TaiXiuBoardController : MonoBehaviour, IGame
{
    /// <summary>
    /// Awake sets the instance. OnDestroy clears it only while it still points to this object, so
    /// an older copy being destroyed does not wipe a newer one.
    /// </summary>
    public static TaiXiuBoardController Instance;
    public TaiXiuManager View;
    public PhiensManager Phiens;
    /// <summary>
    /// Holds the currency of the board drawn last; showBoard overwrites it from slot 4.
    /// </summary>
    public TypeMoney curentTypeMoney = TypeMoney.Zen;
    /// <summary>
    /// Cleared and refilled from slot 15 on each join, so it never keeps the currencies of an
    /// earlier join.
    /// </summary>
    public List<TypeMoney> boardRunType = new List<TypeMoney>();

    public int Code { get; set; }
    public string Name { get; set; }
    public bool Enable { get; set; }
    public int Sort { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    void send(int tag, Dictionary<byte, object> data)
    {
        // Slots 102 and 103 carry the game code and the sub-operation, which MiniGameManager
        // routes on. They overwrite those keys if the caller's data already has them.
        data[(byte)102] = Code;
        data[(byte)103] = tag;
        MiniGameManager.SendMessage(data);
    }

    public void betTaiXiuRequest(TypeMoney type_money, long value, BetType bet_type)
    {
        send(TaiXiuTag.M_PLAYER_BET, new Dictionary<byte, object> { { 1, type_money }, { 2, value }, { 3, bet_type } });
    }

    public void GetPlayerHistory()
    {
        send(TaiXiuTag.M_GET_PLAYER_HISTORY, new Dictionary<byte, object> { { 1, curentTypeMoney } });
    }

    public void ShowPhienHistoryByIndex(TypeMoney type_money, int index)
    {
        // An index outside the loaded sessions sends nothing.
        if (index >= 0 && index < Phiens.listResultPhien.Count)
            send(TaiXiuTag.M_GET_PHIEN_HISTORY, new Dictionary<byte, object> { { 1, type_money }, { 2, Phiens.listResultPhien[index].idPhien }, { 3, index } });
    }

    public void ShowPhienHistoryByPhienId(TypeMoney type_money, long phien_id)
    {
        send(TaiXiuTag.M_GET_PHIEN_HISTORY, new Dictionary<byte, object> { { 1, type_money }, { 2, phien_id }, { 3, View.chiTietPhien.curentIndex } });
    }

    public void OnCloseGame()
    {
        // The board hides at once, before the out message goes out and without waiting for a
        // reply.
        MiniGameManager.Instance.HideGameBoard((GameCode)Code);
        send(TaiXiuTag.M_PLAYER_OUT, new Dictionary<byte, object>());
    }

    public void OnOperationResponse(int subOperationCode, OperationResponse response)
    {
        switch (subOperationCode)
        {
            case TaiXiuTag.S_PLAYER_JOIN_SUCCESS:
                // Every other registered mini game is closed, so only this board stays up after a
                // join.
                foreach (IGame g in MiniGameManager.Instance.Games.Values)
                    if (g.Code != Code)
                        g.OnCloseGame();
                MiniGameManager.Instance.ShowGameBoard((GameCode)Code);
                PopupLoading.Hide();
                View.ResetTaiXiu();
                boardRunType.Clear();
                // Slot 15 must arrive as an int array and slot 16 as rows of objects. Any other
                // type throws on these casts.
                foreach (int t in (int[])response[(byte)15])
                    boardRunType.Add((TypeMoney)t);
                Phiens.SetResults((object[][])response[(byte)16]);
                showBoard(response);
                break;
            case TaiXiuTag.S_UPDATE_BOARD_TAIXIU:
                showBoard(response);
                break;
            case TaiXiuTag.S_PLAYER_BET_SUCCESS:
                View.txValueBetTai.text = AppUtils.FormatMoney((long)response[(byte)2], true);
                View.txValueBetXiu.text = AppUtils.FormatMoney((long)response[(byte)3], true);
                setBalance((long)response[(byte)1]);
                break;
            case TaiXiuTag.S_REFUND_BET:
            case TaiXiuTag.S_REWARD_BET:
                View.ShowTextPlusMoney("+" + AppUtils.FormatMoney((long)response[(byte)2], true));
                setBalance((long)response[(byte)1]);
                break;
            case TaiXiuTag.S_PLAYER_HISTORY:
                View.historyPlayerGrp.Show(true);
                View.historyPlayerGrp.SetData((object[][])response[(byte)1]);
                break;
            case TaiXiuTag.S_PHIEN_HISTORY:
                View.chiTietPhien.Show(true);
                View.chiTietPhien.ShowData((object[])response[(byte)1], (int)response[(byte)2]);
                break;
            case TaiXiuTag.S_UPDATE_BOARD_SHORT_INFO:
                Phiens.SetResults((object[][])response[(byte)1]);
                break;
        }
    }

    void showBoard(OperationResponse r)
    {
        // The currency is set first, so InitBetsBtn and ShowBoardInfo both see the board's
        // currency; for example, a reply whose slot 4 holds Gold's value makes later setBalance
        // calls write Gold.
        curentTypeMoney = (TypeMoney)(int)r[(byte)4];
        View.InitBetsBtn();
        View.ShowBoardInfo((long)r[(byte)1], (StatusWait)(int)r[(byte)2], (int)r[(byte)3], curentTypeMoney,
            (int)r[(byte)5], (long)r[(byte)6], (int)r[(byte)7], (long)r[(byte)8],
            (int)r[(byte)9], (int)r[(byte)10], (int)r[(byte)11], (long)r[(byte)12], (long)r[(byte)13], (long)r[(byte)14]);
    }

    void setBalance(long balance)
    {
        View.txMoneyInGame.text = AppUtils.FormatMoney(balance, true);
        // The same amount goes to the in-game label and to Mine's balance, in the currency of the
        // board drawn last.
        Mine.setBalance(balance, curentTypeMoney);
    }
}
