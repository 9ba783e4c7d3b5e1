/*
 * Drives the client side of one three-card board. It turns server responses into table state for
 * pooling, betting, dealing, opening cards and settling the pot, and it sends the local player's
 * pool and bet requests back. onBoardInfosResponse rebuilds the whole table from a snapshot when
 * the player joins mid-game, while onTurn applies one sub-status change at a time. Both share
 * SubStatus, CanPooled and IsAutoPlay. Dealing and revealing run as coroutines that animate each
 * seat's CardItemController objects, and onEndGame shows results and, with auto play on, sends
 * ready again. The auto-play choice is kept in PlayerPrefs under a key per local player and only
 * counts while the same board is still playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using LitJson;
/// <summary>
/// Members are numbered 1 to 7 in declaration order. onBoardInfosResponse restores state with &gt;=
/// and &lt; comparisons on these values, so reordering members changes which restore steps run.
/// </summary>
public enum BaCayStatus
{
    POOLING = 1,
    BETTING,
    CHANGE_BET,
    OPEN_CARD,
    FINISHED,
    POOLED,
    CALCULATE_POOLED
}
public class BaCayBoardController : BaseBoardController
{
    public GameObject btnBet;
    public GameObject btnOpenAll;
    public GameObject btnPooled;
    public UISprite sprNoti;
    public UILabel lblSubStatus;
    /// <summary>
    /// True while the seated local player may still add money to the pot. It is cleared when a
    /// POOLED turn names the local player, and onPooledClick checks it before sending.
    /// </summary>
    bool CanPooled;
    /// <summary>
    /// Loaded from PlayerPrefs by getDataAuto and set by setStateAuto. When true, the client pools,
    /// bets the maximum and sends ready without input.
    /// </summary>
    bool IsAutoPlay;
    /// <summary>
    /// Prefix of the PlayerPrefs key; the local player's id is appended as prefix-id.
    /// </summary>
    string KEY_AUTO_PLAY = "AutoPlayBacay";

    public UIToggle AutoPlay;
    public BaCayTutorial tutorial;

    /// <summary>
    /// Last phase taken from the server. CHANGE_BET and POOLED turns leave it unchanged, and
    /// onPlayerClickCard only reacts while it is OPEN_CARD.
    /// </summary>
    BaCayStatus SubStatus { get; set; }

    void Awake()
    {
        GameId = GameCode.BA_CAY;
    }
    protected override void init()
    {
        base.init();
        Inited = true;
        // Pooling stays off until a snapshot or a start-game event enables it.
        CanPooled = false;
    }

    // Join Response
    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        tutorial.StartInviteTutorial(ListPlayers);

        getDataAuto();

        // Pool markers from an earlier round are cleared on every seat before the snapshot marks
        // the current ones.
        foreach (int id in ListPlayerIds)
        {
            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(id);
            player.AvaPooled.SetActive(false);
            player.IconResultPooled.SetActive(false);
        }
        // Key 21 carries the phase. Each block below restores one layer of the table, and later
        // phases pass several blocks, so their order matters: bets are set before cards are laid
        // out, and cards before they are revealed.
        SubStatus = (BaCayStatus)operation_response[21];
        // Every control starts hidden and is reactivated only by the blocks whose phase condition
        // matches.
        btnBet.SetActive(false);
        sprNoti.gameObject.SetActive(false);
        btnOpenAll.SetActive(false);
        btnPooled.SetActive(false);
        lblSubStatus.gameObject.SetActive(false);
        ListCardsArea.SetActive(false);

        // Seated players may pool by default; the pooling block below narrows this to players not
        // yet in the pot.
        if (Mine.Status != PlayerStatus.VIEWING)
        {
            CanPooled = true;
        }

        // Every phase up to OPEN_CARD meets this test, so the pot display is rebuilt even after
        // pooling has ended. From FINISHED on, key 25 holds the hand types or the pot results.
        if (SubStatus >= BaCayStatus.POOLING && SubStatus < BaCayStatus.FINISHED)
        {
            sprNoti.gameObject.SetActive(true);
            // Key 25 lists the ids already in the pot and key 26 the amount each one put in. The
            // running total is only shown to a player who is part of it.
            List<int> ids = new List<int>((int[])operation_response[25]);
            long value_pooled = (long)operation_response[26];

            doSetPooled(ids);
            btnPooled.SetActive(true);
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                // For example, ids {3, 7} with Mine.Id 7 disable pooling and animate the total
                // from one share up to 2 × value.
                CanPooled = !ids.Contains(Mine.Id);
                if (ids.Any(x => x == Mine.Id))
                {
                    UpdateTextPooled("lblTotal", value_pooled, ids.Count);
                }
            }
        }
        if (SubStatus >= BaCayStatus.BETTING)
        {
            sprNoti.gameObject.SetActive(false);
            // Key 22 holds one bet per seat in ListPlayerIds order. They are placed without
            // animation because this is a restore.
            long[] bets = (long[])operation_response[22];
            doSetBet(bets, false);
            ListCardsArea.SetActive(false);
            // The bet button is offered only during BETTING itself, to a non-owner who still has
            // room to bet (see getMaxCanBet).
            if (Mine.Status != PlayerStatus.VIEWING && SubStatus == BaCayStatus.BETTING)
            {
                if (Owner.Id != Mine.Id && getMaxCanBet() > 0)
                {
                    btnBet.SetActive(true);
                }
            }
        }

        if (SubStatus >= BaCayStatus.CHANGE_BET)
        {
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;
                if (player.Id == Mine.Id)
                {
                    // Key 23 holds only the local player's cards, and other seats get blank faces.
                    // During OPEN_CARD each own card gets a click handler so it can be flipped one
                    // at a time.
                    int[] cards = (int[])operation_response[23];
                    player.setCards(cards);
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        if (SubStatus == BaCayStatus.OPEN_CARD)
                            card_item.show(player.ListCards[card_index].SpriteName, false, delegate ()
                            {
                                // player_id and card_index are locals declared inside the loops,
                                // so each delegate keeps its own seat and card.
                                onPlayerClickCard(player_id, card_index);
                            });
                        else
                            card_item.show(player.ListCards[card_index].SpriteName);
                    }
                }
                else
                {
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.show(string.Empty);
                    }
                }
            }
            // Without effect, the cards are snapped into their final slots in one frame instead of
            // being dealt.
            StartCoroutine(doDealCards(false));
            if (SubStatus == BaCayStatus.OPEN_CARD)
            {
                btnOpenAll.SetActive(false);
            }
        }

        if (SubStatus == BaCayStatus.FINISHED)
        {
            // Key 24 holds every seat's cards, one array per seat in ListPlayerIds order, and each
            // seat is revealed by its own coroutine.
            int[][] cards = (int[][])operation_response[24];
            BacayType[] types = (BacayType[])operation_response[25];

            for (int i = 0; i < cards.Length; i++)
            {
                StartCoroutine(doOpenAllCard(i, cards[i]));
            }
        }

        if (SubStatus == BaCayStatus.CALCULATE_POOLED)
        {
            // Key 2 is the owner here, so the pot results come as ids (24) and payouts (25).
            int[] list_ids = (int[])operation_response[24];
            long[] values = (long[])operation_response[25];
            // Pairs the two arrays by index into a payout per player id. A repeated id would make
            // ToDictionary throw.
            Dictionary<int, long> result_pooled = Enumerable.Range(0, list_ids.Length).ToDictionary(i => list_ids[i], i => values[i]);
            if (result_pooled.Count <= 0)
            {
                return;
            }

            // The winner is the first entry, in the dictionary's enumeration order, whose payout
            // equals the maximum. With {5:100, 8:300, 9:300}, either 8 or 9 wins, depending on
            // which one is enumerated first.
            int winner_id = result_pooled.FirstOrDefault(x => x.Value == result_pooled.Values.Max()).Key;

            // Coins move from Vector3.zero to the winner for every player in the result. Then the
            // winner gets the result icon, and the pot label and button are cleared.
            Vector3 position = getPlayerById(winner_id).gameObject.transform.position;
            foreach (BasePlayerController player in ListPlayers)
            {   
                if (result_pooled.ContainsKey(player.Id))
                {
                    player.MoneyPooledEffect.onPay2(Vector3.zero, position);
                }
            } 
            BaCayPlayerController winner = (BaCayPlayerController)getPlayerById(winner_id);
            winner.IconResultPooled.SetActive(true);
            UpdateTextPooled("lblTotal", 0);
            btnPooled.SetActive(false);
        }
    }

    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);
        CanPooled = true;
        tutorial.IsStart = true;
    }

    // Turn Response
    public override void onTurn(OperationResponse operation_response)
    {
        // Every turn first hides the phase controls, and the branch for the new sub-status shows
        // again only what that phase needs.
        base.onTurn(operation_response);
        btnBet.SetActive(false);
        sprNoti.gameObject.SetActive(false);
        btnOpenAll.SetActive(false);
        lblSubStatus.gameObject.SetActive(false);

        // In turn responses the sub-status is under key 1, and the other keys mean different
        // things in each branch.
        BaCayStatus subStatus = (BaCayStatus)operation_response[1];
        // A POOLED event reports one player's contribution and does not change SubStatus; it is
        // tested separately from the chain below.
        if (subStatus == BaCayStatus.POOLED)
        {
            sprNoti.gameObject.SetActive(true);
            lblSubStatus.gameObject.SetActive(true);
            int target_id = (int)operation_response[2];
            long value_pooled = (long)operation_response[3];
            int number_player_pooled = (int)operation_response[4];
            long new_balance = (long)operation_response[5];
            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(target_id);
           
            // The label, balance and pooled marker update in the animation callback, so they
            // change only when the coins arrive.
            player.MoneyPooledEffect.onPooled(player.transform.position, Vector3.zero, ()=>{   
                UpdateTextPooled("lblTotal", value_pooled, number_player_pooled);                 
                player.setBalance(new_balance);
                player.AvaPooled.SetActive(true);                
            });
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                // Only the player who just pooled loses the right to pool again. Another
                // player's pooled event leaves it as it is.
                if (target_id == Mine.Id) CanPooled = false;
            }
        }
        if (subStatus == BaCayStatus.POOLING)
        {
            sprNoti.gameObject.SetActive(true);

            SubStatus = subStatus;
            int turn_time = (int)operation_response[2];
            // The turn timer is started with the time from key 2.
            doStartTurnTimer(null, turn_time);

            showSubStatus(BaCayStatus.POOLING);
            //show button pooled
            btnPooled.SetActive(true);

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                CanPooled = true;
                // With auto play, the pool request is sent at once. CanPooled stays true until the
                // server's POOLED event for this player clears it.
                if (IsAutoPlay)
                {                    
                    onPooledClick();
                }
            }
            else
            {
                CanPooled = false;
            }
        }
        else if (subStatus == BaCayStatus.BETTING)
        {
            sprNoti.gameObject.SetActive(false);

            SubStatus = subStatus;
            int turn_time = (int)operation_response[2];
            // Key 3 holds one bet per seat; here they are animated, unlike in the snapshot
            // restore.
            long[] bets = (long[])operation_response[3];
            doStartTurnTimer(null, turn_time);

            doSetBet(bets, true);
            // dat cuoc
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                if (Owner.Id != Mine.Id && getMaxCanBet() > 0)
                {
                    // Auto play bets the full getMaxCanBet amount through the same path the slider
                    // uses, without showing the button.
                    if (IsAutoPlay)
                    {
                        onBetValueChange(getMaxCanBet());
                    }
                    else
                    {
                        btnBet.SetActive(true);
                    }
                }
            }
            showSubStatus(BaCayStatus.BETTING);
            ListCardsArea.SetActive(false);
        }
        else if (subStatus == BaCayStatus.CHANGE_BET)
        {
            // Key 2 is the player who changed the bet, key 3 the new bet and key 4 the owner's
            // updated bet. The bet button is shown again because the start of onTurn hid it.
            int player_id = (int)operation_response[2];
            long bet_value = (long)operation_response[3];
            Owner.Bet = (long)operation_response[4];

            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(player_id);
            player.Bet = bet_value;
            player.onBet(true, false);

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                if (Owner.Id != Mine.Id && getMaxCanBet() > 0)
                {
                    btnBet.SetActive(true);
                }
            }
        }
        else if (subStatus == BaCayStatus.OPEN_CARD)
        {
            SubStatus = subStatus;
            int turn_time = (int)operation_response[2];
            doStartTurnTimer(null, turn_time);

            // Each card item is reset with init before it is shown, which clears the previous
            // hand. Only the local player's cards (key 3) get a face and a click handler.
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
                int player_id = player.Id;
                if (player.Id == Mine.Id)
                {
                    int[] cards = (int[])operation_response[3];
                    player.setCards(cards);
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.init();
                        card_item.show(player.ListCards[card_index].SpriteName, false, delegate ()
                        {
                            onPlayerClickCard(player_id, card_index);
                        });
                    }
                }
                else
                {
                    foreach (CardItemController card_item in player.ListCardItems)
                    {
                        int card_index = player.ListCardItems.IndexOf(card_item);
                        card_item.init();
                        card_item.show(string.Empty);
                    }
                }
            }
            // Dealing is animated here; the local player then opens cards by clicking them.
            StartCoroutine(doDealCards(true));
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                btnOpenAll.SetActive(false);
            }
            // Any open bet slider is closed because betting is over.
            GeneralBoardController.instance.popupSlider.gameObject.SetActive(false);
            showSubStatus(BaCayStatus.OPEN_CARD);
        }
        else if (subStatus == BaCayStatus.FINISHED)
        {
            SubStatus = subStatus;
            // Clearing IsStart releases the tutorial step that waits for it to be false.
            tutorial.IsStart = false;
            int[][] cards = (int[][])operation_response[2];
            BacayType[] types = (BacayType[])operation_response[3];

            // Key 2 holds each seat's cards in ListPlayerIds order, and every seat is revealed in
            // parallel by its own coroutine.
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                StartCoroutine(doOpenAllCard(i, cards[i]));
            }
        }
        else if (subStatus == BaCayStatus.CALCULATE_POOLED)
        {
            SubStatus = subStatus;
            // Key 2 maps player ids to pot payouts; an empty map only clears the pot display.
            Dictionary<int, long> result_pooled = (Dictionary<int, long>)operation_response[2];
            if (result_pooled.Count <= 0)
            {
                UpdateTextPooled("lblTotal", 0);
                btnPooled.SetActive(false);
                return;                
            }

            // Same winner choice as the snapshot path: the first entry holding the highest payout.
            int winner_id = result_pooled.FirstOrDefault(x => x.Value == result_pooled.Values.Max()).Key;

            long[] values = (long[])operation_response[4];
            Vector3 position = getPlayerById(winner_id).gameObject.transform.position;
            foreach (BasePlayerController player in ListPlayers)
            {   
                if (result_pooled.ContainsKey(player.Id))
                {
                    player.MoneyPooledEffect.onPooled(Vector3.zero, position, null);
                }
            } 
            BaCayPlayerController winner = (BaCayPlayerController)getPlayerById(winner_id);
            winner.IconResultPooled.SetActive(true);
            UpdateTextPooled("lblTotal", 0);
            btnPooled.SetActive(false);
        }
    }

    /// <summary>
    /// Copies bets[i] to the seat at index i, so bets needs at least ListPlayerIds.Count entries.
    /// The owner's Bet is stored, but no chips are shown for it.
    /// </summary>
    void doSetBet(long[] bets, bool effect)
    {
        for (int i = 0; i < ListPlayerIds.Count; i++)
        {
            BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
            player.Bet = bets[i];
            if (player.Id != Owner.Id)
            {
                player.onBet(effect, true);
            }
        }
    }

    /// <summary>
    /// Shows the pooled marker on each listed player. It never hides markers, which is why
    /// onBoardInfosResponse clears them first.
    /// </summary>
    void doSetPooled(List<int> ids)
    {
        foreach (int id in ids)
        {
            BaCayPlayerController player = (BaCayPlayerController)getPlayerById(id);
            player.AvaPooled.SetActive(true);
        }
    }

    /// <summary>
    /// Uses the shared card area during dealing and hides it again at the end, in both modes.
    /// </summary>
    IEnumerator doDealCards(bool effect)
    {
        ListCardsArea.SetActive(true);
        if (effect)
        {
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                BasePlayerController player = getPlayerByIndex(i);
                player.CardsArea.SetActive(true);
            }
            // Three rounds, each giving one card to every seat in order, 0.15 s apart. For 4 seats
            // that is 12 moves, about 1.8 s, plus 0.5 s before the cards fan out into
            // GameConfigs.BaCayCardPositions by index.
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < ListPlayerIds.Count; i++)
                {
                    BasePlayerController player = getPlayerByIndex(i);
                    CardItemController card_item = player.ListCardItems[j];
                    card_item.init();
                    Vector3 position = player.CardsArea.transform.position;
                    if (player.Id == Mine.Id)
                    {
                        card_item.onMoveCard(Vector3.zero, position, 0.3f, true);
                        // Only the local player's cards are marked closed and play the dealing
                        // sound.
                        card_item.Opened = false;
                        //sound chia bai
                        SoundController.play(SoundController.Instance.DealCard, 1, 1);
                    }
                    else
                    {
                        card_item.onMoveCard(Vector3.zero, position, 0.3f, true);
                    }
                    yield return new WaitForSeconds(0.15f);
                }
            }
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                BaCayPlayerController player = (BaCayPlayerController)getPlayerByIndex(i);
                foreach (CardItemController card_item in player.ListCardItems)
                {
                    int card_index = player.ListCardItems.IndexOf(card_item);
                    Vector3 position = GameConfigs.BaCayCardPositions[card_index];
                    card_item.onSortCard(position);
                }
            }
        }
        else
        {
            for (int i = 0; i < ListPlayerIds.Count; i++)
            {
                BasePlayerController player = getPlayerByIndex(i);
                player.CardsArea.SetActive(true);
                foreach (CardItemController card_item in player.ListCardItems)
                {
                    int card_index = player.ListCardItems.IndexOf(card_item);
                    Vector3 position = GameConfigs.BaCayCardPositions[card_index];
                    Quaternion rotation = GameConfigs.BaCayCardRotations[card_index];
                    // Without effect, each card is placed at once with the position and rotation
                    // configured for its index.
                    card_item.onSortCardNotEffect(position, rotation);
                }
            }
            yield return null;
        }
        ListCardsArea.SetActive(false);
    }

    void onPlayerClickCard(int player_id, int card_index)
    {
        // The click delegate can outlive the phase, so the seat and phase are checked at click
        // time.
        if (player_id != Mine.Id || SubStatus != BaCayStatus.OPEN_CARD)
            return;
        BaCayPlayerController player = (BaCayPlayerController)getPlayerById(player_id);
        player.ListCardItems[card_index].onOpenCard();
        SoundController.play(SoundController.Instance.ClickCard, 1, 1);
        // Show Point When player open all cards
        if (player.AllCardOpened)
        {
            // Each card adds (int)Rank + 1, and the sum is folded into 1..10. Ranks 0, 4 and 9
            // give 1 + 5 + 10 = 16, and ((16 - 1) % 10) + 1 = 6; a sum of 20 shows 10.
            int Point = 0;
            foreach(CCard card in player.ListCards)
            {
                Point += (int)card.Rank + 1 ; 
            }

            Point = ((Point-1) % 10) + 1  ;   
            player.lblCardPoint.text = Point.ToString()+" ";
            player.lblCardPoint.text += Config.GetText("TXT_POINT");
            player.CardPoint.SetActive(true);      
        }
    }

    public void onBetClick()
    {
        // The button is hidden while the slider is open and restored by the callback. The chosen
        // value goes to onBetValueChange, with getMaxCanBet passed as the upper value.
        btnBet.SetActive(false);
                GeneralBoardController.instance.popupSlider.setCallBack(delegate ()
        {
            btnBet.SetActive(true);
        });
        GeneralBoardController.instance.popupSlider.show(Bet, getMaxCanBet(), Bet, onBetValueChange);
    }

    public void onPooledClick()
    {
        // Sends the POOLED request under key 21. CanPooled is cleared only by the server's POOLED
        // event for this player, not here.
        if(CanPooled){
            MessageSender.MTurn(new Dictionary<byte, object> {
                {21, BaCayStatus.POOLED}});
        }            
    }

    void onBetValueChange(long bet_value)
    {
        // A zero bet sends nothing; otherwise the amount goes under key 1 with CHANGE_BET under
        // key 21.
        if (bet_value == 0)
            return;
        MessageSender.MTurn(new Dictionary<byte, object> {
            { 1, bet_value },
            { 21, BaCayStatus.CHANGE_BET }});
    }

    void showSubStatus(BaCayStatus status)
    {
        // Statuses other than these three keep the previous text.
        if (status == BaCayStatus.POOLING){
            lblSubStatus.text = Config.GetText("TXT_BA_CAY_POOLED");
        }          
        else if (status == BaCayStatus.BETTING){
            lblSubStatus.text = Config.GetText("TXT_BA_CAY_BETTING");
        }          
        else if (status == BaCayStatus.OPEN_CARD){
            lblSubStatus.text = Config.GetText("TXT_BA_CAY_OPEN_CARD");
        }           
        lblSubStatus.gameObject.SetActive(true);
        // Both tweens are reset before they play, so every call replays the fade and slide from
        // the start.
        TweenAlpha tween_alpha = lblSubStatus.gameObject.GetComponent<TweenAlpha>();
        tween_alpha.ResetToBeginning();
        tween_alpha.PlayForward();
        TweenPosition tween_position = lblSubStatus.gameObject.GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.PlayForward();
    }
    /// <summary>
    /// Reveals one seat's cards after the result arrives. Seats whose point label is already shown,
    /// such as a local player who flipped every card by hand, are skipped.
    /// </summary>
    IEnumerator doOpenAllCard(int player_index, int[] cards)
    {
        // player_index indexes ListPlayerIds, so the cards must come in the same seat order.
        BaCayPlayerController player = (BaCayPlayerController)getPlayerById(ListPlayerIds[player_index]);
        player.setCards(cards);

        if (!player.CardPoint.activeSelf)
        {
            int order = 0;
            // The point uses the same fold into 1..10 as onPlayerClickCard.
            int Point = 0;
            foreach(CCard card in player.ListCards)
            {
                Point += (int)card.Rank + 1 ; 
            }            
            Debug.Log("Cal Point" + Point);
            Point = ((Point-1) % 10) + 1  ;   
            Debug.Log("Point" + Point);
            player.lblCardPoint.text = Point.ToString()+" ";
            player.lblCardPoint.text += Config.GetText("TXT_POINT");
            Debug.Log("Point After" + player.lblCardPoint.text);

            Debug.Log(string.Format("Card rank {0} , {1} , {2}", player.ListCards[0].Rank, player.ListCards[1].Rank, player.ListCards[2].Rank));
            foreach (var card_item in player.ListCardItems)
            {
                if (!card_item.Opened)
                {
                    int card_index = player.ListCardItems.IndexOf(card_item);
                    card_item.show(player.ListCards[card_index].SpriteName);
                    card_item.onOpenCard();
                    order++;
                    SoundController.play(SoundController.Instance.DealCard, 1, 1);
                    // Each still-closed card waits 0.22 s times its order. With three closed cards
                    // the waits are 0.22, 0.44 and 0.66 s, then 0.44 s more before the point label
                    // scales in.
                    yield return new WaitForSeconds(0.22f * order);
                }
            }
            yield return new WaitForSeconds(0.22f * (order - 1));
            player.CardPoint.SetActive(true);
            TweenScale tween = player.CardPoint.GetComponent<TweenScale>();
            tween.ResetToBeginning();
            tween.PlayForward();
        }     
    }
    //on end game
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        // Keys 1 to 4 are arrays indexed by seat in ListPlayerIds order: rank, balance, result
        // amount and chips.
        int[] rank_in_boards = (int[])operation_response[1];
        long[] balances = (long[])operation_response[2];
        long[] result_balances = (long[])operation_response[3];
        long[] chips = (long[])operation_response[4];
        for (int i = 0; i < rank_in_boards.Length; i++)
        {
            BasePlayerController player = getPlayerById(ListPlayerIds[i]);
            if (ListPlayerIds[i] != Owner.Id)
            {
                // For non-owners, ranks 0, 2 and 3 send the money effect to the player's own seat
                // and any other rank sends it to the owner's seat. The owner gets no money effect.
                if (rank_in_boards[i] == 0 || rank_in_boards[i] == 2 || rank_in_boards[i] == 3)
                {
                    player.MoneyEffect.onMove(player.gameObject.transform.position);
                }
                else
                {
                    player.MoneyEffect.onMove(Owner.gameObject.transform.position);
                }
            }
            player.setResult(rank_in_boards[i], result_balances[i]);
        }
        setPlayerBalances(balances, chips);
        ListCardsArea.SetActive(false);
        // Viewing is read before the 4 s wait, so the status at the end of the game decides
        // whether onWait runs.
        bool viewing = Mine.Status == PlayerStatus.VIEWING;
        yield return new WaitForSeconds(4);
        if (!viewing)
            onWait();

        // Pool markers and result icons are cleared only after the wait, so they stay visible
        // while results show.
        foreach (BasePlayerController playerController in ListPlayers)
        {
            BaCayPlayerController player = (BaCayPlayerController)playerController;
            player.AvaPooled.SetActive(false);
            player.IconResultPooled.SetActive(false);
        }
        
        // Auto play sends ready straight away and hides the ready button.
        if(IsAutoPlay){
            MessageSender.MReady(true);
            this.GeneralBoardController.btnReady.SetActive(false);
        }

    }
    
     //getMaxBet
    public long getMaxCanBet()
    {
        // The cap is 8 × Bet, limited by the local balance, minus the local bet, then limited by
        // the owner's free balance. With Bet 10 (80), a balance of 50 (50), a local bet of 10
        // (40), an owner balance of 100 and an owner bet of 70 (30), the result is 30. It can be
        // zero or negative, and callers only offer betting when it is above 0.
        long move_bet = Bet * 8;
        if (move_bet > MinePlayer.Balance)
            move_bet = MinePlayer.Balance;
        move_bet -= MinePlayer.Bet;

        if (move_bet > (Owner.Balance - Owner.Bet))
            move_bet = Owner.Balance - Owner.Bet;
        return move_bet;
    }    
    //Update Text General
    public void UpdateTextPooled(string game_object, long value_pooled, int number_player = 0){
        UILabel lbl = btnPooled.transform.Find(game_object).GetComponent<UILabel>();        
        if (lbl != null)
        {
            // Counts from value × (n − 1) to value × n, so value 100 and 3 players animate from
            // 200 to 300. With number_player 0 the target is 0, which is how the label is cleared.
            Utils.effectChangeNumber(value_pooled * (number_player - 1), value_pooled * number_player , lbl);
        }
    }
    public void getDataAuto() {
        // Called on every board snapshot, then mirrored onto the toggle.
        IsAutoPlay = getStateAuto(KEY_AUTO_PLAY);        
        AutoPlay.value = IsAutoPlay;
    }
    public void onAutoPlayCheck() {
        setStateAuto(KEY_AUTO_PLAY);
    }
    public void setStateAuto(string key) {            
        AutoPlayData data = new AutoPlayData();
        data.BoardId = Id.ToString();

        // Stores the opposite of the toggle's value as read during this call, together with the
        // board id, as JSON under prefix-MineId.
        var value = AutoPlay.value;
        if(value){
            IsAutoPlay = false;
        }else{
            IsAutoPlay = true;
        }
        data.State = IsAutoPlay.ToString();

        key = string.Format("{0}-{1}", key, Mine.Id);
        PlayerPrefs.SetString(key, JsonMapper.ToJson(data));
    }
    public bool getStateAuto(string key) {
        key = string.Format("{0}-{1}", key, Mine.Id);
        var data = PlayerPrefs.GetString(key, string.Empty);
        // Returns true only when the stored entry belongs to this board, the board is PLAYING and
        // the stored state is "True", the text bool.ToString produces.
        if (data != string.Empty) {
            var userData = JsonMapper.ToObject<AutoPlayData>(data);
            string userId = userData.BoardId;
            string autoState = userData.State;
            if (userId.Equals(Id.ToString()))
            {
                if (Status == BoardStatus.PLAYING) {
                    return autoState.Equals("True") ? true : false;
                }else{
                    // An entry for this board while it is not playing is deleted, an entry for
                    // another board is overwritten, and no entry gives false.
                    clearAuto(key);
                    return false;
                }
            } else {
                PlayerPrefs.SetString(key, string.Empty);
                return false;
            }
        }
        return false;
    }
    public void clearAuto(string key = "") {
        // With no key it deletes the local player's default auto-play entry; otherwise it deletes
        // the given full key.
        if (key == string.Empty) {
            PlayerPrefs.DeleteKey(string.Format("{0}-{1}", KEY_AUTO_PLAY, Mine.Id));
        } else {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
/// <summary>
/// Serialized with LitJson; State carries the bool as its ToString text.
/// </summary>
public class AutoPlayData
{
    public string BoardId;
    public string State;
}
