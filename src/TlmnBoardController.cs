/*
 * Drives the client side of a card-game board from server operation responses.
 * onBoardInfosResponse rebuilds the table from a full snapshot, onStartGame and onTurn move the
 * game forward step by step, and onEndGame settles balances. Every seat draws its hand from a pool
 * of card item objects that init creates once. Hand and table cards are laid out and animated from
 * that pool, and the local player's plays or skips go out through MessageSender.MTurn. SubStatus,
 * TurnPlayer, BoardCards, BoardCardItems and BoardCardDepth are shared by all handlers, so a turn
 * message can only be read correctly after earlier messages have set TurnPlayer and the table
 * lists.
 */
using Facebook.Unity;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using MiniJSON;

/// <summary>
/// Builds on BaseBoardController and uses its ListPlayers, ListPlayerIds, Mine, getPlayerByIndex,
/// getPlayerById and doStartTurnTimer; player-indexed arrays from the server are read by seat index
/// through getPlayerByIndex.
/// </summary>
public class TlmnBoardController : BaseBoardController {
    // game board
    public GameObject btnSortCards;
    public UIButton btnGambleCards;
    public UIButton btnSkipTurn;
    public UILabel lblCardType;
    /// <summary>
    /// Cards now on the table, kept sorted ascending by Value; TlmnRule checks the local selection
    /// against them, and they are cleared whenever a new play lands or a new round starts.
    /// </summary>
    public List<CCard> BoardCards;
    [HideInInspector]
    TlmnStatus SubStatus { get; set; }
    /// <summary>
    /// Hand size used for all remaining-card arithmetic: CardsUsedCount = 13 - remaining, so 9
    /// cards left means 4 used.
    /// </summary>
    const int DEFAULT_NUMBER_CARD = 13;
    /// <summary>
    /// Card item objects currently on the table, borrowed from the players' pools; older ones are
    /// greyed out when a new play arrives.
    /// </summary>
    public List<CardItemController> BoardCardItems { get; set; }
    /// <summary>
    /// Rising draw depth, so each newly played card renders above earlier ones; reset to 0 in
    /// onStartGame.
    /// </summary>
    public int BoardCardDepth { get; set; }

    /// <summary>
    /// Player whose turn it is; the GAMBLE_CARD and SKIP_TURN messages act on it without naming a
    /// player, so an earlier message must have set it.
    /// </summary>
    private TlmnPlayerController TurnPlayer { get; set; }

    void Awake() {
        // GameId keys the GameConfigs tables (cards per player, positions) used by init and the
        // response handlers.
        GameId = GameCode.TIEN_LEN_MIEN_NAM;
    }

    /// <summary>
    /// Creates the card item pool for every seat, NumCardsPerPlayer inactive items under
    /// ListCardsArea; Inited stops a second call from adding duplicate items.
    /// </summary>
    protected override void init() {
        base.init();
        for (int i = 0; i < Game.MaxPlayerInBoard; i++) {
            var player = (TlmnPlayerController)ListPlayers[i];
            if (!Inited) {
                // create card item
                for (int j = 0; j < GameConfigs.NumCardsPerPlayer[GameId]; j++) {
                    GameObject card_item_go = Utils.createGO(ResourceControllers.prefabCardItem, ListCardsArea, Vector3.zero);
                    card_item_go.SetActive(false);
                    CardItemController card_item_controller = card_item_go.GetComponent<CardItemController>();
                    // add ve list card item cua player
                    player.ListCardItems.Add(card_item_controller);
                }
            }
        }
        Inited = true;
    }

    /// <summary>
    /// Rebuilds the board from a snapshot: it hides all controls and empties the table lists, then,
    /// in DEAL_CARDS or GAMBLE_CARD, restores each hand, the last played cards, the turn timer and
    /// buttons, and places cards without animation.
    /// </summary>
    override public void onBoardInfosResponse(OperationResponse operation_response) {
        base.onBoardInfosResponse(operation_response);
        // Key 21 holds the sub-status; keys 22 to 31 below are read only in the playing phases.
        SubStatus = (TlmnStatus)operation_response[(byte)21];
        btnGambleCards.gameObject.SetActive(false);
        btnSkipTurn.gameObject.SetActive(false);
        btnSortCards.SetActive(false);
        lblCardType.gameObject.SetActive(false);
        BoardCards = new List<CCard>();
        BoardCardItems = new List<CardItemController>();

        if (SubStatus == TlmnStatus.DEAL_CARDS || SubStatus == TlmnStatus.GAMBLE_CARD) {
            ListCardsArea.SetActive(true);
            int[] remain_cards = (int[])operation_response[(byte)22];
            int[] ids = (int[])operation_response[(byte)27];
            int current_card_turn = (int)operation_response[(byte)23];
            int remain_time = (int)operation_response[(byte)31];

            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (TlmnPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;
                // remain_cards is indexed in seat order, matching getPlayerByIndex(i); for
                // example, 9 remaining gives CardsUsedCount 4.
                player.CardsUsedCount = DEFAULT_NUMBER_CARD - remain_cards[i];
                player.RemainCard = remain_cards[i];
                player.showNumberCard(player.Id, remain_cards[i]);
                player.StraightSorted = false;

                // A player with no cards left is marked finished through onEmptyCard, using that
                // seat's entry in ids.
                if (player.RemainCard == 0) {
                    player.onEmptyCard(ids[i]);
                }
                if (player.Id == Mine.Id) {
                    int[] mine_card = (int[])operation_response[(byte)24];
                    player.setCards(mine_card);
                    player.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];

                    // Only the first RemainCard slots stay in hand, and higher slots are
                    // deactivated; with RemainCard 9, slots 0 to 8 show and 9 to 12 hide.
                    // card_index is declared inside the loop, so each click delegate captures its
                    // own slot index.
                    foreach (CardItemController card_item_controller in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item_controller);
                        if (card_index >= player.RemainCard) {
                            card_item_controller.gameObject.SetActive(false);
                            continue;
                        }
                        card_item_controller.setDepth(card_index);
                        card_item_controller.show(player.ListCards[card_index].SpriteName, true, delegate {
                            onPlayerClickCard(player_id, card_index);
                        }, player.CardsArea.transform.position);
                    }
                }
                else {
                    // other player
                    foreach (CardItemController card_item_controller in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item_controller);
                        if (card_index >= player.RemainCard) {
                            card_item_controller.gameObject.SetActive(false);
                            continue;
                        }
                        // Other players' cards are shown without a sprite name and without a click
                        // handler.
                        card_item_controller.setDepth(card_index);
                        card_item_controller.show(String.Empty, false);
                    }
                }
            }
            // balo tung
            if (operation_response.Parameters.ContainsKey((byte)25)) {
                int last_card_turn = (int)operation_response[(byte)25];
                int[] last_card_list = (int[])operation_response[(byte)26];
                for (int i = 0; i < last_card_list.Length; i++) {
                    CCard card = new CCard(GameId, last_card_list[i], i);
                    BoardCards.Add(card);
                }
                // Sort BoardCards
                Utils.Sort(ref BoardCards, card => card.Value, Utils.Dir.ASCENDING);

                TlmnPlayerController last_card_turn_player = (TlmnPlayerController)getPlayerById(last_card_turn);
                // Random offsets from Utils.getRandom(-5, 5), scaled by 0.02, jitter where the
                // play lands around the board's position.
                int offset_x = Utils.getRandom(-5, 5);
                int offset_y = Utils.getRandom(-5, 5);
                Vector3 board_area_pos = this.gameObject.transform.position + new Vector3(0.02f * offset_x, 0.02f * offset_y, 0);

                for (int i = 0; i < BoardCards.Count; i++) {
                    // Table cards reuse the last player's pool slots just past the cards still in
                    // hand; with RemainCard 7 and three cards played, slots 7, 8 and 9 are used.
                    CardItemController card_item_controller = last_card_turn_player.ListCardItems[last_card_turn_player.RemainCard + i];
                    card_item_controller.show(BoardCards[i].SpriteName, true, null);
                    card_item_controller.gameObject.transform.position = board_area_pos;

                    // Each later card shifts by CardOnBoardOffset, so a combo fans out across the
                    // table.
                    board_area_pos += GameConfigs.CardOnBoardOffset;
                    card_item_controller.Opened = true;
                    card_item_controller.setDepth(BoardCardDepth++);
                    BoardCardItems.Add(card_item_controller);
                }
            }

            // hien thi btn cho nguoi tiep theo danh
            TurnPlayer = (TlmnPlayerController)getPlayerById(current_card_turn);
            // doStartTurnTimer is called first with null and 0; a player timer then starts only in
            // GAMBLE_CARD, with the remaining time from key 31.
            doStartTurnTimer(null, 0);
            if (SubStatus == TlmnStatus.GAMBLE_CARD) {
                doStartTurnTimer(TurnPlayer, remain_time);
            }
            if (TurnPlayer.Id == Mine.Id) {
                btnGambleCards.gameObject.SetActive(true);
                btnSkipTurn.gameObject.SetActive(true);
                // The play button is enabled only when TlmnRule.getCardsCanGamble finds something
                // in the hand that can follow BoardCards, that is, when it returns non-null.
                bool can_gamble_card = TlmnRule.getCardsCanGamble(BoardCards, TurnPlayer.ListCards) != null;
                btnGambleCards.gameObject.GetComponent<UIButton>().isEnabled = can_gamble_card;
            }

            // ainh bai
            if (Mine.Status != PlayerStatus.VIEWING) {
                btnSortCards.SetActive(true);
            }
            // false makes doDealCards place the remaining cards directly instead of animating a
            // deal.
            StartCoroutine(doDealCards(false));
        }
        else if (SubStatus == TlmnStatus.FINISHED) {

        }
    }

    /// <summary>
    /// Resets the per-game table state, moves the local seat to its playing position (40 units
    /// further left when StraitScreen is set, and not at all when the local player is VIEWING), and
    /// re-initialises the first 13 card items of every seat.
    /// </summary>
    override public void onStartGame(OperationResponse operation_response) {
        base.onStartGame(operation_response);
        BoardCards = new List<CCard>();
        BoardCardItems = new List<CardItemController>();
        BoardCardDepth = 0;
        if (Mine.Status != PlayerStatus.VIEWING) {
            BasePlayerController player = getPlayerById(Mine.Id);
            player.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[GameId];
            if (GameController.StraitScreen) {
                player.transform.localPosition -= new Vector3(40f, 0f, 0f);
            }
        }
        lblCardType.gameObject.SetActive(false);
        // an het cac card item
        for (int i = 0; i < DEFAULT_NUMBER_CARD; i++) {
            for (int j = 0; j < ListPlayerIds.Count; j++) {
                var player = (TlmnPlayerController)getPlayerByIndex(j);
                CardItemController card_item_controller = player.ListCardItems[i];
                card_item_controller.init();
            }
        }
    }

    /// <summary>
    /// Dispatches on the action in key 1. Both buttons are hidden and play is re-enabled first, so
    /// each branch turns on only what its action needs.
    /// </summary>
    override public void onTurn(OperationResponse operation_response) {
        base.onTurn(operation_response);
        TlmnStatus turn_action = (TlmnStatus)operation_response[(byte)1];
        btnGambleCards.gameObject.SetActive(false);
        btnGambleCards.gameObject.GetComponent<UIButton>().isEnabled = true;
        btnSkipTurn.gameObject.SetActive(false);
        if (turn_action == TlmnStatus.DEAL_CARDS) {
            SubStatus = turn_action;
            ListCardsArea.SetActive(true);

            // Drops the previous game's table items before new hands are dealt.
            BoardCardItems.Clear();

            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (TlmnPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;

                // Only the local hand gets sprite names and click handlers; doDealCards(true) then
                // opens these cards with onOpenCard as they arrive.
                if (player.Id == Mine.Id) {
                    int[] mine_card = (int[])operation_response[(byte)3];
                    player.setCards(mine_card);
                    foreach (CardItemController card_item_controller in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item_controller);
                        card_item_controller.setDepth(card_index);
                        card_item_controller.show(player.ListCards[card_index].SpriteName, false, delegate {
                            onPlayerClickCard(player_id, card_index);
                        }, player.CardsArea.transform.position);
                    }
                }
                else {
                    foreach (CardItemController card_item_controller in player.ListCardItems) {
                        int card_index = player.ListCardItems.IndexOf(card_item_controller);
                        card_item_controller.setDepth(card_index);
                        card_item_controller.show(String.Empty, false);
                    }
                }
                // Counters restart at a full hand, since each player has been dealt 13 cards.
                player.CardsUsedCount = 0;
                player.RemainCard = DEFAULT_NUMBER_CARD;
                player.StraightSorted = false;
            }
            // The deal animation runs as a coroutine, so the card counts below appear at once,
            // before the animation ends.
            StartCoroutine(doDealCards(true));

            foreach (int player_id in ListPlayerIds) {
                var player = (TlmnPlayerController)getPlayerById(player_id);
                player.showNumberCard(player.Id, DEFAULT_NUMBER_CARD);
            }
        }
        // nguoi danh cu het bai
        else if (turn_action == TlmnStatus.NEW_ROUND) {
            // A new round clears the table, greys and closes the old cards and removes the skip
            // icons. The turn player may then lead anything, so skip stays hidden and play is
            // enabled.
            SubStatus = TlmnStatus.GAMBLE_CARD;
            int turn_player = (int)operation_response[(byte)2];
            int remain_time = (int)operation_response[(byte)3];
            TurnPlayer = (TlmnPlayerController)getPlayerById(turn_player);
            doStartTurnTimer(TurnPlayer, remain_time);

            foreach (CardItemController card_item_controller in BoardCardItems) {
                card_item_controller.Background.color = new Color32(100, 100, 100, 255);
                card_item_controller.onCloseCard();
            }
            BoardCards.Clear();
            for (int i = 0; i < ListPlayerIds.Count; i++) {
                BasePlayerController player = getPlayerByIndex(i);
                player.iconSkipTurn.SetActive(false);
            }

            if (TurnPlayer.Id == Mine.Id) {
                btnGambleCards.gameObject.SetActive(true);
                btnSkipTurn.gameObject.SetActive(false);
                btnGambleCards.isEnabled = true;
            }
        }
        // neu turn action = 0: danh bai
        else if (turn_action == TlmnStatus.GAMBLE_CARD) {
            // The cards in key 3 are treated as TurnPlayer's, so TurnPlayer must already be set by
            // a NEW_ROUND, CONTINUE_ROUND or snapshot message; key 4 gives the new remaining count
            // and key 2 the combo type.
            SubStatus = turn_action;
            int[] turn_cards = (int[])operation_response[(byte)3];
            onPlayerGambleCards(turn_cards, TurnPlayer.Id == Mine.Id);

            int remain_card = (int)operation_response[(byte)4];
            TurnPlayer.showNumberCard(TurnPlayer.Id, remain_card);
            TlmnCardType card_type = (TlmnCardType)operation_response[(byte)2];
            doShowCardType(card_type);
        }
        // su khong danh
        else if (turn_action == TlmnStatus.NOT_GAMBLE_CARD) {
            // Only the play button is shown again for this action.
            btnGambleCards.gameObject.SetActive(true);
        }
        // danh tiep vong moi
        else if (turn_action == TlmnStatus.CONTINUE_ROUND) {
            // Passes the turn on within the round. The local player gets both buttons, with play
            // enabled only if some hand combination beats BoardCards.
            SubStatus = TlmnStatus.GAMBLE_CARD;
            int turn_player = (int)operation_response[(byte)2];
            int remain_time = (int)operation_response[(byte)3];
            TurnPlayer = (TlmnPlayerController)getPlayerById(turn_player);
            doStartTurnTimer(TurnPlayer, remain_time);

            // xet nguoi choi hientai
            if (TurnPlayer.Id == Mine.Id) {
                btnGambleCards.gameObject.SetActive(true);
                btnSkipTurn.gameObject.SetActive(true);
                bool can_gamble_card = TlmnRule.getCardsCanGamble(BoardCards, TurnPlayer.ListCards) != null;
                btnGambleCards.isEnabled = can_gamble_card;
            }
        }
        // bo luot
        else if (turn_action == TlmnStatus.SKIP_TURN) {
            // Marks the current TurnPlayer as skipped and hides any combo label still showing.
            TurnPlayer.onSkipTurn();
            lblCardType.gameObject.SetActive(false);
        }
        // empty card
        else if (turn_action == TlmnStatus.EMPTY_CARD) {
            // A player who has emptied their hand gets their timer stopped and the flags from keys
            // 3 and 4 passed to onEmptyCard; if it is the local player, sorting is no longer
            // offered.
            int turn_player = (int)operation_response[(byte)2];
            int card_turn_id = (int)operation_response[(byte)3];
            bool is_ace_pick_smallest = (bool)operation_response[(byte)4];
            TurnPlayer = (TlmnPlayerController)getPlayerById(turn_player);
            TurnPlayer.stopTimer();
            TurnPlayer.onEmptyCard(card_turn_id, is_ace_pick_smallest);
            if (TurnPlayer.Id == Mine.Id) {
                btnSortCards.SetActive(false);
            }
        }
        // babaraba
        else if (turn_action == TlmnStatus.SPECIAL_TURN) {
            // Settles an immediate payment between two players: balances come from keys 4 and 5,
            // the result amounts from keys 6 and 7, and the money effect runs from the loser
            // toward the winner.
            TurnPlayer.stopTimer();
            int winner_id = (int)operation_response[(byte)2];
            int loser_id = (int)operation_response[(byte)3];
            long winner_after_balance = (long)operation_response[(byte)4];
            long loser_after_balance = (long)operation_response[(byte)5];
            long winner_result_balance = (long)operation_response[(byte)6];
            long loser_result_balance = (long)operation_response[(byte)7];
            BasePlayerController winner = getPlayerById(winner_id);
            BasePlayerController loser = getPlayerById(loser_id);
            // hien thi result tung player
            winner.setBalance(winner_after_balance);
            loser.setBalance(loser_after_balance);
            StartCoroutine(winner.setResultSpecialTurn(winner_result_balance));
            loser.MoneyEffect.onPay(winner.gameObject.transform.position, Vector3.zero);
            StartCoroutine(loser.setResultSpecialTurn(loser_result_balance));
        }
        // finish game
        else if (turn_action == TlmnStatus.FINISHED) {
            // The timer is cleared, and the per-seat arrays in keys 2 to 5 are read by seat index;
            // key 6 is optional and defaults to false.
            SubStatus = turn_action;
            doStartTurnTimer(null, 0);
            int[][] remain_card_list = (int[][])operation_response[(byte)2];
            int[] winner_id_list = (int[])operation_response[(byte)3];
            bool[] is_valid_list = (bool[])operation_response[(byte)4];
            RemainCardType[] remain_card_type_list = (RemainCardType[])operation_response[(byte)5];
            bool gamble_all_cards = false;
            if (operation_response.Parameters.Keys.Contains((byte)6))
                gamble_all_cards = (bool)operation_response[(byte)6];

            // Copied into a List so IndexOf can test whether a player is a winner.
            List<int> winner_id_list_2 = new List<int>();
            for (int i = 0; i < winner_id_list.Length; i++) {
                winner_id_list_2.Add(winner_id_list[i]);
            }

            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (TlmnPlayerController)getPlayerByIndex(i);
                player.setRankInBoard(is_valid_list[i], gamble_all_cards);
                player.setResultRemainCard(remain_card_type_list[i]);
                // xet trang thai hien thi so la bai
                player.hideNumberCard();
                // When any winners are listed, each player's flag is first set by whether they are
                // among them. A player whose remaining array still holds 13 cards is then set
                // again: true only when there is exactly one winner and it is them. With two
                // winners, every such player gets false.
                if (winner_id_list_2.Count > 0) {
                    player.setResultGambleAllCards(winner_id_list_2.IndexOf(player.Id) >= 0);
                }

                if (remain_card_list[i].Length == DEFAULT_NUMBER_CARD) {
                    if (winner_id_list.Length == 1) {
                        if (winner_id_list[0] == player.Id) {
                            player.setResultGambleAllCards(true);
                        }
                        else {
                            player.setResultGambleAllCards(false);
                        }
                    }
                    else {
                        player.setResultGambleAllCards(false);
                    }
                }


                if (player.Id == Mine.Id) {
                    // The local player hears Win or Lose according to their is_valid_list entry.
                    if (is_valid_list[i])
                        SoundController.play(SoundController.Instance.Win);
                    else {
                        SoundController.play(SoundController.Instance.Lose);
                    }
                }

                // The local player's cards are already face up, and players with no cards have
                // nothing to reveal, so only the others open their remaining cards, passing their
                // ListPlayers index.
                if (player.Id == Mine.Id || player.EmptyCards) {
                    continue;
                }
                int index = ListPlayers.IndexOf(player);
                player.onOpenAllCards(remain_card_list[i], index);
                player.Status = PlayerStatus.FINISHED;

            }
            // Table cards are hidden, not returned to a pool; onStartGame re-initialises the items
            // for the next game.
            foreach (CardItemController card_item in BoardCardItems) {
                card_item.gameObject.SetActive(false);
            }

            btnSortCards.SetActive(false);
            lblCardType.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With effect true, deals round-robin: one slot per player in each pass, 13 passes, waiting
    /// 0.07 s after each card, so 4 players take 52 steps, about 3.6 s. Local cards fan along
    /// CardOnHandOffset, zoom and open, while the others only move. With effect false, each seat's
    /// first RemainCard cards are placed at once, and the local ones are scaled to 1.2.
    /// </summary>
    IEnumerator doDealCards(bool effect) {
        if (effect) {
            for (int i = 0; i < DEFAULT_NUMBER_CARD; i++) {
                int card_index = i;
                for (int j = 0; j < ListPlayerIds.Count; j++) {
                    var player = (TlmnPlayerController)getPlayerByIndex(j);
                    CardItemController card_item_controller = player.ListCardItems[i];
                    card_item_controller.init();
                    Vector3 to = player.CardsArea.transform.position;
                    card_item_controller.setDepth(card_index);
                    if (player.Id == Mine.Id) {
                        // The local hand spreads out by slot index; for example, slot 3 lands at
                        // CardsArea plus 3 times CardOnHandOffset.
                        to += GameConfigs.CardOnHandOffset * card_index;
                        card_item_controller.onZoomIn(0.15f, 1.2f);
                        card_item_controller.onMoveCard(Vector3.zero, to, 0.25f, true);
                        card_item_controller.onOpenCard(0.15f, 0.2f);
                        card_item_controller.Opened = false;
                        SoundController.play(SoundController.Instance.DealCard);
                    }
                    else {
                        // shows only card closed || set only moving
                        card_item_controller.onMoveCard(Vector3.zero, to, 0.25f, true);
                    }
                    yield return new WaitForSeconds(0.07f);
                }
            }
            // The sort button appears only once the deal has finished, and never for a VIEWING
            // player.
            if (Mine.Status != PlayerStatus.VIEWING) {
                btnSortCards.SetActive(true);
            }
        }
        else {
            for (int i = 0; i < ListPlayerIds.Count; i++) {
                var player = (TlmnPlayerController)getPlayerByIndex(i);
                for (int j = 0; j < player.RemainCard; j++) {
                    CardItemController card_item_controller = player.ListCardItems[j];
                    Vector3 to = player.CardsArea.transform.position;
                    card_item_controller.init();
                    card_item_controller.setDepth(j);
                    if (player.Id == Mine.Id) {
                        to += GameConfigs.CardOnHandOffset * j;
                        card_item_controller.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                        card_item_controller.gameObject.transform.position = to;
                        card_item_controller.Opened = false;
                    }
                    else {
                        card_item_controller.gameObject.transform.position = to;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clicks are ignored during the deal and for any seat but the local one; onSelectCards is told
    /// whether it is currently the local player's turn.
    /// </summary>
    void onPlayerClickCard(int player_id, int card_index) {
        if (SubStatus == TlmnStatus.DEAL_CARDS) {
            return;
        }
        var player = (TlmnPlayerController)getPlayerById(player_id);
        if (player.Id == Mine.Id) {
            // neu bai chua xep hoac den luot check card can danh CU~NG NE
            player.onSelectCards(card_index, TurnPlayer.Id == Mine.Id);
        }
    }

    public void onSortCardClick() {
        var player = (TlmnPlayerController)getPlayerById(Mine.Id);
        player.onSortCards(true);
        SoundController.play(SoundController.Instance.SortCard);
    }

    /// <summary>
    /// Collects the Selected cards from the local hand and checks them against BoardCards. If they
    /// are allowed, it sends the combo type (key 1) and the card values (key 2) and hides the
    /// buttons. The table is not changed here; onTurn's GAMBLE_CARD branch moves the cards.
    /// </summary>
    public void onGambleCardsClick() {
        if (TurnPlayer.Id != Mine.Id) {
            return;
        }
        List<CCard> cards = new List<CCard>();
        foreach (CCard card in TurnPlayer.ListCards) {
            if (card.Selected) {
                cards.Add(card);
            }
        }
        if (!TlmnRule.canGambleCards(BoardCards, cards)) {
            PopupToast.Show("Quân bài đánh không hợp lệ!");
            return;
        }
        TlmnCardType card_type = TlmnRule.getCardsType(cards);
        List<int> card_list = new List<int>();
        foreach (CCard card in cards) {
            card_list.Add(card.Value);
        }
        MessageSender.MTurn(new Dictionary<byte, object>() {
                { (byte)1, card_type },
                { (byte)2, card_list.ToArray() }
            });
        btnGambleCards.gameObject.SetActive(false);
        btnSkipTurn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Greys the previous play and replaces BoardCards with the new one. For the local player, each
    /// value is matched to a hand card, and values with no match are skipped. Each matched card's
    /// item moves to the table and the card is removed from ListCards, the same list object as
    /// TurnPlayer.ListCards, before the hand is re-sorted. For others, new CCard objects use pool
    /// slots in order; with CardsUsedCount 4 and two cards played, slots 4 and 5 are used, leaving
    /// RemainCard 7.
    /// </summary>
    void onPlayerGambleCards(int[] card_values = null, bool is_mine = false) {
        // hien thi card da danh'
        foreach (CardItemController card_item_controller in BoardCardItems) {
            card_item_controller.Background.color = new Color32(100, 100, 100, 255);
        }
        BoardCards.Clear();
        List<CCard> cards = TurnPlayer.ListCards;
        List<CardItemController> card_item_controllers = TurnPlayer.ListCardItems;
        int offset_x = Utils.getRandom(-5, 5);
        int offset_y = Utils.getRandom(-5, 5);
        // The landing point here is only the random jitter, not added to the board's position as
        // it is in the snapshot path.
        Vector3 board_area_pos = new Vector3(0.02f * offset_x, 0.02f * offset_y, 0);
        if (is_mine) {
            foreach (int card in card_values) {
                CCard card2 = cards.FirstOrDefault(c => c.Value == card);
                if (card2 != null)
                    BoardCards.Add(card2);
            }
            Utils.Sort(ref BoardCards, card => card.Value, Utils.Dir.ASCENDING);
            foreach (CCard card in BoardCards) {
                // The hand card is looked up again by value so that its Index picks the matching
                // item from the player's pool.
                CCard _card = cards.FirstOrDefault(c => c.Value == card.Value);
                CardItemController _card_item_controller = card_item_controllers[_card.Index];
                _card_item_controller.onMoveCard(_card_item_controller.gameObject.transform.position, board_area_pos, 0.25f, true);
                board_area_pos += GameConfigs.CardOnBoardOffset;
                _card_item_controller.onZoomOut(0.25f);
                _card_item_controller.Opened = true;
                _card_item_controller.setDepth(BoardCardDepth++);
                BoardCardItems.Add(_card_item_controller);
                cards.Remove(_card);
            }
            TurnPlayer.onSortCards(false);
        }
        else {
            for (int i = 0; i < card_values.Length; i++) {
                CCard card = new CCard(GameId, card_values[i], i);
                BoardCards.Add(card);
            }
            Utils.Sort(ref BoardCards, card => card.Value, Utils.Dir.ASCENDING);

            foreach (CCard card in BoardCards) {
                // CardsUsedCount is post-incremented, so each played card takes the next unused
                // pool slot.
                CardItemController card_item_controller = card_item_controllers[TurnPlayer.CardsUsedCount++];
                card_item_controller.show(card.SpriteName, true, null);
                card_item_controller.onMoveCard(card_item_controller.gameObject.transform.position, board_area_pos, 0.25f, true);
                board_area_pos += GameConfigs.CardOnBoardOffset;
                card_item_controller.setDepth(BoardCardDepth++);
                BoardCardItems.Add(card_item_controller);
            }
            TurnPlayer.RemainCard = DEFAULT_NUMBER_CARD - TurnPlayer.CardsUsedCount;
        }
        SoundController.play(SoundController.Instance.DealCard);
    }

    /// <summary>
    /// Skipping sends only the NONE type with no cards, then re-sorts the local hand and hides both
    /// buttons.
    /// </summary>
    public void onSkipTurnClick() {
        MessageSender.MTurn(new Dictionary<byte, object>() {
                { (byte)1, TlmnCardType.NONE }
            });
        var player = (TlmnPlayerController)getPlayerById(Mine.Id);
        player.onSortCards(false);
        btnGambleCards.gameObject.SetActive(false);
        btnSkipTurn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only FOUR_OF_KIND, FOUR_STRAIGHT_PAIR and THREE_STRAIGHT_PAIR show the label; both tweens
    /// are reset to the start so a repeat combo replays the effect.
    /// </summary>
    void doShowCardType(TlmnCardType card_type) {
        if (card_type != TlmnCardType.FOUR_OF_KIND && card_type != TlmnCardType.FOUR_STRAIGHT_PAIR && card_type != TlmnCardType.THREE_STRAIGHT_PAIR) {
            return;
        }
        lblCardType.text = GameConfigs.TlmnCardTypeNames[card_type];
        lblCardType.gameObject.SetActive(true);
        TweenAlpha tween_alpha = lblCardType.gameObject.GetComponent<TweenAlpha>();
        tween_alpha.ResetToBeginning();
        tween_alpha.PlayForward();
        TweenPosition tween_position = lblCardType.gameObject.GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.PlayForward();
    }

    /// <summary>
    /// Applies the end-of-game results, indexed by seat. Any rank equal to 100 sets
    /// gamble_all_cards. With exactly four ranks and no 100, the rank 2 player pays ba (rank 1) and
    /// the rank 3 player pays nhi (rank 0). Otherwise the first rank 0 player is the winner and
    /// everyone else pays them. wait_time is 5 when a payout branch runs and 0 when no winner is
    /// found.
    /// </summary>
    public IEnumerator onEndGame(OperationResponse operation_response) {
        int[] rank_in_boards = (int[])operation_response[(byte)1];
        long[] balances = (long[])operation_response[(byte)2];
        long[] result_balances = (long[])operation_response[(byte)3];
        long[] chips = (long[])operation_response[(byte)4];

        // check xem den doan ti cuoi cung ma vo la
        bool gamble_all_cards = false;
        for (int i = 0; i < rank_in_boards.Length; i++) {
            if (rank_in_boards[i] == 100) {
                gamble_all_cards = true;
                break;
            }
        }
        int wait_time = 0;
        if (rank_in_boards.Length == 4 && !gamble_all_cards) {
            BasePlayerController nhi = null;
            BasePlayerController ba = null;
            for (int i = 0; i < rank_in_boards.Length; i++) {
                BasePlayerController player = getPlayerByIndex(i);
                // RankInBoard is stored on every player first, because the payment loop below
                // reads it back.
                player.RankInBoard = rank_in_boards[i];
                if (rank_in_boards[i] == 0) {
                    nhi = player;
                }
                else if (rank_in_boards[i] == 1) {
                    ba = player;
                }
            }
            wait_time = 5;
            for (int i = 0; i < rank_in_boards.Length; i++) {
                var player = (TlmnPlayerController)getPlayerByIndex(i);
                player.setResult(rank_in_boards[i], result_balances[i]);
                if (player.RankInBoard == 2) {
                    player.MoneyEffect.onPay(ba.gameObject.transform.position, Vector3.zero);
                }
                else if (player.RankInBoard == 3) {
                    player.MoneyEffect.onPay(nhi.gameObject.transform.position, Vector3.zero);
                }
            }
        }
        else {
            BasePlayerController winner = null;
            for (int i = 0; i < rank_in_boards.Length; i++) {
                if (rank_in_boards[i] == 0) {
                    winner = getPlayerByIndex(i);
                    winner.setResult(rank_in_boards[i], result_balances[i]);
                    break;
                }
            }
            if (winner != null) {
                wait_time = 5;
                for (int i = 0; i < rank_in_boards.Length; i++) {
                    var player = (TlmnPlayerController)getPlayerByIndex(i);
                    if (player.Id == winner.Id) {
                        continue;
                    }
                    player.MoneyEffect.onPay(winner.gameObject.transform.position, Vector3.zero);
                    player.setResult(rank_in_boards[i], result_balances[i]);
                }
            }
        }

        ListCardsArea.SetActive(false);

        // Whether the local player is viewing is read before the wait, and onWait runs after the
        // delay only for a participating player.
        bool viewing = (Mine.Status == PlayerStatus.VIEWING);
        setPlayerBalances(balances, chips);
        yield return new WaitForSeconds(wait_time);
        if (!viewing) {
            onWait();
        }
    }


}
