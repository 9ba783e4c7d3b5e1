using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;

/// <summary>
/// Client-side controller for the Mậu Binh board. It turns server responses (board info, turn
/// updates, end of game) into card layouts, reveals and labels, and it sends the local player's
/// arrangement through MessageSender.MTurn. The local hand is held twice: ListCards holds the cards
/// and ListCardItems holds the matching card objects. The code keeps both lists in the same order.
/// </summary>
public class MauBinhBoardController : BaseBoardController
{
    #region Constant

    /// <summary>
    /// Texts shown in lblStatus. The waiting text is set by doDealCards, the done text at
    /// END_ARRANGEMENT, the compare and sập-chi texts at COMPARE, and the result text at FINISHED.
    /// </summary>
    public const string MB_CHO_XEP_BAI = "ĐANG XẾP";
    public const string MB_HET_XEP_BAI = "XẾP XONG";
    public const string MB_SO_SANH = "SO SÁNH";
    public const string MB_SO_SAP_CHI = "SO SẬP CHI";
    public const string MB_KET_QUA = "KẾT QUẢ";
    /// <summary>
    /// Knock-type names. getName(MauBinhKnockType) returns these for the knock effect and for the
    /// reveal labels.
    /// </summary>
    public const string MB_KNOCK_3_STRAIGHT = "3 SẢNH";
    public const string MB_KNOCK_3_FLUSH = "3 THÙNG";
    public const string MB_KNOCK_6_PAIRS = "LỤC PHẾ BÔN";
    public const string MB_KNOCK_SAME_COLOR = "ĐỒNG MÀU";
    public const string MB_KNOCK_DRAGON_STRAIGHT = "SẢNH RỒNG";
    public const string MB_KNOCK_KING_DRAGON = "SẢNH RỒNG CUỐN";
    /// <summary>
    /// Sập result names. getName(SapType) returns these for onSapResult.
    /// </summary>
    public const string MB_THUA_SAP_3_CHI = "THUA SẬP 3 CHI";
    public const string MB_THANG_SAP_3_CHI = "THẮNG SẬP 3 CHI";
    public const string MB_THANG_SAP_LANG = "THẮNG SẬP LÀNG";

    #endregion

    #region Component

    /// <summary>
    /// Shown after an animated deal and when the player goes back to arranging.
    /// onArrragementDoneDisplay hides it once the hand is submitted.
    /// </summary>
    public UIButton btnDone;
    /// <summary>
    /// Shown after the local player's ARRANGEMENT_DONE unless that status is a knock. It is hidden
    /// at END_ARRANGEMENT and by onArrragementDisplay.
    /// </summary>
    public UIButton btnArrangement;
    /// <summary>
    /// Lủng marker. CheckStateUser turns it on when an earlier row ranks below the row after it.
    /// Most phase changes hide it.
    /// </summary>
    public UILabel lbLung;
    public UILabel lblStatus;
    public GameObject goListTypes;
    /// <summary>
    /// Row-type labels filled by CheckStateUser, indexed by row number. The list needs at least as
    /// many entries as there are rows.
    /// </summary>
    public List<UILabel> ListCurrentType;
    public GameObject BoardCenter;
    /// <summary>
    /// Started with the server-supplied auto-play time at deal or on restore. It is hidden at
    /// END_ARRANGEMENT.
    /// </summary>
    public MauBinhTimer Timer;
    /// <summary>
    /// Knock effect for the local player. Its child UILabel receives the knock name.
    /// </summary>
    public GameObject EffectBaoBinh;

    #endregion

    /// <summary>
    /// Phase reported by board info (key 21). onTurn updates it only for DEAL_CARDS and FINISHED.
    /// </summary>
    [HideInInspector] public MauBinhStatus SubStatus { get; set; }

    /// <summary>
    /// Becomes true once the local player's knock status is known. CheckStateUser checks it so a
    /// knock is announced only once per hand. onStartGame clears it.
    /// </summary>
    private bool IsAnnounced;

    /// <summary>
    /// Reset to false whenever board info or a turn arrives.
    /// </summary>
    public bool IsAutoArrangement;

    private void Awake()
    {
        // GameId must be set before init and onStartGame run, because both look up the per-player
        // card count with it.
        GameId = GameCode.MAU_BINH;
    }

    protected override void init()
    {
        base.init();
        btnDone.gameObject.SetActive(false);
        btnArrangement.gameObject.SetActive(false);
        lblStatus.gameObject.SetActive(false);
        lbLung.gameObject.SetActive(false);
        goListTypes.SetActive(false);
        // Covers every seat up to MaxPlayerInBoard, not only occupied seats. This gives each seat
        // its pool of card items.
        for (int i = 0; i < Game.MaxPlayerInBoard; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) ListPlayers[i];
            // Card items are created only on the first init. Inited stops repeated inits from
            // adding duplicates. Later loops index items 0 to 12, so the configured count must be
            // at least 13.
            if (!Inited)
            {
                for (int j = 0; j < GameConfigs.NumCardsPerPlayer[GameId]; j++)
                {
                    GameObject cardItem = Utils.createGO(ResourceControllers.prefabMbCardItem, ListCardsArea.gameObject);
                    cardItem.SetActive(false);
                    CardItemController cardItemController = cardItem.GetComponent<CardItemController>();
                    player.ListCardItems.Add(cardItemController);
                }
            }
            // Every init clears each seat's turn result and state icon, even when no items are
            // created.
            player.hideTurnResult();
            player.setState(false);
        }
        Inited = true;
    }

    /// <summary>
    /// Restores the whole board from a snapshot. Key 21 picks the branch: the arranging phases read
    /// keys 22 to 24 and 30, and COMPARE reads keys 22 to 34. The card items must already exist
    /// from init.
    /// </summary>
    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        SubStatus = (MauBinhStatus) operation_response[(byte) 21];
        lblStatus.gameObject.SetActive(false);
        IsAutoArrangement = false;
        Timer.gameObject.SetActive(false);
        // Only a seated, playing local player has its own slot laid out again.
        if (Mine.Status == PlayerStatus.PLAYING)
        {
            BasePlayerController player = getPlayerById(Mine.Id);
            ((MauBinhPlayerController) player).initPosition(player.ClientPosition);
        }
        // All three arranging phases restore the same way: lay out the cards without animation,
        // restore each player's status, then restart the timer.
        if (SubStatus == MauBinhStatus.DEAL_CARDS || SubStatus == MauBinhStatus.ARRANGEMENT ||
            SubStatus == MauBinhStatus.END_ARRANGEMENT)
        {
            ListCardsArea.SetActive(true);
            // Player slots move to the Mậu Binh positions for their client seat before any card is
            // placed relative to CardsArea.
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                BasePlayerController bp = getPlayerByIndex(i);
                bp.gameObject.transform.localPosition = GameConfigs.MauBinhPlayerPosition[bp.ClientPosition];
            }
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerByIndex(i);
                if (player.Id == Mine.Id)
                {
                    // Key 22 holds the local hand. AutoLoad may replace it with a saved order, but
                    // only when the saved order holds exactly the same cards.
                    int[] cards = (int[]) operation_response[(byte) 22];
                    AutoLoad(ref cards);
                    player.setCards(cards);
                    // Each local card gets depth equal to its index, its face sprite and its
                    // value. SwapCard is its drag callback, so dropping one card on another
                    // reorders ListCards and ListCardItems together.
                    foreach (CardItemController cardItemController in player.ListCardItems)
                    {
                        int index = player.ListCardItems.IndexOf(cardItemController);
                        cardItemController.setDepth(index);
                        cardItemController.show(player.ListCards[index].SpriteName, false, null,
                            player.CardsArea.transform.position);
                        MbCard mbCard = cardItemController.GetComponent<MbCard>();
                        mbCard.Value = player.ListCards[index].Value;
                        mbCard.SetDragCallback(SwapCard);
                    }
                }
                else
                {
                    // Other players' cards stay face down (empty sprite name) at the origin.
                    // doDealCards later moves them into place.
                    foreach (CardItemController cardItemController in player.ListCardItems)
                    {
                        int index = player.ListCardItems.IndexOf(cardItemController);
                        cardItemController.setDepth(index);
                        cardItemController.show(string.Empty, false, null, Vector3.zero);
                    }
                }
            }
            // Keys 23 and 24 are parallel arrays: mbStatuses[i] is the status of the player whose
            // id is remainingIds[i].
            MauBinhPlayerStatus[] mbStatuses =
                (MauBinhPlayerStatus[]) operation_response[(byte) 23];
            int[] remainingIds = (int[]) operation_response[(byte) 24];
            for (int i = 0; i < remainingIds.Length; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(remainingIds[i]);
                player.MaubinhPlayerStatus = mbStatuses[i];
                // A player still arranging gets the plain state icon. Any other status uses the
                // two-argument form, the same one ARRANGEMENT_DONE uses.
                if (mbStatuses[i] == MauBinhPlayerStatus.ARRANGEMENT)
                {
                    player.setState(true);
                }
                else
                {
                    player.setState(true, true);
                }
                if (player.Id == Mine.Id)
                {
                    // A restored knock shows the effect with the knock name computed from the
                    // local cards. Otherwise CheckStateUser labels the rows and may announce a
                    // knock.
                    if (player.MaubinhPlayerStatus == MauBinhPlayerStatus.MAU_BINH_KNOCK)
                    {
                        IsAnnounced = true;
                        EffectBaoBinh.gameObject.SetActive(true);
                        EffectBaoBinh.GetComponentInChildren<UILabel>().text =
                            getName(MauBinhRule.getMauBinhKnockType(player.ListCards));
                    }
                    else
                    {
                        CheckStateUser();
                    }
                }
            }
            // The non-animated deal positions every card at once. After its one-second wait, the
            // callback starts the auto-arrangement display for opponents, enables dragging of the
            // local cards and sets every state icon. This restore path does not show btnDone.
            StartCoroutine(doDealCards(false, () =>
            {
                foreach (int id in ListPlayerIds)
                {
                    MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(id);
                    if (id != Mine.Id)
                    {
                        player.startAutoArrangement();
                    }
                    else
                    {
                        for (int i = 0; i < player.ListCardItems.Count; i++)
                        {
                            MbCard mbCard = player.ListCardItems[i].GetComponent<MbCard>();
                            mbCard.SetCollider(true);
                        }
                    }
                    player.setState(true);
                }
            }));
            // Key 30 holds the time passed to the timer on this restore path. A fresh deal reads
            // it from key 10 instead.
            float autoPlayTime = (float) operation_response[(byte) 30];
            Timer.Begin(autoPlayTime);
        }
        else if (SubStatus == MauBinhStatus.COMPARE)
        {
            goListTypes.SetActive(false);
            lbLung.gameObject.SetActive(false);
            // Every seat's state icon is cleared, because arranging is over.
            foreach (BasePlayerController player in ListPlayers)
            {
                ((MauBinhPlayerController) player).setState(false);
            }
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerByIndex(i);
                if (player.Id == Mine.Id)
                {
                    // In the compare snapshot the local hand comes from key 30, not key 22.
                    int[] cards = (int[]) operation_response[(byte) 30];
                    player.setCards(cards);
                }
                BasePlayerController bp = getPlayerByIndex(i);
                bp.gameObject.transform.localPosition = GameConfigs.MauBinhPlayerPosition[bp.ClientPosition];
            }
            // isCompare moves the local cards into the small board layout, and the coroutine ends
            // after its wait without CheckStateUser or a callback. This branch of doDealCards has
            // no yield before its final wait, so every position is set before the next loop runs.
            StartCoroutine(doDealCards(false, null, true));
            // Every card item is then shown face down. The reveal calls below put faces back only
            // on the cards they handle.
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerByIndex(i);
                foreach (CardItemController cardItemController in player.ListCardItems)
                {
                    int index = player.ListCardItems.IndexOf(cardItemController);
                    cardItemController.setDepth(index);
                    cardItemController.show(string.Empty, false, null, Vector3.zero);
                }
            }
            // KNOCK is tested first, so the < SPECIAL branch handles the remaining row-comparison
            // states. SPECIAL is the sập result.
            CompareState compareState = (CompareState) operation_response[(byte) 22];
            if (compareState == CompareState.KNOCK)
            {
                int[] idsKnock = (int[]) operation_response[(byte) 23];
                MauBinhKnockType[] knockTypes =
                    (MauBinhKnockType[]) operation_response[(byte) 24];
                // Knock payload: ids, knock types, balances and full 13-card hands, as parallel
                // arrays.
                int[] balancesKnock = (int[]) operation_response[(byte) 25];
                int[][] cardsKnock = (int[][]) operation_response[(byte) 26];
                onOpenKnockCards(idsKnock, cardsKnock, knockTypes);
            }
            else if (compareState < CompareState.SPECIAL)
            {
                int[] ids = (int[]) operation_response[(byte) 23];
                MauBinhCardType[] cardTypes = (MauBinhCardType[]) operation_response[(byte) 24];
                int[] balances = (int[]) operation_response[(byte) 25];
                int[][] cards = (int[][]) operation_response[(byte) 26];
                // line is the row being compared (0, 1 or 2). time is how long each revealed card
                // stays enlarged in doShowCard.
                int line = (int) operation_response[(byte) 27];
                float time = (float) operation_response[(byte) 28];
                // Before row 0 is revealed, every card item of the compared players is
                // deactivated.
                if (line == 0)
                {
                    onHideAllCards(ids);
                }
                // Per-opponent details are parsed only when the local player is playing. For
                // spectators, detail stays null and onOpenCards skips the per-opponent results.
                MauBinhPlayerController currentPlayer =
                    (MauBinhPlayerController) ListPlayers.FirstOrDefault(x => x.Id == Mine.Id);
                Dictionary<string, int> balanceDetails = null;
                if (currentPlayer.Status == PlayerStatus.PLAYING)
                {
                    string strWinLop = (string) operation_response[(byte) 29];
                    // Key 29 is a JSON object mapping player-id strings to signed amounts.
                    // onOpenCards parses the keys back to int to match ids.
                    balanceDetails = JsonMapper.ToObject<Dictionary<string, int>>(strWinLop);
                }
                StartCoroutine(onOpenCards(line, ids, cards, cardTypes, balances, time, balanceDetails));
            }
            else if (compareState == CompareState.SPECIAL)
            {
                // Keys 33 and 34 are JSON maps keyed by the same player-id strings, holding
                // amounts and SapType values. onSapResult needs every key of the first map to be
                // present in the second.
                string strWinLop = (string) operation_response[(byte) 33];
                Dictionary<string, int> winSap = JsonMapper.ToObject<Dictionary<string, int>>(strWinLop);
                string strWinType = (string) operation_response[(byte) 34];
                Dictionary<string, SapType> winSapResult = JsonMapper.ToObject<Dictionary<string, SapType>>(strWinType);
                onSapResult(winSap, winSapResult);
            }
        }
    }

    /// <summary>
    /// Prepares a new hand: moves slots to game positions, re-inits every card item, and clears the
    /// knock flag, the knock effect and both buttons.
    /// </summary>
    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);
        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            BasePlayerController bp = getPlayerByIndex(i);
            bp.gameObject.transform.localPosition = GameConfigs.MauBinhPlayerPosition[bp.ClientPosition];
            ((MauBinhPlayerController) bp).initPosition(bp.ClientPosition);
        }
        // Outer loop over card slots, inner loop over players. It depends on every playing seat
        // holding at least NumCardsPerPlayer items, created in init.
        for (int i = 0; i < GameConfigs.NumCardsPerPlayer[GameId]; i++)
        {
            for (int j = 0; j < ListPlayerIds.Count; j++)
            {
                BasePlayerController player = getPlayerByIndex(j);
                CardItemController cardItem = player.ListCardItems[i];
                cardItem.init();
            }
        }
        // Cleared so the new hand can announce a knock again.
        IsAnnounced = false;
        EffectBaoBinh.gameObject.SetActive(false);
        btnDone.gameObject.SetActive(false);
        btnArrangement.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles one in-game phase update. Key 1 is the phase, and the remaining keys depend on that
    /// phase.
    /// </summary>
    public override void onTurn(OperationResponse operation_response)
    {
        base.onTurn(operation_response);
        MauBinhStatus status = (MauBinhStatus) operation_response[(byte) 1];
        lblStatus.gameObject.SetActive(false);
        IsAutoArrangement = false;
        // New hand. Key 3 holds the local cards and the local status starts at ARRANGEMENT. Unlike
        // the restore path, no saved order is applied here.
        if (status == MauBinhStatus.DEAL_CARDS)
        {
            SubStatus = status;
            ListCardsArea.SetActive(true);
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerByIndex(i);
                if (player.Id == Mine.Id)
                {
                    int[] cards = (int[]) operation_response[(byte) 3];
                    player.setCards(cards);
                    player.MaubinhPlayerStatus = MauBinhPlayerStatus.ARRANGEMENT;
                    foreach (CardItemController cardItemController in player.ListCardItems)
                    {
                        int index = player.ListCardItems.IndexOf(cardItemController);
                        cardItemController.setDepth(index);
                        cardItemController.show(player.ListCards[index].SpriteName, false, null,
                            player.CardsArea.transform.position);
                        MbCard mbCard = cardItemController.GetComponent<MbCard>();
                        mbCard.Value = player.ListCards[index].Value;
                        mbCard.SetDragCallback(SwapCard);
                    }
                }
                else
                {
                    foreach (CardItemController cardItemController in player.ListCardItems)
                    {
                        int index = player.ListCardItems.IndexOf(cardItemController);
                        cardItemController.setDepth(index);
                        cardItemController.show(string.Empty, false, null, Vector3.zero);
                    }
                }
            }
            // Animated deal. Once it finishes, the callback shows btnDone, starts opponents'
            // auto-arrangement, enables dragging of the local cards and sets every state icon.
            StartCoroutine(doDealCards(true, () =>
            {
                btnDone.gameObject.SetActive(true);
                foreach (int id in ListPlayerIds)
                {
                    MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(id);
                    if (id != Mine.Id)
                    {
                        player.startAutoArrangement();
                    }
                    else
                    {
                        for (int i = 0; i < player.ListCardItems.Count; i++)
                        {
                            MbCard mbCard = player.ListCardItems[i].GetComponent<MbCard>();
                            mbCard.SetCollider(true);
                        }
                    }
                    player.setState(true);
                }
            }));
            // Key 10 carries the timer value for a fresh deal.
            float autoPlayTime = (float) operation_response[(byte) 10];
            Timer.Begin(autoPlayTime);
        }
        else if (status == MauBinhStatus.ARRANGEMENT)
        {
            MauBinhPlayerStatus mbStatus = (MauBinhPlayerStatus) operation_response[(byte) 2];
            int userId = (int) operation_response[(byte) 3];
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(userId);
            player.MaubinhPlayerStatus = mbStatus;
            player.setState(true);
            onArrragementDisplay();
        }
        else if (status == MauBinhStatus.ARRANGEMENT_DONE)
        {
            MauBinhPlayerStatus mbStatus = (MauBinhPlayerStatus) operation_response[(byte) 2];
            int userId = (int) operation_response[(byte) 3];
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(userId);
            if (userId == Mine.Id)
            {
                if (mbStatus == MauBinhPlayerStatus.MAU_BINH_KNOCK)
                {
                    IsAnnounced = true;
                    EffectBaoBinh.gameObject.SetActive(true);
                    EffectBaoBinh.GetComponentInChildren<UILabel>().text =
                        getName(MauBinhRule.getMauBinhKnockType(player.ListCards));
                }
                btnArrangement.gameObject.SetActive(true);
                onArrragementDoneDisplay();
                btnArrangement.gameObject.SetActive(mbStatus != MauBinhPlayerStatus.MAU_BINH_KNOCK);
            }
            else
            {
                // Opponents' auto-arrangement display stops as soon as their submission arrives.
                player.stopAutoArrangement();
            }
            // The status is stored after the knock name is computed, so the icon below reflects
            // the new status.
            player.MaubinhPlayerStatus = mbStatus;
            player.setState(true, true);
        }
        else if (status == MauBinhStatus.END_ARRANGEMENT)
        {
            EffectBaoBinh.gameObject.SetActive(false);
            int[] playerIds = (int[]) operation_response[(byte) 2];
            MauBinhPlayerStatus[] mbStatuses =
                (MauBinhPlayerStatus[]) operation_response[(byte) 3];
            for (int i = 0; i < playerIds.Length; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(playerIds[i]);
                if (playerIds[i] == Mine.Id)
                {
                    // A local player still at NONE or ARRANGEMENT has the current order submitted
                    // automatically through onArrangementDone. The cards are then laid out in
                    // board layout.
                    if (player.MaubinhPlayerStatus == MauBinhPlayerStatus.NONE ||
                        player.MaubinhPlayerStatus == MauBinhPlayerStatus.ARRANGEMENT)
                    {
                        Debug.Log("Auto Send!!!");
                        onArrangementDone();
                    }
                    onArrragementDoneDisplay();
                }
                else
                {
                    player.stopAutoArrangement();
                }
                // State icons are cleared for every listed player.
                player.setState(false);
            }
            lblStatus.gameObject.SetActive(true);
            lblStatus.text = MB_HET_XEP_BAI;
            lbLung.gameObject.SetActive(false);
            btnArrangement.gameObject.SetActive(false);
            Timer.gameObject.SetActive(false);
        }
        else if (status == MauBinhStatus.COMPARE)
        {
            EffectBaoBinh.gameObject.SetActive(false);
            lbLung.gameObject.SetActive(false);
            CompareState compareState = (CompareState) operation_response[(byte) 2];
            if (compareState == CompareState.KNOCK)
            {
                // In the knock state, knock reveals (keys 3 to 6) and lủng reveals (keys 7 and 8)
                // are each optional, and one message can carry both.
                if (operation_response.Parameters.Keys.Contains((byte) 3))
                {
                    int[] idsKnock = (int[]) operation_response[(byte) 3];
                    MauBinhKnockType[] knockTypes =
                        (MauBinhKnockType[]) operation_response[(byte) 4];
                    int[] balancesKnock = (int[]) operation_response[(byte) 5];
                    int[][] cardsKnock = (int[][]) operation_response[(byte) 6];
                    onOpenKnockCards(idsKnock, cardsKnock, knockTypes);
                }
                if (operation_response.Parameters.Keys.Contains((byte) 7))
                {
                    int[] idsLung = (int[]) operation_response[(byte) 7];
                    int[][] cardsLung = (int[][]) operation_response[(byte) 8];
                    onOpenLungCards(idsLung, cardsLung);
                }
            }
            else if (compareState < CompareState.SPECIAL)
            {
                EffectBaoBinh.gameObject.SetActive(false);
                lblStatus.gameObject.SetActive(true);
                lblStatus.text = MB_SO_SANH;
                int[] ids = (int[]) operation_response[(byte) 3];
                MauBinhCardType[] cardTypes = (MauBinhCardType[]) operation_response[(byte) 4];
                int[] balances = (int[]) operation_response[(byte) 5];
                int[][] cards = (int[][]) operation_response[(byte) 6];
                int line = (int) operation_response[(byte) 7];
                float time = (float) operation_response[(byte) 8];
                // Row 0 starts the sequence, so the card items of the compared players are hidden
                // first.
                if (line == 0)
                {
                    onHideAllCards(ids);
                }
                MauBinhPlayerController currentPlayer =
                    (MauBinhPlayerController) ListPlayers.FirstOrDefault(x => x.Id == Mine.Id);
                Dictionary<string, int> balanceDetails = null;
                if (currentPlayer.Status == PlayerStatus.PLAYING &&
                    operation_response.Parameters.Keys.Contains((byte) 9))
                {
                    string strWinLop = (string) operation_response[(byte) 9];
                    balanceDetails = JsonMapper.ToObject<Dictionary<string, int>>(strWinLop);
                }
                StartCoroutine(onOpenCards(line, ids, cards, cardTypes, balances, time, balanceDetails));
            }
            else if (compareState == CompareState.SPECIAL)
            {
                EffectBaoBinh.gameObject.SetActive(false);
                lblStatus.gameObject.SetActive(true);
                lblStatus.text = MB_SO_SAP_CHI;
                string strWinLop = (string) operation_response[(byte) 3];
                Dictionary<string, int> winSap = JsonMapper.ToObject<Dictionary<string, int>>(strWinLop);
                string strWinType = (string) operation_response[(byte) 4];
                Dictionary<string, SapType> winSapResult = JsonMapper.ToObject<Dictionary<string, SapType>>(strWinType);
                onSapResult(winSap, winSapResult);
            }
        }
        else if (status == MauBinhStatus.FINISHED)
        {
            EffectBaoBinh.gameObject.SetActive(false);
            lbLung.gameObject.SetActive(false);
            goListTypes.SetActive(false);
            lblStatus.gameObject.SetActive(true);
            lblStatus.text = MB_KET_QUA;
            lblStatus.gameObject.SetActive(false);
            SubStatus = status;
            int[] ids = (int[]) operation_response[(byte) 2];
            int[] rankInBoards = (int[]) operation_response[(byte) 3];
            for (int i = 0; i < ids.Length; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerByIndex(i);
                player.hideTurnResult();
                player.setRankInBoard(rankInBoards[i]);
                player.showEffectWinMauBinh(false);
                player.showEffectLung(false);
                player.showKnockOrLungTypeCard(string.Empty);
                if (player.Id == Mine.Id)
                {
                    // For the local player, a rank of zero or more plays the win sound and a
                    // negative rank plays the lose sound.
                    if (rankInBoards[i] >= 0)
                    {
                        SoundController.play(SoundController.Instance.Win);
                    }
                    else
                    {
                        SoundController.play(SoundController.Instance.Lose);
                    }
                }
                player.Status = PlayerStatus.FINISHED;
            }
        }
    }

    /// <summary>
    /// Reveals one row for all listed players as a timed sequence. The local player goes first,
    /// then each other player with pauses of 0.25, 0.25 and 0.3 seconds. After 1.5 seconds every
    /// player's row result is shown. userCards, cardTypes and balances are parallel to ids.
    /// </summary>
    private IEnumerator onOpenCards(int line, int[] ids, int[][] userCards, MauBinhCardType[] cardTypes,
        int[] balances, float time, Dictionary<string, int> detail = null)
    {
        // 5 for rows 0 and 1, 3 for row 2. The existing split below uses this to tell whether
        // extra cards were sent.
        int maxCardInLine = getMaxCardInLine(line);
        List<int[]> cardsOfCompareLung = new List<int[]>();
        // When the server sends more cards than this row holds, each array carries the rows
        // already revealed followed by the current one. For example, with line 1 and 10 cards, the
        // first 10 - 5 = 5 cards are the earlier rows and Skip(10 - 5) keeps the last 5 as the
        // current row.
        if (userCards[0].Length > maxCardInLine)
        {
            for (int i = 0; i < userCards.Length; i++)
            {
                int[] lungCards = userCards[i].Take(userCards[i].Length - maxCardInLine).ToArray();
                cardsOfCompareLung.Add(lungCards);
                int skip = userCards[i].Length - maxCardInLine;
                userCards[i] = userCards[i].Skip(skip).Take(maxCardInLine).ToArray();
            }
            for (int i = 0; i < ids.Length; i++)
            {
                MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
                // The earlier rows' cards fill the first card items, five to a row.
                for (int j = 0; j < cardsOfCompareLung[i].Length; j++)
                {
                    CCard card = new CCard(GameCode.MAU_BINH, cardsOfCompareLung[i][j]);
                    CardItemController cardItem = player.ListCardItems[j];
                    cardItem.show(card.SpriteName);
                }
            }
        }
        // currentIndex is the local player's position in ids, or -1 when absent. It is read only
        // inside the Contains branch.
        MauBinhPlayerController currentPlayer = (MauBinhPlayerController) getPlayerById(Mine.Id);
        int currentIndex = Array.FindIndex(ids, x => x == Mine.Id);
        if (ids.Contains(Mine.Id))
        {
            // Card item i belongs to row i/5, so items 0-4 are row 0, 5-9 are row 1 and 10-12 are
            // row 2. i - 5*line maps the item to its place in the row array; for example, item 11
            // in row 2 reads card 1.
            for (int i = 0; i < currentPlayer.ListCardItems.Count; i++)
            {
                int currentLine = i/5;
                CardItemController cardItem = currentPlayer.ListCardItems[i];
                if (currentLine == line)
                {
                    CCard card = new CCard(GameCode.MAU_BINH, userCards[currentIndex][i - 5*line]);
                    // Depth while enlarged is 100 + i, above every settled card. The settled depth
                    // is 50 + i - 50*line: item 3 in row 0 ends at 53, item 7 in row 1 ends at 7,
                    // and item 11 in row 2 ends at -39. Later rows therefore settle beneath
                    // earlier ones. The cards of a row animate in parallel.
                    StartCoroutine(doShowCard(cardItem, card.SpriteName, 100 + i, 50 + i - 50*line, time));
                }
            }
            yield return new WaitForSeconds(0.25f);
            // The local row's type name appears 0.25 seconds after its cards start to open.
            currentPlayer.showTypeCard(getName(cardTypes[currentIndex]));
        }
        yield return new WaitForSeconds(.25f);
        // The local player is skipped in this loop because its row was revealed above, but the
        // per-player pauses still run.
        for (int i = 0; i < ids.Length; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
            if (player.Id != Mine.Id)
            {
                player.hideTurnResult();
                for (int j = 0; j < player.ListCardItems.Count; j++)
                {
                    int currentLine = j/5;
                    CardItemController cardItem = player.ListCardItems[j];
                    if (currentLine == line)
                    {
                        CCard card = new CCard(GameCode.MAU_BINH, userCards[i][j - 5*line]);
                        StartCoroutine(doShowCard(cardItem, card.SpriteName, 100 + j, 50 + j - 50*line, time));
                    }
                }
            }
            yield return new WaitForSeconds(0.25f);
            // An opponent's amount against the local player is shown only when details exist and
            // the local player took part. Detail must hold an entry for every listed opponent;
            // otherwise key is null and the lookup throws.
            if (player.Id != currentPlayer.Id && detail != null && ids.Contains(Mine.Id))
            {
                string key = detail.Keys.FirstOrDefault(x => int.Parse(x) == ids[i]);
                int value = detail[key];
                player.showTurnResult(getName(cardTypes[i]), value.ToString(), value >= 0);
            }
            yield return new WaitForSeconds(0.3f);
        }
        // The local type label is cleared. After 1.5 seconds each player's row type and balance
        // are shown, with zero counted as a win.
        currentPlayer.showTypeCard(string.Empty);
        yield return new WaitForSeconds(1.5f);
        for (int i = 0; i < ids.Length; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
            player.showTurnResult(getName(cardTypes[i]), balances[i].ToString(), balances[i] >= 0);
        }
    }

    /// <summary>
    /// Shows every card of each knocking player face up at once, then shows the knock name and the
    /// win effect. Each userCards[i] must hold at least as many values as the player has card
    /// items.
    /// </summary>
    private void onOpenKnockCards(int[] ids, int[][] userCards, MauBinhKnockType[] types)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
            for (int j = 0; j < player.ListCardItems.Count; j++)
            {
                int index = j%5;
                int line = j/5;
                CCard card = new CCard(GameCode.MAU_BINH, userCards[i][j]);
                CardItemController cardItem = player.ListCardItems[j];
                cardItem.show(card.SpriteName);
                // Depth is 20 + position in row - row, so cards further right sit on top within a
                // row and lower rows sit beneath. For example, item 7 (row 1, position 2) gets 21.
                int depth = 20 + index - line;
                cardItem.setDepth(depth);
            }
            player.showKnockOrLungTypeCard(getName(types[i]));
            player.showEffectWinMauBinh(true);
        }
    }

    /// <summary>
    /// Same full-hand reveal and depth rule as onOpenKnockCards, but with the fixed lủng label and
    /// the lủng effect for each listed player.
    /// </summary>
    private void onOpenLungCards(int[] ids, int[][] userCards)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
            for (int j = 0; j < player.ListCardItems.Count; j++)
            {
                int index = j%5;
                int line = j/5;
                CCard card = new CCard(GameCode.MAU_BINH, userCards[i][j]);
                CardItemController cardItem = player.ListCardItems[j];
                cardItem.show(card.SpriteName);
                int depth = 20 + index - line;
                cardItem.setDepth(depth);
            }
            player.showKnockOrLungTypeCard("LỦNG");
            player.showEffectLung(true);
        }
    }

    /// <summary>
    /// Keys in both maps are player ids as strings and are parsed with int.Parse. A key missing
    /// from sapType throws at the indexer.
    /// </summary>
    private void onSapResult(Dictionary<string, int> sap, Dictionary<string, SapType> sapType)
    {
        foreach (KeyValuePair<string, int> kv in sap)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(int.Parse(kv.Key));
            SapType type = sapType[kv.Key];
            player.showSapResult(getName(type), kv.Value, type);
        }
    }

    /// <summary>
    /// Deactivates the card items of players whose Id is in ids. Every other seat is left
    /// untouched.
    /// </summary>
    public void onHideAllCards(int[] ids)
    {
        foreach (BasePlayerController player in ListPlayers)
        {
            if (!ids.Contains(player.Id))
            {
                continue;
            }
            foreach (CardItemController cardItem in player.ListCardItems)
            {
                cardItem.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Enlarges a card, sets its face and raises it to depthZoomIn. After time seconds it shrinks
    /// the card again and lowers it to depthZoomOut.
    /// </summary>
    private IEnumerator doShowCard(CardItemController cardItem, string spriteName, int depthZoomIn, int depthZoomOut,
        float time)
    {
        cardItem.onZoomIn(0.5f, 0.8f);
        cardItem.show(spriteName);
        cardItem.setDepth(depthZoomIn);
        yield return new WaitForSeconds(time);
        cardItem.onZoomOut(0.5f, 0.5f);
        cardItem.setDepth(depthZoomOut);
    }

    /// <summary>
    /// Writes each listed player's balance into lblChi and the row type name into lblTurnResult.
    /// ids, cardTypes and balances are parallel.
    /// </summary>
    private void SetWinTurn(int[] ids, MauBinhCardType[] cardTypes, int[] balances)
    {
        for (int i = 0; i < ids.Length; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
            player.lblChi.text = balances[i].ToString();
            player.lblTurnResult.text = getName(cardTypes[i]);
        }
    }

    /// <summary>
    /// Places 13 card slots in row-major order and, for each slot, visits every player in turn.
    /// With effect set, each card waits 0.07 seconds, so four players take 52 × 0.07 = 3.64 seconds
    /// before the final one-second wait.
    /// </summary>
    private IEnumerator doDealCards(bool effect, Action callback, bool isCompare = false)
    {
        if (effect)
        {
            for (int i = 0; i < 13; i++)
            {
                // Slot i sits in row i/5 at position i%5. For example, slot 12 is row 2, position
                // 2.
                int cardIndex = i%5;
                int line = i/5;
                for (int j = 0; j < ListPlayerIds.Count; j++)
                {
                    BasePlayerController player = getPlayerByIndex(j);
                    CardItemController cardItem = player.ListCardItems[i];
                    cardItem.init();
                    Vector3 endPosition = Vector3.zero;
                    MbCard mbCard = cardItem.GetComponent<MbCard>();
                    if (player.Id == Mine.Id)
                    {
                        // Local hand layout: rows step by CardOnHandOffsetY3 and cards step by
                        // CardOnHandOffsetX3. Depth 20 + position - row makes cards on the right
                        // overlap those on the left; slot 6 gets 20.
                        endPosition = player.CardsArea.transform.position + GameConfigs.CardOnHandOffsetY3*line;
                        int depth = 20 + cardIndex - line;
                        cardItem.setDepth(depth);
                        mbCard.SetCurrentDepth(depth);
                        endPosition += GameConfigs.CardOnHandOffsetX3*cardIndex;
                        cardItem.onZoomIn(0.15f, 1.2f);
                        cardItem.onMoveCard(Vector3.zero, endPosition, 0.25f, true);
                        cardItem.onOpenCard(0.15f, 0.2f);
                        cardItem.Opened = false;
                        SoundController.play(SoundController.Instance.DealCard);
                    }
                    else
                    {
                        // Opponent layout at 0.6 scale. Depth 20 - position - row puts the
                        // leftmost card on top. The collider is disabled so these cards cannot be
                        // dragged.
                        const float scale = .6f;
                        endPosition = player.CardsArea.transform.position + GameConfigs.CardOnBoardOffsetY4*line;
                        int depth = 20 - cardIndex - line;
                        cardItem.setDepth(depth);
                        mbCard.SetCurrentDepth(depth);
                        cardItem.onZoomOut(.07f, scale);
                        endPosition += GameConfigs.CardOnBoardOffset4*cardIndex;
                        cardItem.onMoveCard(Vector3.zero, endPosition, 0.25f, true);
                        mbCard.DisableCollider();
                    }
                    // The resting position is recorded on MbCard. SortListCard later tweens cards
                    // to each other's CurrentPos.
                    mbCard.SetCurrentPos(endPosition);
                    yield return new WaitForSeconds(0.07f);
                }
            }
        }
        else
        {
            // Without effect, every position is set immediately with no per-card wait. The local
            // hand uses hand layout at 1.15 scale with faces from ListCards, or the board layout
            // at normal scale when isCompare is set.
            for (int i = 0; i < 13; i++)
            {
                int cardIndex = i%5;
                int line = i/5;
                for (int j = 0; j < ListPlayerIds.Count; j++)
                {
                    BasePlayerController player = getPlayerByIndex(j);
                    CardItemController cardItem = player.ListCardItems[i];
                    cardItem.init();
                    Vector3 endPosition = Vector3.zero;
                    MbCard mbCard = cardItem.GetComponent<MbCard>();
                    if (player.Id == Mine.Id)
                    {
                        if (!isCompare)
                        {
                            int depth = 20 + cardIndex - line;
                            cardItem.setDepth(depth);
                            mbCard.SetCurrentDepth(depth);
                            endPosition = player.CardsArea.transform.position + GameConfigs.CardOnHandOffsetY3*line;
                            endPosition += GameConfigs.CardOnHandOffsetX3*cardIndex;
                            cardItem.gameObject.transform.localScale = new Vector3(1.15f, 1.15f, 1f);
                            cardItem.transform.position = endPosition;
                            cardItem.show(player.ListCards[i].SpriteName);
                        }
                        else
                        {
                            int depth = 20 + cardIndex - line;
                            cardItem.setDepth(depth);
                            mbCard.SetCurrentDepth(depth);
                            endPosition = player.CardsArea.transform.position + GameConfigs.CardOnBoardOffsetY4*line;
                            endPosition += GameConfigs.CardOnBoardOffset4*cardIndex;
                            cardItem.gameObject.transform.localScale = Vector3.one;
                            cardItem.onMoveCard(cardItem.transform.position, endPosition, 0.25f, true);
                        }
                        SoundController.play(SoundController.Instance.DealCard);
                    }
                    else
                    {
                        int depth = 20 - cardIndex - line;
                        cardItem.setDepth(depth);
                        mbCard.SetCurrentDepth(depth);
                        endPosition = player.CardsArea.transform.position + GameConfigs.CardOnBoardOffsetY4*line;
                        endPosition += GameConfigs.CardOnBoardOffset4*cardIndex;
                        cardItem.gameObject.transform.localScale = Vector3.one*.6f;
                        cardItem.transform.position = endPosition;
                        mbCard.DisableCollider();
                    }
                    mbCard.SetCurrentPos(endPosition);
                }
            }
        }
        // After a one-second wait, outside the compare phase, the row types and the
        // invalid-arrangement check are evaluated, then the optional callback runs (it enables
        // dragging and state icons).
        yield return new WaitForSeconds(1f);
        // The compare restore ends here and skips the row check and the callback.
        if (isCompare) yield break;
        CheckStateUser();
        lblStatus.gameObject.SetActive(true);
        lblStatus.text = MB_CHO_XEP_BAI;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Splits the local ListCards into rows and labels each row's type. It then either announces a
    /// valid knock once or marks lủng when an earlier row is weaker than the row after it. If the
    /// local player is not found, it does nothing.
    /// </summary>
    public void CheckStateUser()
    {
        BasePlayerController player = getPlayerById(Mine.Id);
        if (player == null)
        {
            return;
        }
        List<List<CCard>> ListLines = MauBinhRule.divideListCards(player.ListCards);
        List<MauBinhCardType> listCardType = MauBinhRule.getListLineType(ListLines);
        goListTypes.SetActive(true);
        for (int i = 0; i < listCardType.Count; i++)
        {
            // Labels read as a number from 1 plus the type name, for example "2. Thú" for the
            // second row.
            ListCurrentType[i].text = $"{i + 1}. {getName(listCardType[i])}";
        }
        MauBinhKnockType knockType = MauBinhRule.getMauBinhKnockType(player.ListCards);
        Debug.Log("Knock Type" + knockType);
        // A knock is announced only when a knock type exists, the current order passes
        // CheckArrangementBinh and no announcement has been recorded. The row labels are then
        // hidden and the lủng check is skipped.
        if (knockType != MauBinhKnockType.NONE && MauBinhRule.CheckArrangementBinh(knockType, player.ListCards) &&
            !IsAnnounced)
        {
            Debug.Log("Call!!!!!!!!!!");
            lbLung.gameObject.SetActive(false);
            goListTypes.SetActive(false);
            onAnnounced();
            return;
        }
        lbLung.gameObject.SetActive(false);

        // Adjacent rows are compared: with 3 rows the pairs are (0,1) and (1,2). A lower enum
        // value in the earlier row marks lủng.
        for (int i = 0; i < ListLines.Count - 1; i++)
        {
            MauBinhCardType type1 = MauBinhRule.getLineType(ListLines[i], false);
            MauBinhCardType type2 = MauBinhRule.getLineType(ListLines[i + 1], false);
            if (type1 < type2)
            {
                // Lủng
                lbLung.gameObject.SetActive(true);
            }
            else if (type1 == type2 && type1 != MauBinhCardType.HIGH_CARD)
            {
                // Equal non-high-card types fall back to compareMaxCard, and a result of 2 also
                // marks lủng. Two high-card rows of equal type are not compared further.
                int result = MauBinhRule.compareMaxCard(type1, type2, ListLines[i], ListLines[i + 1]);
                if (result == 2)
                {
                    lbLung.gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Sends a knock status (key 2) together with the card values in their current order (key 3).
    /// IsAnnounced is set only when the ARRANGEMENT_DONE turn comes back with a knock.
    /// </summary>
    public void onAnnounced()
    {
        BasePlayerController player = getPlayerById(Mine.Id);
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 2, MauBinhPlayerStatus.MAU_BINH_KNOCK},
            {(byte) 3, player.ListCards.Select(x => x.Value).ToArray()}
        };
        MessageSender.MTurn(data);
    }

    /// <summary>
    /// Builds the arranged order row by row: rows of 5, 5 and 3 cards taken with a running offset
    /// of 0, 5 and 10. Each row is rearranged by its type, the visible cards are sorted to match,
    /// and the ARRANGEMENT_DONE status is sent with the current ListCards values.
    /// </summary>
    public void onArrangementDone()
    {
        BasePlayerController player = getPlayerById(Mine.Id);
        List<MauBinhCardType> lineTypes = new List<MauBinhCardType>();
        List<CCard> cards = new List<CCard>();
        int skip = 0;
        for (int i = 0; i < 3; i++)
        {
            int maxCardInLine = getMaxCardInLine(i);
            List<CCard> lineCards = player.ListCards.GetRange(skip, maxCardInLine);
            bool thungPhaSanh = false;
            // At i == 2, lineTypes already holds the first two rows. When both are FLUSH or both
            // are STRAIGHT, the third row is typed with the thungPhaSanh flag.
            if (i == 2 && lineTypes[0] == lineTypes[1])
            {
                if (lineTypes[0] == MauBinhCardType.FLUSH || lineTypes[0] == MauBinhCardType.STRAIGHT)
                {
                    thungPhaSanh = true;
                }
            }
            MauBinhCardType type = MauBinhRule.getLineType(lineCards, thungPhaSanh);
            lineTypes.Add(type);
            List<CCard> arrangedCards = MauBinhRule.getCardsByType(type, lineCards, true);
            // Union appends each row's arranged cards and drops any element equal to one already
            // added.
            cards = cards.Union(arrangedCards).ToList();
            skip += maxCardInLine;
        }
        SortListCard(cards);
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 2, MauBinhPlayerStatus.ARRANGEMENT_DONE},
            {(byte) 3, player.ListCards.Select(x => x.Value).ToArray()}
        };
        MessageSender.MTurn(data);
    }

    /// <summary>
    /// Hides btnDone and moves the 13 local card items into the small board layout at 0.6 scale.
    /// Depth is 100 + position - row so they stay above other cards. Dragging stops and the
    /// colliders turn off so the hand can no longer be changed.
    /// </summary>
    public void onArrragementDoneDisplay()
    {
        btnDone.gameObject.SetActive(false);
        BasePlayerController player = getPlayerById(Mine.Id);
        if (player == null)
        {
            return;
        }
        for (int i = 0; i < 13; i++)
        {
            int index = i%5;
            int line = i/5;
            CardItemController cardItem = player.ListCardItems[i];
            Vector3 tempPosition = Vector3.zero;
            MbCard mbCard = cardItem.GetComponent<MbCard>();
            tempPosition = player.CardsArea.transform.position + GameConfigs.CardOnBoardOffsetY4*line;
            cardItem.setDepth(100 + index - line);
            tempPosition += GameConfigs.CardOnBoardOffset4*index;
            cardItem.onZoomOut(.07f, .6f);
            cardItem.onMoveCard(cardItem.transform.position, tempPosition, 0.25f, true);
            SoundController.play(SoundController.Instance.DealCard);
            mbCard.SetCurrentPos(tempPosition);
            mbCard.StopDragging(mbCard.gameObject);
            mbCard.SetCollider(false);
        }
    }

    /// <summary>
    /// Sends an ARRANGEMENT status with the current card values. This is the same message shape as
    /// onArrangementDone and onAnnounced.
    /// </summary>
    public void onArrangement()
    {
        BasePlayerController player = getPlayerById(Mine.Id);
        if (player == null)
        {
            return;
        }
        Dictionary<byte, object> data = new Dictionary<byte, object>
        {
            {(byte) 2, MauBinhPlayerStatus.ARRANGEMENT},
            {(byte) 3, player.ListCards.Select(x => x.Value).ToArray()}
        };
        MessageSender.MTurn(data);
    }

    /// <summary>
    /// Opposite of onArrragementDoneDisplay: returns the local cards to hand layout at 1.2 zoom
    /// with depth 20 + position - row and the colliders on. It then hides btnArrangement and shows
    /// btnDone.
    /// </summary>
    public void onArrragementDisplay()
    {
        BasePlayerController player = getPlayerById(Mine.Id);
        if (player == null)
        {
            return;
        }
        for (int i = 0; i < 13; i++)
        {
            int index = i%5;
            int line = i/5;
            CardItemController cardItem = player.ListCardItems[i];
            Vector3 tempPosition = Vector3.zero;
            MbCard mbCard = cardItem.GetComponent<MbCard>();
            tempPosition = player.CardsArea.transform.position + GameConfigs.CardOnHandOffsetY3*line;
            int depth = 20 + index - line;
            cardItem.setDepth(depth);
            tempPosition += GameConfigs.CardOnHandOffsetX3*index;
            cardItem.onZoomIn(.15f, 1.2f);
            cardItem.onMoveCard(cardItem.transform.position, tempPosition, 0.25f, true);
            SoundController.play(SoundController.Instance.DealCard);
            mbCard.SetCurrentPos(tempPosition);
            mbCard.SetCollider(true);
        }
        btnArrangement.gameObject.SetActive(false);
        btnDone.gameObject.SetActive(true);
    }

    /// <summary>
    /// Drag callback that receives the values of the two cards involved. Swapping the same indices
    /// in ListCards and ListCardItems keeps index i of both lists on the same card. The rows are
    /// then re-checked and the new order is saved. Both values are expected to be in the local
    /// hand.
    /// </summary>
    public void SwapCard(int firstValue, int secondValue)
    {
        MauBinhPlayerController player = (MauBinhPlayerController) ListPlayers.FirstOrDefault(x => x.Id == Mine.Id);
        if (player == null)
        {
            return;
        }
        int index1 = player.ListCards.FindIndex(x => x.Value == firstValue);
        int index2 = player.ListCards.FindIndex(x => x.Value == secondValue);
        Utils.Swap(ref player.ListCards, index1, index2);
        Utils.Swap(ref player.ListCardItems, index1, index2);
        CheckStateUser();
        AutoSave();
    }

    /// <summary>
    /// Maps a row type to its display name. Any value without a case returns an empty string.
    /// </summary>
    public string getName(MauBinhCardType type)
    {
        switch (type)
        {
            case MauBinhCardType.HIGH_CARD:
                return "Mậu thầu";
            case MauBinhCardType.PAIR:
                return "Đôi";
            case MauBinhCardType.TWO_PAIRS:
                return "Thú";
            case MauBinhCardType.THREE_OF_A_KIND:
                return "Sám";
            case MauBinhCardType.STRAIGHT:
                return "Sảnh";
            case MauBinhCardType.FLUSH:
                return "Thùng";
            case MauBinhCardType.FULL_HOUSE:
                return "Cù lũ";
            case MauBinhCardType.FOUR_OF_A_KIND:
                return "Tứ quý";
            case MauBinhCardType.STRAIGHT_FLUSH:
                return "Thùng phá sảnh";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps a knock type to its display name. NONE and unknown values return an empty string.
    /// </summary>
    public string getName(MauBinhKnockType type)
    {
        switch (type)
        {
            case MauBinhKnockType.NONE:
                return string.Empty;
            case MauBinhKnockType.THREE_STRAIGHT:
                return MB_KNOCK_3_STRAIGHT;
            case MauBinhKnockType.THREE_FLUSH:
                return MB_KNOCK_3_FLUSH;
            case MauBinhKnockType.SIX_PAIRS:
                return MB_KNOCK_6_PAIRS;
            case MauBinhKnockType.SAME_COLOR:
                return MB_KNOCK_SAME_COLOR;
            case MauBinhKnockType.DRAGON_STRAIGHT:
                return MB_KNOCK_DRAGON_STRAIGHT;
            case MauBinhKnockType.KING_DRAGON:
                return MB_KNOCK_KING_DRAGON;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps a sập type to its display name. NONE and unknown values return an empty string.
    /// </summary>
    public string getName(SapType type)
    {
        switch (type)
        {
            case SapType.NONE:
                return string.Empty;
            case SapType.THUA_SAP_3_CHI:
                return MB_THUA_SAP_3_CHI;
            case SapType.THANG_SAP_3_CHI:
                return MB_THANG_SAP_3_CHI;
            case SapType.THANG_SAP_LANG:
                return MB_THANG_SAP_LANG;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Rows 0 and 1 hold 5 cards and row 2 holds 3, giving 5 + 5 + 3 = 13. Any other row index
    /// returns -1.
    /// </summary>
    public int getMaxCardInLine(int line)
    {
        if (line < 0 || line > 2)
        {
            return -1;
        }
        return line == 2 ? 3 : 5;
    }

    /// <summary>
    /// Stores the local card values in their current order as a JSON list under one PlayerPrefs
    /// key. Each save overwrites the previous one, so only the latest order is kept.
    /// </summary>
    public void AutoSave()
    {
        string path = "MauBinhCard";
        MauBinhPlayerController player = (MauBinhPlayerController) ListPlayers.FirstOrDefault(x => x.Id == Mine.Id);
        if (player == null)
        {
            return;
        }
        List<int> cards = player.ListCards.Select(x => x.Value).ToList();
        PlayerPrefs.SetString(path, JsonMapper.ToJson(cards));
    }

    /// <summary>
    /// Replaces cards with the saved order only when the saved list has the same length and
    /// contains every dealt value. For example, 13 dealt values saved earlier in a different order
    /// come back in the saved order. Any mismatch, or no saved entry, leaves cards as dealt.
    /// </summary>
    public void AutoLoad(ref int[] cards)
    {
        string path = "MauBinhCard";
        string playerPreFsAutoCards = PlayerPrefs.GetString(path, string.Empty);
        if (string.IsNullOrEmpty(playerPreFsAutoCards))
        {
            return;
        }
        List<int> listCards = JsonMapper.ToObject<List<int>>(playerPreFsAutoCards);
        if (cards.Length != listCards.Count)
        {
            return;
        }
        for (int i = 0; i < cards.Length; i++)
        {
            if (!listCards.Contains(cards[i]))
            {
                return;
            }
        }
        cards = listCards.ToArray();
    }

    /// <summary>
    /// For each target position i, finds where that card now sits in the local ListCards. If the
    /// positions differ, the two card items tween to each other's CurrentPos over 0.2 seconds in
    /// world space, and changeData is called on the pair.
    /// </summary>
    public void SortListCard(List<CCard> listCards)
    {
        MauBinhPlayerController player = (MauBinhPlayerController) ListPlayers.FirstOrDefault(x => x.Id == Mine.Id);
        for (int i = 0; i < listCards.Count; i++)
        {
            int value = listCards[i].Value;
            int index = player.ListCards.FindIndex(x => x.Value == value);
            if (index == i)
            {
                continue;
            }
            CardItemController cardItemController1 = player.ListCardItems[i];
            MbCard mbCard1 = cardItemController1.GetComponent<MbCard>();
            CardItemController cardItemController2 = player.ListCardItems[index];
            MbCard mbCard2 = cardItemController2.GetComponent<MbCard>();
            cardItemController1.GetComponent<TweenPosition>().worldSpace = true;
            cardItemController2.GetComponent<TweenPosition>().worldSpace = true;
            TweenPosition.Begin(cardItemController1.gameObject, 0.2f, mbCard2.CurrentPos);
            TweenPosition.Begin(cardItemController2.gameObject, 0.2f, mbCard1.CurrentPos);
            cardItemController1.GetComponent<MbCard>()
                .changeData(cardItemController1.gameObject, cardItemController2.gameObject, false);
        }
    }

    /// <summary>
    /// Applies the final balances and chips by index, also updating Mine's balance for the local
    /// player. After one second it clears state icons and moves the listed players back to the
    /// general seat positions. Reads keys 1 to 4 and 6.
    /// </summary>
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        int[] rank_in_boards = (int[]) operation_response[(byte) 1];
        long[] balances = (long[]) operation_response[(byte) 2];
        long[] result_balances = (long[]) operation_response[(byte) 3];
        long[] chips = (long[]) operation_response[(byte) 4];
        int[] ids = (int[]) operation_response[(byte) 6];

        ListCardsArea.SetActive(false);

        // Viewing is captured before the wait, so only a player who was not viewing at the start
        // goes to onWait afterwards.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        foreach (BasePlayerController player in ListPlayers)
        {
            // Every seat's end-game chi label is hidden before the new values are applied.
            player.lblChiEndGame.gameObject.SetActive(false);
        }
        for (int i = 0; i < ids.Length; i++)
        {
            BasePlayerController currentPlayer = getPlayerByIndex(i);
            currentPlayer.setBalance(balances[i]);
            currentPlayer.setChip(chips[i]);
            if (currentPlayer.Id == Mine.Id)
            {
                Mine.setBalance(balances[i], GameController.TypeMoneyBet);
            }
        }
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < ids.Length; i++)
        {
            MauBinhPlayerController player = (MauBinhPlayerController) getPlayerById(ids[i]);
            if (player != null)
            {
                player.setState(false);
                player.gameObject.transform.localPosition = GameConfigs.PlayerUIPositions[GameId][player.ClientPosition];
            }
        }
        if (!viewing)
        {
            onWait();
        }
    }
}
