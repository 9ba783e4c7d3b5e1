/*
 * Client side of the slot game over Photon. Outgoing requests go through SendMsg, which stamps the
 * game code and operation tag. Responses arrive in OnOperationResponse and are routed by
 * sub-operation code, mostly to SlotMachineManager. Opening the game fills static config (min bet,
 * symbol count, line layouts, minigame rates) and per-player state (bet, chosen lines, turns),
 * which the panels then read. History is reused until another message is sent, and the rules are
 * fetched once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.LoadBalancing.KpServer.BaseMiniGame.Games;
using Assets.Kp.BaseMiniGame.Games.SlotMachineCommon;
using LitJson;

public class SlotMachineController : MonoBehaviour, IGame {
    #region implemented abstract members of IGame

    public int Code { get; set; }

    public bool Enable { get; set; }

    public string Icon { get; set; }

    public string Name { get; set; }

    public int Sort { get; set; }

    public static SlotMachineController instance;

    #endregion

    /// <summary>
    /// Per-item multipliers for the bonus wheel; Slot_MiniItem displays each one times the bet.
    /// </summary>
    public static float[] rewardsMinigame;
    public static int minBet = 10;

    public static int numberItems = 7;

    public static List<SlotLineData> linesConfig = new List<SlotLineData>();
    /// <summary>
    /// Multiplier of the bet paid for each unused bonus turn.
    /// </summary>
    public static float defaltRewardMinigame = 0;

    /// <summary>
    ///  So luot duoc quay mien phi
    /// </summary>
    public int freeTurn;
    /// <summary>
    /// Cho bao nhieu line
    /// </summary>
    public List<int> linesBet = new List<int>();
    /// <summary>
    /// So luot choi mini game
    /// </summary>
    public int timesPlayMiniGame;
    /// <summary>
    /// Muc cuoc cho 1 line
    /// </summary>
    public int bet;
    /// <summary>
    /// Lich su choi cua nguoi choi
    /// </summary>
    private object[] historiesData;
    /// <summary>
    /// False only while the last message sent was a history request, so the cached history is shown
    /// until any other message goes out.
    /// </summary>
    private bool isCanGetHistory = true;
    /// <summary>
    /// Cleared after the first rules request; later requests reuse the tables in SlotMachineConfig.
    /// </summary>
    private bool isCanGetGameRole = true;

    void Awake() {
        instance = this;
        linesBet = new List<int>() { 0 };
    }

    public void OnCloseGame() {
    }

    public void OnEvent(ExitGames.Client.Photon.EventData photonEvent) {
    }

    public void OnOperationResponse(int subOperationCode, OperationResponse operationResponse) {
        switch (subOperationCode) {
            case SlotMachineTag.S_OPEN_GAME_SUCCESS:
                this.OnOpenGameSuccess(operationResponse);
                break;
            case SlotMachineTag.S_ROLL_SUCCESS:
                SlotMachineManager.instance.DoSpin((Dictionary<byte, object>)operationResponse.Parameters);
                break;
            case SlotMachineTag.S_CHANGE_REWARD_MINIGAME:
                SlotMachineManager.instance.OnChangeRewardMinigameSuccess((Dictionary<byte, object>)operationResponse.Parameters);
                break;
            case SlotMachineTag.S_SPIN_MINIGAME_SUCCESS:
                SlotMachineManager.instance.OnSpinMinigameSuccess((Dictionary<byte, object>)operationResponse.Parameters);
                break;
            case SlotMachineTag.S_HISTORY:
                OnReceiveHistory(operationResponse);
                break;
            case SlotMachineTag.S_GAME_ROLE:
                OnReceiveGameRole(operationResponse);
                break;
        }
    }

    public void AddLine(int line) {
        // A duplicate id is ignored; the manager is notified either way.
        if (!linesBet.Exists(v => v == line)) {
            linesBet.Add(line);
        }
        SlotMachineManager.instance.OnBetSubmit();
    }

    public void RemoveLine(int line) {
        // An unknown id is ignored, and OnBetSubmit still runs.
        int index = linesBet.FindIndex((v) => { return v == line; });
        // At least one line stays bet on.
        if (index >= 0 && linesBet.Count > 1) {
            linesBet.RemoveAt(index);
        }
        SlotMachineManager.instance.OnBetSubmit();
    }

    public void OnOpenGameSuccess(OperationResponse response) {
        // Hiển thị lại BoardGame 
        MiniGameManager.Instance.ShowGameBoard((GameCode)Code);
        //  Ẩn boardload nếu đang hiện
        PopupLoading.Hide();
        // Response keys 1 to 13 are read by fixed number. Key 3 is JSON for the line layouts. Keys
        // 4 and 5 must already arrive as float[] and float, because they are cast rather than
        // converted.
        SlotMachineController.minBet = Convert.ToInt32(response[(byte)1]);
        SlotMachineController.numberItems = Convert.ToInt32(response[(byte)2]);
        SlotMachineController.linesConfig = JsonMapper.ToObject<List<SlotLineData>>(response[(byte)3].ToString());
        SlotMachineController.rewardsMinigame = (float[])response[(byte)4];
        SlotMachineController.defaltRewardMinigame = (float)response[(byte)5];

        this.bet = Convert.ToInt32(response[(byte)6]);
        int[] linesBet = (int[])response[(byte)7];
        // An empty saved line list keeps the current selection.
        if (linesBet.Length > 0) {
            this.linesBet.Clear();
            foreach (int i in linesBet) {
                this.linesBet.Add(i);
            }
        }
        this.timesPlayMiniGame = Convert.ToInt32(response[(byte)8]);
        this.freeTurn = Convert.ToInt32(response[(byte)9]);

        long chip = Convert.ToInt64(response[(byte)10]);
        long userJpReward = Convert.ToInt64(response[(byte)11]);
        // The server's list replaces the default symbol sprite names.
        SlotMachineConfig.itemsName = (string[])response[(byte)12];

        long systemRecord = Convert.ToInt64(response[(byte)13]);
        SlotMachineManager.instance.InitBoard(systemRecord, userJpReward, chip);
    }

    public bool RequestSpin() {
        // The cost is lines times the per-line bet; for example, 5 lines at bet 10 costs 50. When
        // the balance is short, auto-spin is switched off and nothing is sent.
        long chipBet = this.linesBet.Count * this.bet;
        if (chipBet > Mine.Zen) {
            PopupToast.Show(Localization.Get("notEnoughMoneyForRoll"));
            SlotMachineManager.instance.AutomacticCheckbox.value = false;
            return false;
        }
        // The cost is taken from the local balance before the request is sent.
        Mine.Zen -= chipBet;
        Dictionary<byte, object> data = new Dictionary<byte, object>();
        data[(byte)1] = TypeMoney.Zen;
        data[(byte)2] = linesBet.ToArray();
        data[(byte)3] = bet;
        SendMsg(SlotMachineTag.M_SPIN, data);
        return true;
    }

    public void RequestFreeSpin() {
        // No local turn count changes here; freeTurn is only checked.
        if (freeTurn <= 0) {
            return;
        }
        SendMsg(SlotMachineTag.M_FREE_SPIN, new Dictionary<byte, object>());
    }

    public void SendMsg(int tag, Dictionary<byte, object> data) {
        // Keys 102 and 103 are written into the caller's own dictionary.
        data[(byte)102] = GameCode.SLOT_MACHINE;
        data[(byte)103] = tag;
        if (tag == SlotMachineTag.M_HISTORY)
            isCanGetHistory = false;
        else
            isCanGetHistory = true;

        MiniGameManager.SendMessage(data);
    }

    public long GetMinigameRewards() {
        // For example, 3 turns at bet 10 with rate 1.5 gives 45; the cast truncates any fraction.
        return (long)(timesPlayMiniGame * bet * defaltRewardMinigame);
    }

    public long GetMinigameRewardForOneSpin() {
        return (long)(bet * defaltRewardMinigame);
    }

    public void RequestCloseGame() {
        SendMsg(SlotMachineTag.M_CLOSE_GAME, new Dictionary<byte, object>());
    }

    public void RequestHistory() {
        if (isCanGetHistory)
            SendMsg(SlotMachineTag.M_HISTORY, new Dictionary<byte, object>());
        else
            SlotMachineManager.instance.ShowHistory(historiesData);
    }

    public void OnReceiveHistory(OperationResponse response) {
        historiesData = (object[])response[(byte)1];
        SlotMachineManager.instance.ShowHistory(historiesData);
    }

    public void RequestGameRole() {
        if (isCanGetGameRole) {
            SendMsg(SlotMachineTag.M_GAME_ROLE, new Dictionary<byte, object>());
            isCanGetGameRole = false;
        }
        else
            SlotMachineManager.instance.ShowGameRole();
    }

    public void OnReceiveGameRole(OperationResponse response) {
        // Each table is an object[] holding an int[] of reward types and an int[] of amounts, read
        // by PanelSlotGameRole.
        SlotMachineConfig.rewards5Star = (object[])response[(byte)1];
        SlotMachineConfig.rewards4Star = (object[])response[(byte)2];
        SlotMachineConfig.rewards3Star = (object[])response[(byte)3];
        SlotMachineManager.instance.ShowGameRole();
    }
}
