/*
 * Drives the client side of a Phom card table: it turns server responses into card animations and
 * button states, and turns button clicks into turn messages. onBoardInfosResponse and onTurn read
 * numbered keys from Photon responses, update TurnPlayer, PrevTurnPlayer, SubStatus and
 * ReshowMeld, and then call helpers that move pooled CardItemController objects between hand,
 * discard and meld areas. The click handlers check the move locally through PhomRule and send it
 * with MessageSender.MTurn. They do not change the board themselves; the board changes only when
 * the matching onTurn status arrives. Each player's card items come from a fixed pool that init
 * builds once, and each helper picks items from it by index counters such as CardsGambleCount and
 * CardsUsedCount.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using ExitGames.Client.Photon;

/// <summary>
/// Phom board controller.
/// </summary>
public class PhomBoardController : BaseBoardController
{
    /// <summary>
    /// Action buttons for the local player. The response handlers show and hide them, and onTurn
    /// hides all except the sort button before each status is handled.
    /// </summary>
    public GameObject btnSortCards;
    public GameObject btnGambleCards;
    public GameObject btnKillCard;
    public GameObject btnNewCard;
    public GameObject btnShowMelds;
    public GameObject btnSendCards;
    public GameObject btnCancelSendCards;
    /// <summary>
    /// Anchors used instead of the player's own CardsArea2 and CardsArea3 for the seat at index 0
    /// in ListPlayers, for discards and melds respectively.
    /// </summary>
    public GameObject MainPlayerCardArea2;
    public GameObject MainPlayerCardArea3;

    /// <summary>
    /// Gets or sets the subsequent status of the phom board.
    /// </summary>
    /// <value>The phom status.</value>
    [HideInInspector]
    public PhomStatus SubStatus { get; set; }

    /// <summary>
    /// Gets or sets the turn player.
    /// </summary>
    /// <value>The turn player.</value>
    PhomPlayerController TurnPlayer { get; set; }

    /// <summary>
    /// Gets or sets the prev turn player.
    /// </summary>
    /// <value>The prev turn player.</value>
    PhomPlayerController PrevTurnPlayer { get; set; }

    /// <summary>
    /// Gets the previous turn player.
    /// </summary>
    /// <returns>The prev turn player.</returns>
    /// <param name="turn_player">Turn player.</param>
    PhomPlayerController getPrevTurnPlayer(PhomPlayerController turn_player)
    {
        if (turn_player == null)
        {
            return null;
        }

        // Adding MaxPlayerInBoard - 1 instead of subtracting 1 keeps the left side of %
        // non-negative, so the index wraps from 0 to the last seat.
        int turn_player_index = this.ListPlayers.IndexOf((BasePlayerController)turn_player);
        while (true)
        {
            turn_player_index = (turn_player_index + Game.MaxPlayerInBoard - 1) % Game.MaxPlayerInBoard;
            
            if (this.ListPlayers[turn_player_index].Status == PlayerStatus.PLAYING)
            {
                return (PhomPlayerController)this.ListPlayers[turn_player_index];
            }
        }
    }

    /// <summary>
    /// Gets the next turn player.
    /// </summary>
    /// <returns>The next turn player.</returns>
    /// <param name="turn_player">Turn player.</param>
    PhomPlayerController getNextTurnPlayer(PhomPlayerController turn_player)
    {
        if (turn_player == null)
        {
            return null;
        }

        int turn_player_index = this.ListPlayers.IndexOf((BasePlayerController)turn_player);
        while (true)
        {
            turn_player_index = (turn_player_index + 1) % Game.MaxPlayerInBoard;
           
            if (this.ListPlayers[turn_player_index].Status == PlayerStatus.PLAYING)
            {
                return (PhomPlayerController)this.ListPlayers[turn_player_index];
            }
        }
    }

    /// <summary>
    /// Gets or sets value shows are the melds has open or not.
    /// </summary>
    /// <value><c>true</c> if reshow meld; otherwise, <c>false</c>.</value>
    bool ReshowMeld { get; set; }

    void Awake()
    {
        // GameId is the key for the GameConfigs lookups made by init and every handler, such as
        // card counts and the local player's position.
        this.GameId = GameCode.PHOM;
    }

    /// <summary>
    /// Init this instance.
    /// </summary>
    protected override void init()
    {
        base.init();

        // Builds a pool of GameConfigs.NumCardsPerPlayer[GameId] inactive card items for every
        // seat under ListCardsArea. Later code reaches pool items by fixed indexes, so the pool
        // must be at least as large as the highest index used (hand, discard and meld slots).
        for (int i = 0; i < Game.MaxPlayerInBoard; i++)
        {
            PhomPlayerController player = (PhomPlayerController)this.ListPlayers[i];

            // The Inited guard keeps repeated init calls from adding a second set of items to each
            // player's ListCardItems.
            if (!this.Inited)
            {
                for (int j = 0; j < GameConfigs.NumCardsPerPlayer[this.GameId]; j++)
                {
                    GameObject card_item_obj = Utils.createGO(ResourceControllers.prefabCardItem, this.ListCardsArea, Vector3.zero, Vector3.zero);
                    card_item_obj.SetActive(false);
                    CardItemController card_item_controller = card_item_obj.GetComponent<CardItemController>();
                    player.ListCardItems.Add(card_item_controller);
                    player.CardPoint.SetActive(false);
                }
            }
        }

        this.Inited = true;
    }

    /// <summary>
    /// Ons the board infos response.
    /// </summary>
    /// <param name="operation_response">Operation response.</param>
    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        // Key 21 is the board's phase. The rest of the board is rebuilt only when it is DEAL_CARDS
        // or GAMBLE_CARD. In any other phase the method stops after hiding the buttons and the
        // card area.
        this.SubStatus = (PhomStatus)operation_response[(byte)21];

        this.btnGambleCards.gameObject.SetActive(false);
        this.btnSortCards.SetActive(false);
        this.btnKillCard.SetActive(false);
        this.btnNewCard.SetActive(false);
        this.btnSendCards.SetActive(false);
        this.btnCancelSendCards.SetActive(false);
        this.btnShowMelds.SetActive(false);
        this.ListCardsArea.SetActive(false);

        // Rebuilds a round in progress from one response. Key 22 gives the turn player, 29 the
        // reshow flag, 23 the turn player's own phase, 31 the remaining turn time, 24 the local
        // hand, and 25 to 28 the per-player discards, killed cards, melds and killed-last-round
        // values. The per-player arrays are read with the same index i as getPlayerByIndex(i), so
        // the server's order must match.
        if (this.SubStatus == PhomStatus.DEAL_CARDS ||
            this.SubStatus == PhomStatus.GAMBLE_CARD)
        {
            this.ListCardsArea.SetActive(true);
            int player_id = (int)operation_response[(byte)22];
            this.ReshowMeld = (bool)operation_response[(byte)29];
            this.TurnPlayer = (PhomPlayerController)this.getPlayerById(player_id);

            this.PrevTurnPlayer = this.getPrevTurnPlayer(this.TurnPlayer);
            this.TurnPlayer.SubStatus = (PhomStatus)operation_response[(byte)23];

            int turn_time = (int)operation_response[(byte)31];

            this.doStartTurnTimer(this.TurnPlayer, turn_time);

            // Resets the first NumCardsPerPlayer pool items of every player. Other players' items
            // are snapped to their CardsArea so later moves start from the seat and not from where
            // an earlier round left them.
            for (int i = 0; i < GameConfigs.NumCardsPerPlayer[this.GameId]; i++)
            {
                for (int j = 0; j < this.ListPlayerIds.Count; j++)
                {
                    BasePlayerController player = this.getPlayerByIndex(j);
                    CardItemController card_item_controller = player.ListCardItems[i];
                    card_item_controller.init();
                    if (player.Id != Mine.Id)
                    {
                        card_item_controller.transform.position = player.CardsArea.transform.position;
                    }
                }
            }

            int[][] cards = (int[][])operation_response[(byte)25];
            int[][] killed_cards = (int[][])operation_response[(byte)26];
            int[][][] melds = (int[][][])operation_response[(byte)27];
            int[] killed_last_round_card = (int[])operation_response[(byte)28];

            // Clears each player's discard, killed, meld and send state before the arrays from the
            // response are replayed onto it. Without this, lists from the previous round would be
            // added to.
            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(i);
                int player_id_at_index = player.Id;
                player.CardsGambleCount = 0;
                player.CardsUsedCount = 0;
                player.ListKilledCards = new List<CCard>();
                player.ListGambleCards = new List<CCard>();
                player.ListKilledCardItems = new List<CardItemController>();
                player.ListGambleCardItems = new List<CardItemController>();
                player.ListSendCardDatas = null;
                player.ListMelds = new List<List<CCard>>();

                // The local hand is shown face up with a click handler. card_index is copied per
                // iteration so each closure keeps its own card. The handler reaches the pool item
                // through card.Index, so setCards must assign indexes that match the pool.
                if (player.Id == Mine.Id)
                {
                    int[] card_values = (int[])operation_response[(byte)24];
                    player.setCards(card_values);
                    player.NumCard = card_values.Length;
                    player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[this.GameId];
                    foreach (CCard card in player.ListCards)
                    {
                        CardItemController card_item = player.ListCardItems[card.Index];
                        int card_index = card.Index;
                        card_item.show(card.SpriteName,
                                       true,
                                       () =>
                                       {
                                           this.onPlayerClickCard(player_id_at_index, card_index);
                                       },
                                       player.CardsArea.transform.position);
                        card_item.setDepth(card.Index);
                    }
                }
                else
                {
                    // Other players are always given 9 face-down items here, whatever their real
                    // hand size.
                    player.NumCard = 9;
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_item_index = player.ListCardItems.IndexOf(card_item);
                        card_item.setDepth(card_item_index);
                        card_item.show(string.Empty, false);
                    }
                }
            }

            // With effect false, doDealCards contains no yield, so StartCoroutine runs it to the
            // end at once. Hand items are placed, and the local hand sorted, before the discards
            // below are laid out.
            this.StartCoroutine(this.doDealCards(false));

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                this.btnSortCards.SetActive(true);
            }

            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(i);
                int[] gamble_card_values = cards[i];
                int[] killed_card_values = killed_cards[i];
                int[] player_killed_last_round_card = killed_last_round_card;
                int[][] player_melds = melds[i];

                // Lays out each player's discards left to right from CardsArea2, or from
                // MainPlayerCardArea2 for seat 0. For the local player the items come after the
                // hand: with NumCard 9, discards 0 and 1 use items 9 and 10. For others they use
                // CardsGambleCount, which counts up from 0.
                for (int c = 0; c < gamble_card_values.Length; c++)
                {
                    CCard card = new CCard(this.GameId, gamble_card_values[c], c);
                    int card_index = player.Id == Mine.Id ? (player.NumCard + c) : (player.CardsGambleCount);
                    CardItemController card_item = player.ListCardItems[card_index];
                    card_item.show(card.SpriteName, true);
                    card_item.setDepth(c);

                    int player_index = this.ListPlayers.IndexOf((BasePlayerController)player);
                    if (player_index == 0)
                    {
                        card_item.transform.position = this.MainPlayerCardArea2.transform.position + GameConfigs.CardOnBoardOffset * c;
                    }
                    else
                    {
                        card_item.transform.position = player.CardsArea2.transform.position + GameConfigs.CardOnBoardOffset * c;
                    }

                    player.ListGambleCards.Add(card);
                    player.ListGambleCardItems.Add(card_item);
                    player.CardsGambleCount++;

                }

                // A negative entry for this player means killed cards are shown, not melds.
                // Negative killed values are skipped. The local player's killed cards are already
                // in the hand and are only tinted. Other players' killed cards use item 18 +
                // CardsGambleCount + j: with 3 discards, the first killed card takes item 21 and
                // depth 26.
                if (player_killed_last_round_card[i] < 0)
                {
                    for (int j = 0; j < killed_card_values.Length; j++)
                    {
                        if (killed_card_values[j] < 0)
                        {
                            continue;
                        }

                        if (player.Id == Mine.Id)
                        {
                            CCard card = player.ListCards.FirstOrDefault(c => c.Value == killed_card_values[j]);
                            CardItemController card_item = player.ListCardItems[card.Index];
                            card_item.Background.color = GameConfigs.KilledCardColor;

                            player.ListKilledCards.Add(card);
                            player.ListKilledCardItems.Add(card_item);
                        }
                        else
                        {
                            CCard card = new CCard(this.GameId, killed_card_values[j], j);
                            CardItemController card_item = player.ListCardItems[18 + player.CardsGambleCount + j];
                            card_item.show(card.SpriteName, true);
                            card_item.setDepth(26 + j);
                            card_item.transform.position = player.CardsArea.transform.position + GameConfigs.CardOnBoardOffset * (j + 1);

                            player.ListKilledCards.Add(card);
                            player.ListKilledCardItems.Add(card_item);
                        }

                    }

                }
                else
                {
                    // A non-negative entry means the player has already shown melds, so they are
                    // placed with no animation (effect false) and no offset for earlier melds.
                    this.onPlayerShowMelds(player, 0, player_melds, false);
                }
            }

            // Only the local player's turn needs its buttons restored, which PhomBoardInfos does
            // after half a second.
            if (this.TurnPlayer.Id != Mine.Id)
            {
                return;
            }

            this.StartCoroutine(this.PhomBoardInfos(operation_response));
        }
    }

    /// <summary>
    /// Restores the local player's buttons from TurnPlayer.SubStatus. NEW_TURN repeats the kill and
    /// new-card logic from onTurn. SET_GAMBLE_CARD shows the discard button. SET_SHOW_MELD and
    /// SET_SEND_CARD reuse key 30 as suggested melds or as send entries, and reapply them through
    /// the same setup helpers.
    /// </summary>
    IEnumerator PhomBoardInfos(OperationResponse operation_response)
    {
        yield return new WaitForSeconds(0.5f);
        if (this.TurnPlayer.SubStatus == PhomStatus.NEW_TURN)
        {
            if (this.PrevTurnPlayer != null &&
                this.PrevTurnPlayer.ListGambleCards.Count > 0)
            {
                CCard last_card = this.PrevTurnPlayer.ListGambleCards[this.PrevTurnPlayer.ListGambleCards.Count - 1];
                // While ReshowMeld is set, previously killed cards are not passed to canKillCard.
                List<CCard> killed_cards = this.ReshowMeld ? new List<CCard>() : this.TurnPlayer.ListKilledCards;
                bool can_kill_card = PhomRule.canKillCard(last_card,
                    this.TurnPlayer.ListCards,
                    killed_cards);
                this.btnKillCard.SetActive(can_kill_card);
                // The kill button is placed over the previous player's last discard: with 3
                // discards, at CardsArea2 + CardOnBoardOffset * 2.
                this.btnKillCard.transform.position = this.PrevTurnPlayer.CardsArea2.transform.position + GameConfigs.CardOnBoardOffset * (this.PrevTurnPlayer.ListGambleCards.Count - 1);
                this.btnNewCard.SetActive(true);
            }
        }
        else if (this.TurnPlayer.SubStatus == PhomStatus.SET_GAMBLE_CARD)
        {
            this.btnGambleCards.gameObject.SetActive(true);
        }
        else if (this.TurnPlayer.SubStatus == PhomStatus.SET_SHOW_MELD)
        {
            int[][] meld_card_values = (int[][])operation_response[(byte)30];
            this.onSetPlayerShowMelds(meld_card_values);
        }
        else if (this.TurnPlayer.SubStatus == PhomStatus.SET_SEND_CARD)
        {
            int[][] send_card_datas = (int[][])operation_response[(byte)30];
            this.onSetPlayerSendCards(send_card_datas);
        }
    }

    /// <summary>
    /// Ons the start game.
    /// </summary>
    /// <param name="operation_response">Operation response.</param>
    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);

        // Cleared at game start, so the first meld showing of a new game is never treated as a
        // reshow.
        this.ReshowMeld = false;

        if (Mine.Status != PlayerStatus.VIEWING)
        {
            BasePlayerController player = this.getPlayerById(Mine.Id);
            player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[this.GameId];
        }

        // Re-initialises the first NumCardsPerPlayer pool items of each player, so items left as
        // discards or melds last game start fresh before the deal.
        for (int i = 0; i < GameConfigs.NumCardsPerPlayer[this.GameId]; i++)
        {
            for (int j = 0; j < this.ListPlayerIds.Count; j++)
            {
                BasePlayerController player = this.getPlayerByIndex(j);
                CardItemController card_item_controller = player.ListCardItems[i];
                card_item_controller.init();
            }
        }
    }

    /// <summary>
    /// Ons the turn.
    /// </summary>
    /// <param name="operation_response">Operation response.</param>
    public override void onTurn(OperationResponse operation_response)
    {
        base.onTurn(operation_response);

        // Key 1 selects the sub-status. The meaning of the later keys depends on it; for example,
        // key 2 is a player id, a balance, a card value or a turn time depending on the branch.
        PhomStatus phom_status = (PhomStatus)operation_response[(byte)1];

        // Action buttons are hidden before branching, so each branch shows only the buttons that
        // fit it. The sort button is left as it is.
        this.btnGambleCards.gameObject.SetActive(false);
        this.btnKillCard.SetActive(false);
        this.btnNewCard.SetActive(false);
        this.btnShowMelds.SetActive(false);
        this.btnSendCards.SetActive(false);
        this.btnCancelSendCards.SetActive(false);

        if (phom_status == PhomStatus.DEAL_CARDS) // 1°
        {
            this.SubStatus = phom_status;

            this.ListCardsArea.SetActive(true);
            int player_id = (int)operation_response[(byte)2];
            this.TurnPlayer = (PhomPlayerController)this.getPlayerById(player_id);
            this.PrevTurnPlayer = this.getPrevTurnPlayer(this.TurnPlayer);

            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(i);
                int player_id_at_index = player.Id;
                // The player who starts the round is dealt 10 cards and everyone else 9.
                // doDealCards relies on this NumCard to skip the tenth card for the others.
                if (player.Id == this.TurnPlayer.Id)
                {
                    player.NumCard = 10;
                }
                else
                {
                    player.NumCard = 9;
                }

                player.CardsGambleCount = 0;
                player.CardsUsedCount = 0;
                player.ListKilledCards = new List<CCard>();
                player.ListGambleCards = new List<CCard>();
                player.ListKilledCardItems = new List<CardItemController>();
                player.ListGambleCardItems = new List<CardItemController>();
                player.ListSendCardDatas = null;
                player.ListMelds = new List<List<CCard>>();

                // Key 3 holds the local hand. Only pool items below NumCard get a face and a click
                // handler. card_index is declared inside the loop, so each lambda captures its own
                // index.
                if (player.Id == Mine.Id)
                {
                    int[] card_values = (int[])operation_response[(byte)3];
                    player.setCards(card_values);

                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.setDepth(card_index);
                        if (card_index < player.NumCard)
                        {
                            card_item.show(player.ListCards[card_index].SpriteName,
                                           false,
                                           () =>
                                           {
                                               this.onPlayerClickCard(player_id_at_index, card_index);
                                           },
                                           player.CardsArea.transform.position);
                        }
                    }
                }
                else
                {
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.setDepth(card_index);
                        // Only the first NumCard pooled items of other players are shown face
                        // down; the rest stay hidden until they are used.
                        card_item.gameObject.SetActive(false);
                        if (card_index < player.NumCard)
                        {
                            card_item.show(string.Empty, false);
                        }
                    }
                }
            }
            // Starts the animated deal. Buttons for the first move come from a later NEW_TURN
            // response, not from here.
            this.StartCoroutine(this.doDealCards());
        }
        else if (phom_status == PhomStatus.NEW_TURN) // 2°
        {
            // The board phase becomes GAMBLE_CARD, not NEW_TURN, so card clicks are accepted from
            // here on.
            this.SubStatus = PhomStatus.GAMBLE_CARD;
            int player_id = (int)operation_response[(byte)2];
            this.ReshowMeld = (bool)operation_response[(byte)3];
            int turn_time = (int)operation_response[(byte)4];

            this.TurnPlayer = (PhomPlayerController)this.getPlayerById(player_id);
            this.PrevTurnPlayer = this.getPrevTurnPlayer(this.TurnPlayer);

            if (this.ReshowMeld && this.TurnPlayer.Id == Mine.Id)
            {
                this.btnSortCards.SetActive(true);
            }

            this.doStartTurnTimer(this.TurnPlayer, turn_time);

            // On the local player's turn, kill and new-card buttons are offered only if the
            // previous player has a discard. Otherwise the method returns with both hidden and the
            // player waits for a later status, such as SET_GAMBLE_CARD.
            if (this.TurnPlayer.Id == Mine.Id)
            {
                if (this.PrevTurnPlayer == null ||
                    this.PrevTurnPlayer.ListGambleCards.Count == 0)
                {
                    return;
                }
                
                CCard last_card = this.PrevTurnPlayer.ListGambleCards[this.PrevTurnPlayer.ListGambleCards.Count - 1];
                List<CCard> killed_cards = this.ReshowMeld ? new List<CCard>() : this.TurnPlayer.ListKilledCards;
                bool can_kill_card = PhomRule.canKillCard(last_card,
                    this.TurnPlayer.ListCards,
                    killed_cards);
                this.btnKillCard.SetActive(can_kill_card);
                this.btnKillCard.transform.position = this.PrevTurnPlayer.CardsArea2.transform.position + GameConfigs.CardOnBoardOffset * (this.PrevTurnPlayer.ListGambleCards.Count - 1);
                this.btnNewCard.SetActive(true);
            }
        }
        else if (phom_status == PhomStatus.SET_GAMBLE_CARD) // 3°
        {
            this.btnGambleCards.gameObject.SetActive(true);
        }
        else if (phom_status == PhomStatus.GAMBLE_CARD) // 4°
        {
            this.SubStatus = phom_status;
            // Passing null stops the turn timer while the discard is animated.
            this.doStartTurnTimer(null);
            int player_id = (int)operation_response[(byte)2];
            this.onPlayerGambleCards(player_id);
        }
        else if (phom_status == PhomStatus.KILL_CARD) // 5°
        {
            // Keys 2 and 3 are the new balances of the killer and the killed player, applied
            // before the animation. Keys 4 and 5 are the amounts shown by the result effects.
            long val_turn_player_balance = (long)operation_response[(byte)2];
            long val_prev_player_balance = (long)operation_response[(byte)3];

            this.TurnPlayer.setBalance(val_turn_player_balance);
            this.PrevTurnPlayer.setBalance(val_prev_player_balance);

            long win_balance = (long)operation_response[(byte)4];
            long lose_balance = (long)operation_response[(byte)5];
            bool killed_last_round_card = (bool)operation_response[(byte)6];
            this.StartCoroutine(this.onPlayerKillCard(win_balance, lose_balance, killed_last_round_card));

            // After killing a card or drawing one, the local player must discard, so the discard
            // button is shown again.
            if (this.TurnPlayer.Id == Mine.Id)
            {
                this.btnGambleCards.gameObject.SetActive(true);
            }
        }
        else if (phom_status == PhomStatus.GET_NEW_CARD) // 6°
        {
            int card_value = (int)operation_response[(byte)2];
            this.onPlayerGetNewCard(card_value);

            if (this.TurnPlayer.Id == Mine.Id)
            {
                this.btnGambleCards.gameObject.SetActive(true);
            }
        }
        else if (phom_status == PhomStatus.SET_SHOW_MELD) // 7°
        {
            int turn_time = (int)operation_response[(byte)2];
            this.doStartTurnTimer(this.TurnPlayer, turn_time);
            if (Mine.Id == this.TurnPlayer.Id)
            {
                this.btnSortCards.SetActive(false);

                // Key 3 holds suggested meld groups. onSetPlayerShowMelds preselects them in the
                // hand, and the player confirms with onShowMeldsClick.
                int[][] meld_card_values = (int[][])operation_response[(byte)3];
                this.onSetPlayerShowMelds(meld_card_values);
            }
        }
        else if (phom_status == PhomStatus.SHOW_MELD) // 8°
        {
            int player_id = (int)operation_response[(byte)2];
            // SHOW_MELD can name a player other than the current TurnPlayer, so TurnPlayer and
            // PrevTurnPlayer are moved to that player before the melds are laid out.
            if (player_id != this.TurnPlayer.Id)
            {
                this.TurnPlayer = (PhomPlayerController)this.getPlayerById(player_id);
                this.PrevTurnPlayer = this.getPrevTurnPlayer(this.TurnPlayer);
            }

            if (this.TurnPlayer.Id == Mine.Id)
            {
                this.btnSortCards.SetActive(false);
            }

            // Key 4 is optional. When it is missing, the null makes onPlayerShowMelds call
            // onNotHaveAnyMeld instead of laying out cards.
            int[][] meld_card_values = null;
            if (operation_response.Parameters.ContainsKey((byte)4))
            {
                meld_card_values = ((int[][])operation_response[(byte)4]);
            }
            // On a reshow, the existing meld count offsets the new rows so they go below the melds
            // already shown. Example: with 2 melds on the table, the first new meld goes in row 2.
            int meld_count = this.ReshowMeld ? this.TurnPlayer.ListMelds.Count : 0;

            this.onPlayerShowMelds(this.TurnPlayer, meld_count, meld_card_values);
        }
        else if (phom_status == PhomStatus.SET_SEND_CARD) // 9°
        {
            int turn_time = (int)operation_response[(byte)2];
            this.doStartTurnTimer(this.TurnPlayer, turn_time);
            if (Mine.Id == this.TurnPlayer.Id)
            {
                int[][] send_card_datas = (int[][])operation_response[(byte)3];
                this.onSetPlayerSendCards(send_card_datas);
            }
        }
        else if (phom_status == PhomStatus.SEND_CARD) // 10°
        {
            int[][] send_card_datas = (int[][])operation_response[(byte)2];
            this.onPlayerSendCards(send_card_datas);
        }
        else if (phom_status == PhomStatus.FINISHED) // 11°
        {
            this.SubStatus = phom_status;
            this.btnSortCards.SetActive(false);
            this.doStartTurnTimer(null);

            // Keys 2 to 5 are each seat's cards, the knock type, per-seat scores and a flag passed
            // on to each player's rank display. All per-seat arrays use the getPlayerByIndex
            // order, and every player is marked FINISHED.
            int[][] cards = (int[][])operation_response[(byte)2];
            PhomKnockType knock_type = (PhomKnockType)operation_response[(byte)3];
            int[] scores = (int[])operation_response[(byte)4];
            bool bao_sam_win = (bool)operation_response[(byte)5];
            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(i);
                player.onSetRankInBoard(knock_type, scores[i], bao_sam_win);
                player.Status = PlayerStatus.FINISHED;

                int index_at_board = this.ListPlayers.IndexOf((BasePlayerController)player);
                player.onOpenAllCards(cards[i], index_at_board, knock_type != PhomKnockType.NONE);
            }
        }
    }

    /// <summary>
    /// With effect, deals round by round: card i goes to each player in turn, skipping players with
    /// fewer than i + 1 cards, with 0.07 s between cards. Four players with 10, 9, 9 and 9 cards
    /// take 37 steps, about 2.6 s. Without effect, every item snaps straight to its final position
    /// and the local hand is sorted.
    /// </summary>
    IEnumerator doDealCards(bool effect = true)
    {
        if (effect)
        {
            for (int i = 0; i < 10; i++)
            {
                int card_index = i;
                for (int j = 0; j < this.ListPlayerIds.Count; j++)
                {
                    PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(j);
                    CardItemController card_item = player.ListCardItems[i];
                    // Skipped players reach continue before the yield, so they add no delay.
                    if (i > player.NumCard - 1)
                    {
                        continue;
                    }
                    Vector3 position = player.CardsArea.transform.position;
                    card_item.init();
                    if (player.Id == Mine.Id)
                    {
                        // Local cards fan out by CardOnHandOffset per index and grow to 1.2 scale.
                        // Other players' cards stack on their CardsArea.
                        position += GameConfigs.CardOnHandOffset * card_index;
                        card_item.onZoomIn(0.15f, 1.2f);
                        card_item.onMoveCard(Vector3.zero, position, 0.25f);
                        card_item.onOpenCard(0.15f, 0.2f);
                        card_item.Opened = false;
                        card_item.setDepth(card_index);
                        SoundController.play(SoundController.Instance.DealCard);
                    }
                    else
                    {
                        card_item.setDepth(card_index);
                        card_item.onMoveCard(Vector3.zero, position, 0.25f);
                    }
                    yield return new WaitForSeconds(0.07f);
                }
            }

            // The sort button appears only after the animated deal ends, and only when the local
            // player is not just viewing.
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                this.btnSortCards.SetActive(true);
            }
        }
        else
        {
            for (int j = 0; j < this.ListPlayerIds.Count; j++)
            {
                PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(j);
                for (int i = 0; i < player.NumCard; i++)
                {
                    CardItemController card_item = player.ListCardItems[i];
                    card_item.init();
                    Vector3 position = player.CardsArea.transform.position;
                    card_item.setDepth(i);
                    if (player.Id == Mine.Id)
                    {
                        position += GameConfigs.CardOnHandOffset * i;
                        card_item.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
                        card_item.gameObject.transform.position = position;
                        card_item.Opened = false;
                    }
                    else
                    {
                        card_item.gameObject.transform.position = position;
                    }
                }
                if (player.Id == Mine.Id)
                {
                    player.onSortCards();
                }
            }
        }
    }

    void onPlayerClickCard(int player_id, int card_index)
    {
        // Clicks during the deal are ignored, so hand selection cannot change while cards are
        // still moving.
        if (this.SubStatus == PhomStatus.DEAL_CARDS)
            return;

        PhomPlayerController player = (PhomPlayerController)this.getPlayerById(player_id);
        if (player.Id == Mine.Id)
        {
            player.onSelectCards(card_index, this.SubStatus);
        }
    }

    public void onSortCardClick()
    {
        PhomPlayerController player = (PhomPlayerController)this.getPlayerById(Mine.Id);
        player.onSortCards();
        SoundController.play(SoundController.Instance.SortCard);
    }

    /// <summary>
    /// Finds the selected card in the local hand; if several are selected, the last one in
    /// ListCards order is used. PhomRule.canGambleCard checks it against the hand and killed cards,
    /// and only then is GAMBLE_CARD sent with the card value. The card moves only when the server
    /// echoes the status back through onTurn.
    /// </summary>
    public void onGambleCardsClick()
    {
        if (this.TurnPlayer.Id != Mine.Id)
            return;
        
        CCard selected_card = null;
        foreach (CCard card in this.TurnPlayer.ListCards)
        {
            if (card.Selected)
            {
                selected_card = card;
            }
        }

        if (selected_card == null)
            return;

        if (!PhomRule.canGambleCard(selected_card, this.TurnPlayer.ListCards, this.TurnPlayer.ListKilledCards))
            return;        

        MessageSender.MTurn(new Dictionary<byte, object>
                            {
                                { (byte)1, PhomStatus.GAMBLE_CARD },
                                { (byte)2, selected_card.Value }
                            }
        );
        this.btnGambleCards.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends only the status. The server decides which card is taken, and the result comes back as
    /// a KILL_CARD status. Both buttons are hidden because the player chooses one or the other.
    /// </summary>
    public void onKillCardClick()
    {   
        if (this.TurnPlayer.Id != Mine.Id)
            return;
        
        MessageSender.MTurn(new Dictionary<byte, object>
                            {
                                { (byte)1, PhomStatus.KILL_CARD }
                            }
        );
        this.btnKillCard.SetActive(false);
        this.btnNewCard.SetActive(false);
    }

    public void onNewCardClick()
    {
        if (this.TurnPlayer.Id != Mine.Id)
            return;
        
        MessageSender.MTurn(new Dictionary<byte, object>
                            {
                                { (byte)1, PhomStatus.GET_NEW_CARD }
                            }
        );
        this.btnKillCard.SetActive(false);
        this.btnNewCard.SetActive(false);
    }

    /// <summary>
    /// Moves a discard into the next slot of TurnPlayer's discard row: with 2 discards already
    /// there, the new one goes to CardsArea2 + CardOnBoardOffset * 2. For the local player the card
    /// must already be in the hand. Its Index becomes its slot in the discard row, its click
    /// handler is removed, and it leaves the hand before the hand is re-sorted.
    /// </summary>
    void onPlayerGambleCards(int card_value)
    {
        Vector3 position = this.TurnPlayer.CardsArea2.transform.position + GameConfigs.CardOnBoardOffset * this.TurnPlayer.ListGambleCards.Count;

        if (this.TurnPlayer.Id == Mine.Id)
        {
            CCard card = this.TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);

            this.TurnPlayer.CardsGambleCount++;

            CardItemController card_item = this.TurnPlayer.ListCardItems[card.Index];
            card_item.onMoveCard(card_item.gameObject.transform.position, position, 0.25f);
            card_item.onZoomOut(0.25f, 1f);
            card_item.Opened = true;
            card_item.setDepth(this.TurnPlayer.ListGambleCards.Count);

            card.Index = this.TurnPlayer.ListGambleCards.Count;

            this.TurnPlayer.ListGambleCards.Add(card);
            this.TurnPlayer.ListGambleCardItems.Add(card_item);
            card_item.ActionWhenClick = null;

            this.TurnPlayer.ListCards.Remove(card);
            this.TurnPlayer.onSortCards();
        }
        else
        {
            // For other players the pool item comes from CardsUsedCount, advanced after use, when
            // ReshowMeld is set; otherwise it comes from CardsGambleCount before the increment. In
            // both cases CardsGambleCount then goes up by one.
            int index;
            if (this.ReshowMeld)
            {
                index = this.TurnPlayer.CardsUsedCount++;
            }
            else
            {
                index = this.TurnPlayer.CardsGambleCount;
            }
            this.TurnPlayer.CardsGambleCount++;

            CCard card = new CCard(this.GameId, card_value, index);
            CardItemController card_item = this.TurnPlayer.ListCardItems[index];
            card_item.show(card.SpriteName, true);

            int turn_player_index = this.ListPlayers.IndexOf((BasePlayerController)this.TurnPlayer);
            // Seat 0 uses MainPlayerCardArea2 instead of its own CardsArea2 for discards.
            if (turn_player_index == 0)
            {
                position = this.MainPlayerCardArea2.transform.position + GameConfigs.CardOnBoardOffset * this.TurnPlayer.ListGambleCards.Count;
            }
            card_item.onMoveCard(card_item.gameObject.transform.position, position, 0.25f);
            card_item.setDepth(this.TurnPlayer.CardsGambleCount);

            this.TurnPlayer.ListGambleCards.Add(card);
            this.TurnPlayer.ListGambleCardItems.Add(card_item);
        }
        SoundController.play(SoundController.Instance.DealCard);
    }

   /// <summary>
   /// Takes PrevTurnPlayer's last discard and moves it into TurnPlayer's killed cards, using pool
   /// item 18 + CardsGambleCount (with one discard, item 19). The old item is hidden, and the new
   /// one flies from the old item's position. For the local player the card also joins the hand,
   /// tinted as killed, and taken_index fixes the index its click handler uses.
   /// </summary>
   IEnumerator onPlayerKillCard(long win_balance, long lose_balance, bool killed_last_round_card)
    {
        CCard card = this.PrevTurnPlayer.ListGambleCards[this.PrevTurnPlayer.ListGambleCards.Count - 1];
        CardItemController card_item = this.PrevTurnPlayer.ListGambleCardItems[this.PrevTurnPlayer.CardsGambleCount - 1];
        this.PrevTurnPlayer.ListGambleCards.Remove(card);
        card_item.gameObject.SetActive(false);

        Vector3 from_position = card_item.gameObject.transform.position;
        int card_index = 18 + this.TurnPlayer.CardsGambleCount;
        int taken_index = card_index;
        card.Index = card_index;

        card_item = this.TurnPlayer.ListCardItems[card_index];
        Vector3 to_position = this.TurnPlayer.CardsArea.gameObject.transform.position;
        if (this.TurnPlayer.Id == Mine.Id)
        {
            this.TurnPlayer.ListCards.Add(card);
            this.TurnPlayer.ListKilledCards.Add(card);
            card_item.show(card.SpriteName, true,
                           () =>
                           {
                                onPlayerClickCard(this.TurnPlayer.Id, taken_index);
                           },
                           this.TurnPlayer.CardsArea.transform.position);
            card_item.Background.color = GameConfigs.KilledCardColor;
            card_item.Opened = false;
            card_item.onZoomIn(0.2f, 1.2f);

            to_position += GameConfigs.CardOnHandOffset * (this.TurnPlayer.ListCards.Count - 1);
            card_item.onMoveCard(from_position, to_position, 0.25f);
            card_item.setDepth(card_index);
            this.TurnPlayer.onSortCards();
        }
        else
        {
            // For other players, killed cards fan out from CardsArea by CardOnBoardOffset per
            // killed card, so the first one sits one offset away from the area.
            this.TurnPlayer.ListKilledCards.Add(card);
            this.TurnPlayer.ListKilledCardItems.Add(card_item);
			card_item.show(card.SpriteName, true);
            card_item.onMoveCard(from_position, to_position + GameConfigs.CardOnBoardOffset * this.TurnPlayer.ListKilledCards.Count, 0.25f);
            card_item.setDepth(20 + card_index);
        }

        // Walks forward from TurnPlayer toward PrevTurnPlayer. The first player found with more
        // discards than PrevTurnPlayer, after the killed card has been removed, gives its last
        // discard to PrevTurnPlayer. At most one card moves because of the break, and none moves
        // if no such player exists before PrevTurnPlayer is reached.
        PhomPlayerController move_card_player = this.TurnPlayer;
        while (move_card_player.Id != this.PrevTurnPlayer.Id)
        {
            if (move_card_player.ListGambleCards.Count > this.PrevTurnPlayer.ListGambleCards.Count)
            {
                card = move_card_player.ListGambleCards[move_card_player.ListGambleCards.Count - 1];
                card_item = move_card_player.ListGambleCardItems[move_card_player.CardsGambleCount - 1];
                card_item.gameObject.SetActive(false);
                from_position = card_item.gameObject.transform.position;
                move_card_player.ListGambleCards.Remove(card);

                this.PrevTurnPlayer.ListGambleCards.Add(card);
                card_index = this.PrevTurnPlayer.CardsGambleCount - 1;
                card_item = this.PrevTurnPlayer.ListGambleCardItems[card_index];
                card_item.show(card.SpriteName, true);
                card_item.setDepth(card_index);

                int player_index = this.ListPlayers.IndexOf((BasePlayerController)this.PrevTurnPlayer);
                if (player_index == 0)
                {
                    to_position = this.MainPlayerCardArea2.gameObject.transform.position + GameConfigs.CardOnBoardOffset * (this.PrevTurnPlayer.ListGambleCards.Count - 1);
                }
                else
                {
                    to_position = this.PrevTurnPlayer.CardsArea2.gameObject.transform.position + GameConfigs.CardOnBoardOffset * (this.PrevTurnPlayer.ListGambleCards.Count - 1);
                }

                card_item.onMoveCard(from_position, to_position, 0.25f);
                break;
            }

            move_card_player = this.getNextTurnPlayer(move_card_player);
        }
        SoundController.play(SoundController.Instance.DealCard);

        // The half-second wait lets the moves finish before the result effects: TurnPlayer shows
        // the win and PrevTurnPlayer plays a pay effect toward TurnPlayer.
        yield return new WaitForSeconds(0.5f);

        this.StartCoroutine(this.TurnPlayer.setResultKilledCard(win_balance, killed_last_round_card));

        this.PrevTurnPlayer.MoneyEffect.onPay(this.TurnPlayer.gameObject.transform.position, Vector3.zero);
        this.StartCoroutine(this.PrevTurnPlayer.setResultSpecialTurn(lose_balance));
    }

    /// <summary>
    /// The drawn card uses pool item 18 + CardsGambleCount and flies in from the world origin. In
    /// the local hand it lands at the last hand position: with 10 cards after the add, at CardsArea
    /// + CardOnHandOffset * 9. Other players get a face-down item on their CardsArea.
    /// </summary>
    void onPlayerGetNewCard(int card_value)
    {
        int card_index = 18 + this.TurnPlayer.CardsGambleCount;
        CCard card = new CCard(this.GameId, card_value, card_index);
        CardItemController card_item = this.TurnPlayer.ListCardItems[card_index];
        Vector3 position = this.TurnPlayer.CardsArea.gameObject.transform.position;

        if (this.TurnPlayer.Id == Mine.Id)
        {
            this.TurnPlayer.ListCards.Add(card);
            card_item.show(card.SpriteName, false,
                           () =>
                           {
                                onPlayerClickCard(this.TurnPlayer.Id, card_index);
                           },
                           this.TurnPlayer.CardsArea.transform.position);
            card_item.onZoomIn(0.15f, 1.2f);
            card_item.setDepth(card_index);

            position += GameConfigs.CardOnHandOffset * (this.TurnPlayer.ListCards.Count - 1);
            card_item.onMoveCard(Vector3.zero, position, 0.25f);
            card_item.onOpenCard(0.15f, 0.2f);
            card_item.Opened = false;
        }
        else
        {
            card_item.show(string.Empty, false);
            card_item.setDepth(card_index);
            card_item.onMoveCard(Vector3.zero, position, 0.25f);
        }
    }

    /// <summary>
    /// Ons the set player show meld.
    /// </summary>
    /// <param name="meld_card_values">Meld card values.</param>
    void onSetPlayerShowMelds(int[][] meld_card_values)
    {
        if (this.TurnPlayer.Id != Mine.Id)
            return;

        this.SubStatus = PhomStatus.SET_SHOW_MELD;
        this.btnShowMelds.SetActive(true);

        for (int i = 0 ; i < meld_card_values.Length; i++)
        {
            List<CCard> cards = new List<CCard>();
            for (int j = 0; j < meld_card_values[i].Length; j++)
            {
                CCard card = this.TurnPlayer.ListCards.FirstOrDefault(c => c.Value ==  meld_card_values[i][j]);
                card.Selected = true;
                CardItemController card_item = this.TurnPlayer.ListCardItems[card.Index];
                card_item.onSelectCard(true);
                cards.Add(card);
            }
            this.TurnPlayer.ListMelds.Add(cards);
        }
    }

    /// <summary>
    /// Collects the selected hand cards and asks PhomRule.getBestMelds to group them, with an empty
    /// killed list on a reshow. It aborts if no melds result, or if the melds cover fewer cards
    /// than were selected. Example: 7 selected cards grouped into melds holding 6 means one card
    /// fits no meld, so nothing is sent.
    /// </summary>
    public void onShowMeldsClick()
    {
        List<CCard> selected_cards = new List<CCard>();

        foreach (CCard card in this.TurnPlayer.ListCards)
        {
            if (card.Selected)
            {
                selected_cards.Add(card);
            }
        }

        if (selected_cards.Count == 0)
        {
            return;
        }
        
        List<CCard> killed_cards = this.ReshowMeld ? new List<CCard>() : this.TurnPlayer.ListKilledCards;
        List<List<CCard>> melds = PhomRule.getBestMelds(selected_cards, killed_cards);

        if (melds == null || melds.Count == 0)
        {
            return;
        }

        List<CCard> cards = new List<CCard>();
        foreach(List<CCard> meld in melds)
        {
            foreach(CCard card in meld)
            {
                cards.Add(card);
            }
        }

        if (cards.Count < selected_cards.Count)
        {
            return;
        }

        List<int[]> meld_card_values = new List<int[]>();

        // The request is sent only when TurnPlayer.ListMelds already holds a group, such as those
        // added by onSetPlayerShowMelds.
        if (this.TurnPlayer.ListMelds == null || this.TurnPlayer.ListMelds.Count == 0)
        {
            return;
        }

        for (int i = 0; i < melds.Count; i++)
        {
            List<int> cards_per_meld = new List<int>();

            foreach (CCard card in melds[i])
            {
                cards_per_meld.Add(card.Value);
            }
            meld_card_values.Add(cards_per_meld.ToArray());
        }

        MessageSender.MTurn(new Dictionary<byte, object>
                            {
                                { (byte)1, PhomStatus.SHOW_MELD },
                                { (byte)2, meld_card_values.ToArray() }
                            }
        );
        this.btnShowMelds.SetActive(false);
    }

    /// <summary>
    /// Lays melds out in rows from CardsArea3. Row r = i + meld_count is shifted down by
    /// CardOnBoardOffsetY * r and right by CardOnBoardOffset * (r + j). Example: meld_count 1, i 0,
    /// j 2 gives position - OffsetY + Offset * 3. Depth starts at 30 + 4 * meld_count and jumps 4
    /// after each row, so a 3-card first row uses 30 to 32 and the next row starts at 37.
    /// </summary>
    void onPlayerShowMelds(PhomPlayerController turn_player, int meld_count, int[][] meld_card_values, bool effect = true)
    {
        if (meld_card_values == null)
        {
            turn_player.onNotHaveAnyMeld();
            return;
        }

        Vector3 position = turn_player.CardsArea3.transform.position;

        if (turn_player.Id == Mine.Id)
        {
            // Without effect (restoring the board), meld items are taken from the pool after the
            // hand and discards, at NumCard + CardsUsedCount. CardsUsedCount therefore starts at
            // the discard count.
            if (!effect)
            {
                turn_player.CardsUsedCount = turn_player.CardsGambleCount;
            }

            int card_index_for_main_player = 30 + 4 * meld_count;
            for (int i = 0; i < meld_card_values.Length; i++)
            {
                for (int j = 0; j < meld_card_values[i].Length; j++)
                {
                    // A negative value ends the current meld row, so shorter melds can share a
                    // rectangular array.
                    if (meld_card_values[i][j] < 0)
                    {
                        break;
                    }

                    Vector3 to_position = position - GameConfigs.CardOnBoardOffsetY * (i + meld_count) + GameConfigs.CardOnBoardOffset * (i + meld_count + j);
                    // With effect, the local player's own hand items fly to the table and the
                    // cards leave ListCards. Afterwards the killed cards are cleared and the hand
                    // re-sorted.
                    if (effect)
                    {
                        CCard card = turn_player.ListCards.FirstOrDefault(c => c.Value == meld_card_values[i][j]);
                        CardItemController card_item = turn_player.ListCardItems[card.Index];
                        card_item.setDepth(card_index_for_main_player++);

                        card_item.Opened = true;
                        card_item.onZoomOut(0.25f, 1f);

                        card_item.onMoveCard(card_item.transform.position, to_position, 0.25f);

                        turn_player.ListCards.Remove(card);
                    }
                    else
                    {
                        CCard card = new CCard(this.GameId, meld_card_values[i][j], 0);
                        CardItemController card_item = turn_player.ListCardItems[turn_player.NumCard + turn_player.CardsUsedCount];
                        turn_player.CardsUsedCount++;

                        card_item.show(card.SpriteName, true);
                        card_item.setDepth(card_index_for_main_player++);

                        card_item.gameObject.transform.localScale = Vector3.one;
                        card_item.gameObject.transform.position = to_position;
                    }
                }

                card_index_for_main_player += 4;
            }

            if (effect)
            {
                turn_player.ListKilledCards.Clear();
                turn_player.onSortCards();
            }
        }
        else
        {
            int card_depth = 30 + 4 * meld_count;
            int player_index = this.ListPlayers.IndexOf((BasePlayerController)turn_player);
            // For seats 1 and 3 the start moves up by half the row count times OffsetY (3 rows
            // gives 1.5), so the rows spread on both sides of CardsArea3.
            if (player_index == 1 || player_index == 3)
            {
                position += GameConfigs.CardOnBoardOffsetY * (meld_card_values.Length / 2f);
            }

            // On a first show or a restore, meld items for other players start after the discards.
            // On a reshow, CardsUsedCount already moved past earlier melds.
            if (!this.ReshowMeld || !effect)
            {
                turn_player.CardsUsedCount = turn_player.CardsGambleCount;
            }

            for (int i = 0; i < meld_card_values.Length; i++)
            {
                List<CCard> meld = new List<CCard>();
                for (int j = 0; j < meld_card_values[i].Length; j++)
                {
                    if (meld_card_values[i][j] < 0)
                    {
                        break;
                    }

                    // A meld card that matches one of the player's killed cards flies from that
                    // killed card's item, which is hidden. Other cards fly from CardsArea and are
                    // created fresh. Every card takes the next pool item from CardsUsedCount.
                    CCard card = turn_player.ListKilledCards.FirstOrDefault(c => c.Value == meld_card_values[i][j]);
                    Vector3 from_position = turn_player.CardsArea.transform.position;
                    if (card != null)
                    {
                        CardItemController killed_card_item = turn_player.ListKilledCardItems[turn_player.ListKilledCards.IndexOf(card)];
                        killed_card_item.gameObject.SetActive(false);
                        from_position = killed_card_item.gameObject.transform.position;
                    }
                    else
                    {
                        card = new CCard(this.GameId, meld_card_values[i][j], 0);
                    }

                    CardItemController card_item = turn_player.ListCardItems[turn_player.CardsUsedCount++];
                    card_item.show(card.SpriteName, true);
                    card_item.setDepth(card_depth++);

                    // Seat 0 replaces the anchor with MainPlayerCardArea3 on each card, which also
                    // drops the seat 1 and 3 shift.
                    if (player_index == 0)
                    {
                        position = this.MainPlayerCardArea3.transform.position;
                    }

                    Vector3 to_position = position - GameConfigs.CardOnBoardOffsetY * (i + meld_count) + GameConfigs.CardOnBoardOffset * (i + meld_count + j);
                    card_item.onMoveCard(from_position, to_position, 0.25f);
                    meld.Add(card);
                }

                turn_player.ListMelds.Add(meld);
                card_depth += 4;
            }
        }

        // Once melds are shown, all of the player's discards are greyed out.
        foreach (CardItemController gamble_card_item in turn_player.ListGambleCardItems)
        {
            gamble_card_item.Background.color = new Color32(100, 100, 100, 255);
        }
        SoundController.play(SoundController.Instance.DealCard);
    }

    /// <summary>
    /// Ons the set player send cards.
    /// </summary>
    /// <param name="send_card_datas">Send card datas.</param>
    void onSetPlayerSendCards(int[][] send_card_datas)
    {
        if (this.TurnPlayer.Id != Mine.Id)
            return;

        this.SubStatus = PhomStatus.SET_SEND_CARD;
        this.btnSendCards.SetActive(true);
        this.btnCancelSendCards.SetActive(true);

        this.TurnPlayer.ListSendCardDatas = new List<SendCardData>();
        this.TurnPlayer.ListSendCardSelected = new List<bool>();

        for (int i = 0; i < send_card_datas.Length; i++)
        {
            int card_value = send_card_datas[i][0];
            int player_id = send_card_datas[i][1];
            int meld_index = send_card_datas[i][2];
            SendCardData send_card_data = new SendCardData(card_value, player_id, meld_index);

            this.TurnPlayer.ListSendCardDatas.Add(send_card_data);

            this.TurnPlayer.ListSendCardSelected.Add(true);

            CCard card = this.TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);
            card.Selected = true;
            CardItemController card_item = this.TurnPlayer.ListCardItems[card.Index];

            card_item.onSelectCard(true);
        }
    }

    /// <summary>
    /// For every player with melds, copies the melds with PhomRule.cloneCards, adds the selected
    /// cards aimed at that player and checks each result with checkCardsIsMeld. The first invalid
    /// meld aborts the whole send. Working on copies leaves ListMelds unchanged until SEND_CARD
    /// comes back from the server.
    /// </summary>
    public void onSendCardClick()
    {
        for (int i = 0; i < this.ListPlayerIds.Count; i++)
        {
            PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(i);
            List<List<CCard>> player_melds = player.ListMelds;

            if (player_melds == null || player_melds.Count == 0)
            {
                continue;
            }

            List<List<CCard>> player_final_melds = new List<List<CCard>>();
            foreach (List<CCard> meld in player_melds)
            {
                List<CCard> cards = PhomRule.cloneCards(meld);
                player_final_melds.Add(cards);
            }

            for (int j = 0; j < this.TurnPlayer.ListSendCardDatas.Count; j++)
            {
                if (!this.TurnPlayer.ListSendCardSelected[j])
                {
                    continue;
                }
                
                SendCardData send_card_data = this.TurnPlayer.ListSendCardDatas[j];
                if (send_card_data.PlayerId == player.Id)
                {
                    CCard card = new CCard(this.GameId, send_card_data.CardValue, 0);
                    player_final_melds[send_card_data.MeldIndex].Add(card);
                }
            }

            foreach (List<CCard> meld in player_final_melds)
            {
                if (!PhomRule.checkCardsIsMeld(meld))
                {
                    return;
                }
            }
        }

        List<int[]> send_card_values = new List<int[]>();

        for (int i = 0; i < this.TurnPlayer.ListSendCardDatas.Count; i++)
        {
            if (! this.TurnPlayer.ListSendCardSelected[i])
            {
                continue;
            }

            List<int> send_card_value = new List<int>();
            send_card_value.Add(this.TurnPlayer.ListSendCardDatas[i].CardValue);
            send_card_value.Add(this.TurnPlayer.ListSendCardDatas[i].PlayerId);
            send_card_value.Add(this.TurnPlayer.ListSendCardDatas[i].MeldIndex);
            send_card_values.Add(send_card_value.ToArray());
        }

        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[(byte)1] = PhomStatus.SEND_CARD;

        // With nothing selected, key 2 is left out, so the message matches the one
        // onCancelSendCardsClick sends.
        if (send_card_values.Count > 0)
        {
            parameters[(byte)2] = send_card_values.ToArray();
        }

        MessageSender.MTurn(parameters);

        this.btnSendCards.SetActive(false);
        this.btnCancelSendCards.SetActive(false);

        SoundController.play(SoundController.Instance.DealCard);
    }

    public void onCancelSendCardsClick()
    {
        MessageSender.MTurn(new Dictionary<byte, object>
                            {
                                { (byte)1, PhomStatus.SEND_CARD }
                            }
        );
        this.btnSendCards.SetActive(false);
        this.btnCancelSendCards.SetActive(false);
    }

    /// <summary>
    /// Ons the player send card.
    /// </summary>
    /// <param name="send_card_datas">Send card datas.</param>
    void onPlayerSendCards(int[][] send_card_datas)
    {
        for (int i = 0; i < send_card_datas.Length; i++)
        {
            int card_value = send_card_datas[i][0];
            int player_id = send_card_datas[i][1];
            int meld_index = send_card_datas[i][2];

            CCard card = new CCard(this.GameId, card_value, 0);

            PhomPlayerController sending_player = (PhomPlayerController)this.getPlayerById(player_id);
            sending_player.ListMelds[meld_index].Add(card);

            CardItemController card_item = null;

            int index_at_board = this.ListPlayers.IndexOf((BasePlayerController)sending_player);

            Vector3 position = sending_player.CardsArea3.transform.position;
            // Seats 1 and 3 get the same half-row shift as in onPlayerShowMelds, so sent cards
            // line up with the existing rows.
            if (index_at_board == 1 || index_at_board == 3)
            {
                position += GameConfigs.CardOnBoardOffsetY * (sending_player.ListMelds.Count / 2f);
            }

            Vector3 to_position = position - GameConfigs.CardOnBoardOffsetY * meld_index
                                           + GameConfigs.CardOnBoardOffset * (meld_index + sending_player.ListMelds[meld_index].Count - 1);

            if (this.TurnPlayer.Id == Mine.Id)
            {
                card = this.TurnPlayer.ListCards.FirstOrDefault(c => c.Value == card_value);
                card_item = this.TurnPlayer.ListCardItems[card.Index];
                card_item.setDepth(30 + 5 * meld_index + sending_player.ListMelds[meld_index].Count);
                card_item.onZoomOut(0.25f, 1f);
                card_item.Opened = true;

                this.TurnPlayer.ListCards.Remove(card);
                this.TurnPlayer.onSortCards();
            }
            else
            {
                card_item = this.TurnPlayer.ListCardItems[this.TurnPlayer.CardsUsedCount++];
                card_item.show(card.SpriteName, true);
                card_item.setDepth(30 + 5 * meld_index + sending_player.ListMelds[meld_index].Count);
            }
            card_item.onMoveCard(card_item.transform.position, to_position, 0.25f);
        }
    }

    /// <summary>
    /// Ons the end game.
    /// </summary>
    /// <returns>The ending game.</returns>
    /// <param name="operation_response">Operation response.</param>
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        int[] rank_in_boards = (int[])operation_response[(byte)1];
        long[] balances = (long[])operation_response[(byte)2];
        long[] result_balances = (long[])operation_response[(byte)3];
        long[] chips = (long[])operation_response[(byte)4];

        int wait_time = 0;

        BasePlayerController max_player = null;
        for (int i = 0; i < rank_in_boards.Length; i++)
        {
            if (rank_in_boards[i] == 0)
            {
                max_player = this.getPlayerByIndex(i);
                max_player.setResult(rank_in_boards[i], result_balances[i]);
                break;
            }
        }
        if (max_player != null)
        {
            wait_time = 5;
            for (int i = 0; i < rank_in_boards.Length; i++)
            {
                PhomPlayerController player = (PhomPlayerController)this.getPlayerByIndex(i);
                player.CardPoint.SetActive(false);
                if (player.Id == max_player.Id)
                    continue;
                player.MoneyEffect.onPay(max_player.gameObject.transform.position, Vector3.zero);
                player.setResult(rank_in_boards[i], result_balances[i]);
            }
        }

        this.ListCardsArea.SetActive(false);
        this.setPlayerBalances(balances, chips);

        // Viewing status is read before the wait, so a status change during the wait does not
        // alter the choice.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        yield return new WaitForSeconds(wait_time);
        if (!viewing)
            this.onWait();
    }
}
