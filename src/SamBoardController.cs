/*
 * Drives the client side of one card-game table (GameId is set to GameCode.SAM) by turning server
 * responses into card animations, timers and button states, and by sending the local player's
 * choices back through MessageSender.MTurn. onBoardInfosResponse rebuilds a table that is already
 * in progress, onStartGame resets it for a new game, onTurn handles each SamStatus phase of play,
 * and the coroutine onEndGame settles results. The handlers share the board state: BoardCards,
 * BoardCardItems, BoardCardDepth, TurnPlayer, SubStatus and CanRaffle. A phase handler reads what
 * an earlier phase left there. For example, GAMBLE_CARD uses the TurnPlayer set by NEW_ROUND or
 * CONTINUE_ROUND, and card clicks are ignored while SubStatus is still DEAL_CARDS. Card visuals
 * come from a per-player pool of CardItemController objects built once in init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;


public class SamBoardController : BaseBoardController
{
    /// <summary>
    /// Cards of the most recent play only. They are replaced on each gamble, and SamRule checks the
    /// next selection against them.
    /// </summary>
    public List<CCard> BoardCards;
    /// <summary>
    /// Every item placed on the board during the current deal, including earlier plays that were
    /// greyed out. They stay visible until a new round closes them or FINISHED hides them.
    /// </summary>
    public List<CardItemController> BoardCardItems { get; set; }
    /// <summary>
    /// Depth counter that is post-incremented for each card put on the board, so later plays draw
    /// above earlier ones. Only onStartGame resets it to 0.
    /// </summary>
    public int BoardCardDepth { get; set; }

    /// <summary>
    /// Local copy of the server phase. onPlayerClickCard ignores hand clicks while it is
    /// DEAL_CARDS, and it only leaves that value when GAMBLE_CARD, NEW_ROUND or CONTINUE_ROUND
    /// arrives, or when FINISHED is set.
    /// </summary>
    [HideInInspector]
    SamStatus SubStatus { get; set; }

    public GameObject btnSortCards;
    public GameObject btnRegisterKnock;
    public GameObject btnCancelRegisterKnock;

    /// <summary>
    /// Player whose turn it is, taken from CurrentTurn or TurnTo. The GAMBLE_CARD, SKIP_TURN and
    /// SPECIAL_TURN branches dereference it without a null check, so one of those setting responses
    /// must come first.
    /// </summary>
    private SamPlayerController TurnPlayer { get; set; }


    /// <summary>
    /// Parent object for the eight raffle card items. The DEAL_CARDS phase destroys its children.
    /// </summary>
    public GameObject RaffleCard;
    /// <summary>
    /// Raffle items in creation order. The list position is the index sent as CardRegister and the
    /// index the server returns to reveal a card.
    /// </summary>
    public List<CardItemController> ListRaffleCardItems;

    /// <summary>
    /// Lets a raffle card click send a choice. It is true only for non-viewing players during
    /// START_RAFFLE.
    /// </summary>
    public bool CanRaffle { get; set; }

    public UIButton btnGambleCards;
    public UIButton btnSkipTurn;


    void Awake()
    {
        // GameId keys the GameConfigs tables, such as NumCardsPerPlayer and
        // MinePlayerPositionWhenPlaying, that are read later in this class.
        GameId = GameCode.SAM;
        
    }
    /// <summary>
    /// Builds each seat's hidden card-item pool once. Inited is set after the loop, so later calls
    /// skip creation and reuse the same items for every game.
    /// </summary>
    protected override void init()
    {
        base.init();
        for (int playerId = 0; playerId < Game.MaxPlayerInBoard; playerId++)
        {
            // The cast assumes every seat in ListPlayers holds a SamPlayerController, for all
            // MaxPlayerInBoard seats rather than only occupied ones.
            var player = (SamPlayerController)this.ListPlayers[playerId];
            if(!this.Inited)
            {
                for (int cardId = 0; cardId < GameConfigs.NumCardsPerPlayer[this.GameId]; cardId++)
                {
                    // Items are parented to ListCardsArea, so hiding that area hides every
                    // player's cards at once, as the raffle and end-of-game code do.
                    var newCard = Utils.createGO(ResourceControllers.prefabCardItem, this.ListCardsArea);
                    newCard.SetActive(false);
                    var card = newCard.GetComponent<CardItemController>();
                    player.ListCardItems.Add(card);

                    // These resets sit inside the card loop, so they repeat once per created card,
                    // which has the same effect as running once.
                    player.iconRegisterKnock0.SetActive(false);
                    player.iconRegisterKnock1.SetActive(false);
                    player.hideNumberCard();
                }
            }
        }
        this.Inited = true;


    }


    #region Response Handlers



    /// <summary>
    /// Restores the table for a client that joins or reconnects mid-game. It first hides every
    /// action button, then rebuilds the raffle or the hands and board depending on the SubStatus
    /// the server reports.
    /// </summary>
    public override void onBoardInfosResponse(OperationResponse operation_response)
    {
        base.onBoardInfosResponse(operation_response);
        
        // Get Sam SubStatus
        this.SubStatus = (SamStatus)operation_response[(byte)Define.SAM_GAME_KEY.SubStatus];
        // All buttons start hidden; below, only the branch for the current phase shows the ones
        // that apply.
        btnGambleCards.gameObject.SetActive(false);
        btnSkipTurn.gameObject.SetActive(false);
        btnSortCards.SetActive(false);
        btnRegisterKnock.SetActive(false);
        btnCancelRegisterKnock.SetActive(false);
        // Board lists are recreated rather than cleared, so items referenced by an earlier board
        // are dropped from tracking.
        this.BoardCards = new List<CCard>();
        this.BoardCardItems = new List<CardItemController>();
        if (this.SubStatus == SamStatus.START_RAFFLE)
        {
            //time remaining in seconds
            if(Mine.Status != PlayerStatus.VIEWING)
            {
                CanRaffle = true;
            } else
            {
                CanRaffle = false;
            }
            // Every seated player gets the same remaining raffle time, because the raffle has no
            // single turn player.
            var timeremaining = Convert.ToSingle(operation_response[(byte)Define.SAM_GAME_KEY.TimeRemaining]);
            foreach(var id in this.ListPlayerIds)
            {
                var player = (SamPlayerController)this.getPlayerById(id);
                this.doStartTurnTimer(player, (int)timeremaining);
            }

            // Three parallel arrays: entry i pairs a revealed card value with the raffle slot
            // chosen_players[i] and the chooser's name player_names[i].
            var card_values = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardValue];
                
            var player_names = (string[])operation_response[(byte)Define.SAM_GAME_KEY.ListChoosingNames];
            var chosen_players = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardIndexChoosen];
            // Slots must exist before the revealed ones are re-shown. The check below also skips
            // the reveal when no card has been chosen yet.
            this.doDealRaffleCard();
            
            if (this.ListRaffleCardItems.Count > 0 && card_values.Length > 0)
            {
                for (int i = 0; i < card_values.Length; i++)
                {
                    var chosen_card = chosen_players[i];
                    var raffle_card_item = this.ListRaffleCardItems[chosen_card];
                    raffle_card_item.show(new CCard(GameId, card_values[i]).SpriteName);
                    raffle_card_item.showNameChooseCard(player_names[i]);
                }

            }
        }
        else if (this.SubStatus == SamStatus.DEAL_CARDS || this.SubStatus == SamStatus.GAMBLE_CARD)
        {
            ListCardsArea.SetActive(true);
            //num cards remainning list
            var cards = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListNumCard];
            // The turn player id, the knock flags, the remaining time and the cards array index by
            // seat order, the same order getPlayerByIndex uses.
            var turn_player_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.CurrentTurn];
            var status_knock = (bool[])operation_response[(byte)Define.SAM_GAME_KEY.ListRegisterKnock];
            var time_turns = (int)operation_response[(byte)Define.SAM_GAME_KEY.TimeRemaining];
            
            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                var player = (SamPlayerController)this.getPlayerByIndex(i);
                var player_id = player.Id;
                // Cards already played count as used, so later plays keep RemainCard right.
                player.CardsUsedCount = 10 - cards[i];
                // For example, cards[i] = 7 gives CardsUsedCount 3 and RemainCard 7, so pool items
                // 0 to 6 stay in hand and items from 7 on are hidden below.
                player.RemainCard = cards[i];
                player.StraightSorted = false;
                // Knock icons are restored without the effect used for a fresh registration (the
                // false argument).
                if(status_knock[i])
                {
                    StartCoroutine(player.onRegisterKnock(false));
                }

                if (player.Id == Mine.Id)
                {
                    var cardValues = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardValue];
                    player.setCards(cardValues);
                    // Moves the local seat to its in-play position, which onStartGame would
                    // otherwise have done.
                    player.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[this.GameId];
                    foreach (var item in player.ListCardItems)
                    {
                        // IndexOf is used so the lambda captures a per-iteration index; the
                        // closure then reports which pool slot was clicked.
                        var card_index = player.ListCardItems.IndexOf(item);
                        if (card_index >= player.RemainCard)
                        {
                            item.gameObject.SetActive(false);
                            continue;
                        }
                        item.setDepth(card_index);
                        item.show(player.ListCards[card_index].SpriteName, true, () => onPlayerClickCard(player_id, card_index), player.CardsArea.transform.position);
                        
                    }
                }
                else
                {
                    foreach (var item in player.ListCardItems)
                    {
                        var card_index = player.ListCardItems.IndexOf(item);
                        if (card_index >= player.RemainCard)
                        {
                            item.gameObject.SetActive(false);
                            continue;
                        }
                        item.setDepth(card_index);
                        // Opponents' remaining cards are shown face down with no click handler.
                        item.show(string.Empty, false);
                        
                    }
                }
            }
            // Last_player appears only when cards lie on the board. They are rebuilt from that
            // player's pool items just past their remaining hand, at indexes RemainCard,
            // RemainCard+1 and so on.
            if (operation_response.Parameters.ContainsKey((byte)Define.SAM_GAME_KEY.Last_player))
            {
                var turn_player_id_last = (int)operation_response[(byte)Define.SAM_GAME_KEY.Last_player];
                var card_values = (int[])operation_response[(byte)Define.SAM_GAME_KEY.CardValueOnBoard];
                for (int i = 0; i < card_values.Length; i++)
                {
                    var card = new CCard(GameId, card_values[i], i);
                    this.BoardCards.Add(card);
                }
                // Sorting before placement keeps the on-board order the same as a live play, which
                // also sorts before laying cards out.
                SamRule.sortCards(ref this.BoardCards);
                var last_turn_player = (SamPlayerController)this.getPlayerById(turn_player_id_last);
                //set random point
                int x = Utils.getRandom(-5, 5);
                int y = Utils.getRandom(-5, 5);
                var position_rnd = base.gameObject.transform.position + new Vector3(0.02f * x, 0.02f * y, 0f);
                for (int i = 0; i < this.BoardCards.Count; i++)
                {
                    var card_item = last_turn_player.ListCardItems[last_turn_player.RemainCard + i];
                    card_item.show(this.BoardCards[i].SpriteName, true);
                    card_item.gameObject.transform.position = position_rnd;
                    card_item.Opened = true;
                    card_item.setDepth(BoardCardDepth++);
                    position_rnd += GameConfigs.CardOnBoardOffset;
                    this.BoardCardItems.Add(card_item);
                }
            }
            Debug.Log("turn id" + turn_player_id);
            this.TurnPlayer = (SamPlayerController)this.getPlayerById(turn_player_id);
            if(this.TurnPlayer == null)
            {
                Debug.Log("null cmnr");
            }
            // Called with no arguments before the phase-specific call below gives the turn player
            // a timer in GAMBLE_CARD.
            this.doStartTurnTimer();

            if (this.SubStatus == SamStatus.GAMBLE_CARD)
            {
                this.doStartTurnTimer(this.TurnPlayer, time_turns);
            }
            
            
            // Only the local turn player sees the gamble button. It is enabled when
            // SamRule.getCardsCanGamble finds some combination that can beat the board, and
            // disabled when it returns null.
            if (this.TurnPlayer.Id == Mine.Id)
            {
                btnGambleCards.gameObject.SetActive(true);
                btnSkipTurn.gameObject.SetActive(false);
                var valid = SamRule.getCardsCanGamble(this.BoardCards, this.TurnPlayer.ListCards) == null ? false : true;
                btnGambleCards.isEnabled = valid;
            }

            if (Mine.Status != PlayerStatus.VIEWING)
            {
                btnSortCards.SetActive(true);
            }

            // false makes doDealCards snap hands into place without the dealing animation.
            StartCoroutine(doDealCards(false));
            

        } 
        else if (this.SubStatus == SamStatus.FINISHED)
        {
        }
    }




    /// <summary>
    /// Resets shared board state for a new game and returns each seat's first ten pool items to
    /// their initial look. The loop assumes each pool holds at least ten items.
    /// </summary>
    public override void onStartGame(OperationResponse operation_response)
    {
        base.onStartGame(operation_response);

        this.BoardCards = new List<CCard>();
        this.BoardCardItems = new List<CardItemController>();
        this.BoardCardDepth = 0;
        if (Mine.Status != PlayerStatus.VIEWING)
        {
            var mine = this.getPlayerById(Mine.Id);
            mine.gameObject.transform.localPosition = GameConfigs.MinePlayerPositionWhenPlaying[this.GameId];
            // In StraitScreen layout the local seat is shifted 40 units left after being placed.
            if(GameController.StraitScreen)
            {
                mine.gameObject.transform.localPosition -= new Vector3(40f, 0f, 0f);
            }
            // The pay-effect anchor is captured after the seat moves, so the payment animations in
            // onEndGame start from the seat's playing position.
            mine.MoneyEffectPosition = mine.MoneyEffect.transform.position;
            btnGambleCards.isEnabled = true;
        }
        for (int i = 0; i < this.ListPlayerIds.Count; i++)
        {
            var player = (SamPlayerController)this.getPlayerByIndex(i);
            
            for (int j = 0; j < 10; j++)
            {
                var item = player.ListCardItems[j];
                item.init();
            }
        }
        // Raffle clicks stay refused until a START_RAFFLE response enables them.
        this.CanRaffle = false;
    }

    /// <summary>
    /// Handles one server phase update. Buttons are hidden and the gamble button re-enabled first,
    /// so each branch only needs to show what applies, and stale buttons from the previous phase
    /// never linger.
    /// </summary>
    public override void onTurn(OperationResponse operation_response)
    {
        base.onTurn(operation_response);
        var status = (SamStatus)operation_response[(byte)Define.SAM_GAME_KEY.Status];
        
        
        btnGambleCards.gameObject.SetActive(false);
        btnGambleCards.isEnabled = true;
        btnSkipTurn.gameObject.SetActive(false);
        btnRegisterKnock.SetActive(false);
        btnCancelRegisterKnock.SetActive(false);
        if(status == SamStatus.START_RAFFLE)
        {
            //time remaining in seconds
            this.ListCardsArea.SetActive(false);
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                CanRaffle = true;
            }
            else
            {
                CanRaffle = false;
            }
            this.doDealRaffleCard();
            var time_remaining = (int)operation_response[(byte)Define.SAM_GAME_KEY.TimeRemaining];
            // A null player starts a shared timer with the raffle time rather than a per-seat one.
            this.doStartTurnTimer(null, (int)time_remaining);
            
        }
        else if(status == SamStatus.CHOOSE_RAFFLE)
        {
            // A single player's raffle pick: the chosen slot is flipped to the card the server
            // drew and labelled with the chooser's name.
            var raffle_card_index = (int)operation_response[(byte)Define.SAM_GAME_KEY.CardRegister];
            var card_value = (int)operation_response[(byte)Define.SAM_GAME_KEY.CardValueRegister];
            var player_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.Who];
            var player_name = (string)operation_response[(byte)Define.SAM_GAME_KEY.PlayerNameRegister];
            var id = ListRaffleCardItems[raffle_card_index];
            id.show(new CCard(GameId, card_value).SpriteName);
            id.onOpenCard(0.15f, 0);
            id.showNameChooseCard(player_name);
        } else if(status == SamStatus.END_RAFFLE)
        {
            // End of the raffle: every registered slot is revealed at once from three parallel
            // arrays, indexed the same way as the reconnect path.
            var card_register_indexs = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardRegister];
            var card_values = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardValueRegister];
            var player_names = (string[])operation_response[(byte)Define.SAM_GAME_KEY.ListPlayerNameRegister];

            for (int i = 0; i < card_register_indexs.Length; i++)
            {
                var chosen_card_index = card_register_indexs[i];
                var raffle_card_item = this.ListRaffleCardItems[chosen_card_index];
                var card_value = card_values[i];
                raffle_card_item.show(new CCard(GameId, card_value).SpriteName);
                raffle_card_item.onOpenCard(0.15f, 0);
                raffle_card_item.showNameChooseCard(player_names[i]);
            }
        }
        else if(status == SamStatus.DEAL_CARDS)
        {
            // Delete CardRaffle
            if (RaffleCard.transform.childCount > 0)
            {
                Utils.cleanAllChilds(RaffleCard);
            }
            if (ListRaffleCardItems.Count > 0)
            {
                ListRaffleCardItems.Clear();
            }
            this.SubStatus = status;
            //show cardarea
            this.ListCardsArea.SetActive(true);
            
            // Board items from the previous deal are forgotten. Pool items are reused, so this
            // keeps them from being greyed or hidden again by later rounds.
            this.BoardCardItems.Clear();
            this.doStartTurnTimer();
            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                var player = (SamPlayerController)this.getPlayerByIndex(i);
                var player_id = player.Id;
                player.iconRegisterKnock0.gameObject.SetActive(false);
                player.iconRegisterKnock1.gameObject.SetActive(false);
                player.hideNumberCard();
                // Only the local hand gets real sprites and click callbacks; other seats get ten
                // face-down cards.
                if (player.Id == Mine.Id)
                {
                    var cardValues = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardValue];
                    
                    player.setCards(cardValues);
                    

                    foreach (var item in player.ListCardItems)
                    {
                        var card_index = player.ListCardItems.IndexOf(item);
                        item.setDepth(card_index);
                        item.show(player.ListCards[card_index].SpriteName,false, () => onPlayerClickCard(player_id, card_index), player.CardsArea.transform.position);
                        
                    }
                    
                } else
                {
                    foreach(var item in player.ListCardItems)
                    {
                        var card_index = player.ListCardItems.IndexOf(item);
                        item.setDepth(card_index);
                        item.show(string.Empty, false);
                    }
                }

                // The dealer lookup runs inside the seat loop, so it repeats for each player; the
                // result is the same each time.
                var id_dealer = (int)operation_response[(byte)Define.SAM_GAME_KEY.Dealer];
                var dealer = (SamPlayerController)this.ListPlayers.FirstOrDefault(x => x.Id == id_dealer);
                if (dealer != null)
                {
                    dealer.iconDealer.SetActive(true);
                }
                // Each seat starts a deal with all ten cards, which the opponent-play path in
                // onPlayerGambleCards counts down from.
                player.CardsUsedCount = 0;
                player.RemainCard = 10;
                player.StraightSorted = false;

            }

            // true runs the animated dealing coroutine; the handler returns before it finishes.
            StartCoroutine(doDealCards(true));

            // When the server flags an immediate finish, SubStatus becomes FINISHED, so hand
            // clicks are no longer blocked as they are during DEAL_CARDS.
            var IsCheckFinished = (bool)operation_response[(byte)Define.SAM_GAME_KEY.IsCheckFinished];
            if(IsCheckFinished)
            {
                this.SubStatus = SamStatus.FINISHED;
            }
        }


        else if(status == SamStatus.START_REGISTER_KNOCK)
        {
            //time start register knock
            var time_remaining = (int)operation_response[(byte)Define.SAM_GAME_KEY.TimeRemaining];
            
            // Both knock buttons are offered together; clicking either hides both, so a player
            // answers once.
            this.doStartTurnTimer(null, (int)time_remaining);
            if(Mine.Status != PlayerStatus.VIEWING)
            {
                
                btnRegisterKnock.SetActive(true);
                btnCancelRegisterKnock.SetActive(true);
            }
        }
        else if(status == SamStatus.END_REGISTER_KNOCK)
        {
            
            // A zero-time call on a null player ends the shared knock window timer.
            this.doStartTurnTimer(null, 0);
            var has_register_knock = (bool)operation_response[(byte)Define.SAM_GAME_KEY.RegisterKnock];
            if (has_register_knock)
            {
                var player_id_register_knock = (int)operation_response[(byte)Define.SAM_GAME_KEY.PlayerRegKnock];
                var reg_knock_player = (SamPlayerController)this.getPlayerById(player_id_register_knock);
                // Unlike the reconnect path, true is passed here, so the knock registration is
                // shown with its effect.
                StartCoroutine(reg_knock_player.onRegisterKnock(true));
            }
        }
        else if(status == SamStatus.NEW_ROUND)
        {
            // A new round sets SubStatus to GAMBLE_CARD so card clicks are accepted again, and the
            // board is emptied so the leader may play any combination.
            this.SubStatus = SamStatus.GAMBLE_CARD;
            var player_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.TurnTo];
            var time_remaining = (int)operation_response[(byte)Define.SAM_GAME_KEY.TimeRemaining];
            this.TurnPlayer = (SamPlayerController)this.getPlayerById(player_id);
            this.doStartTurnTimer(this.TurnPlayer, (int)time_remaining);
            foreach(var item in this.BoardCardItems)
            {
                // Previous board cards are greyed and closed but kept in BoardCardItems until the
                // deal ends.
                item.Background.color = new Color32(100, 100, 100, 255);
                item.onCloseCard(0.2f);
            }
            this.BoardCards.Clear();
            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                var player = this.getPlayerByIndex(i);
                player.iconSkipTurn.SetActive(false);
            }
            // The round leader gets only the gamble button; a skip is offered only through
            // CONTINUE_ROUND.
            if (this.TurnPlayer.Id == Mine.Id)
            {
                btnGambleCards.gameObject.SetActive(true);
                btnSkipTurn.gameObject.SetActive(false);
            }


        }
        else if (status == SamStatus.GAMBLE_CARD)
        {
            this.SubStatus = status;
            this.doStartTurnTimer(null, 0);
            var card_values = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListCardValueGamble];


            // The local player's play moves real hand cards; an opponent's play takes face-down
            // pool items. The branch is chosen by comparing TurnPlayer with Mine.
            this.onPlayerGambleCards(card_values, this.TurnPlayer.Id == Mine.Id);


            var win_player_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.WhoWinId];
            // A positive id flags a knock outcome: the seat with that id gets
            // setResultKnock(false) and the turn player gets setResultKnock(true).
            if(win_player_id > 0)
            {
                
                var lose_player = (SamPlayerController)this.getPlayerById(win_player_id);
                lose_player.setResultKnock(false);
                this.TurnPlayer.setResultKnock(true);
            }


            var isLocked = (bool)operation_response[(byte)Define.SAM_GAME_KEY.IsLocked];
            // When IsLocked is set, the turn player's card-count badge is shown with -1 as its
            // count argument.
            if (isLocked)
            {
                var player = (SamPlayerController)this.getPlayerById(this.TurnPlayer.Id);
                player.showNumberCard(player.Id, -1);
            }
            
        }
        else if (status == SamStatus.NOT_GAMBLE_CARD)
        {
            // Only re-shows the gamble button; the button's enabled state and the selected cards
            // are left as they were.
            btnGambleCards.gameObject.SetActive(true);
        }
        else if(status == SamStatus.CONTINUE_ROUND)
        {
            this.SubStatus = SamStatus.GAMBLE_CARD;
            var player_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.TurnTo];
            var time_remaining = (int)operation_response[(byte)Define.SAM_GAME_KEY.TimeRemaining];

            this.TurnPlayer = (SamPlayerController)this.getPlayerById(player_id);
            this.doStartTurnTimer(this.TurnPlayer, (int)time_remaining);
            // Mid-round the local turn player may skip. Gamble is enabled only if some combination
            // can beat the current BoardCards.
            if (this.TurnPlayer.Id == Mine.Id)
            {
                btnGambleCards.gameObject.SetActive(true);
                btnSkipTurn.gameObject.SetActive(true);
                var valid = SamRule.getCardsCanGamble(this.BoardCards, this.TurnPlayer.ListCards) == null ? false : true;
                btnGambleCards.isEnabled = valid;
            }
        }
        else if (status == SamStatus.SKIP_TURN)
        {
            
            // TurnPlayer still holds whoever was given the turn, so the skip icon appears on that
            // seat.
            this.TurnPlayer.onSkipTurn();
            this.doStartTurnTimer(null, 0);
        }
        else if (status == SamStatus.SPECIAL_TURN)
        {
            // The special turn settles money between two players: player2's money effect flies to
            // player1, both show their win amounts, and both balances are set to the server
            // values.
            this.TurnPlayer.stopTimer();
            var player1_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.Player1];
            var player2_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.Player2];
            var chip_left = (long)operation_response[(byte)Define.SAM_GAME_KEY.ChipLeft];
            var chip2 = (long)operation_response[(byte)Define.SAM_GAME_KEY.ChipRight];
            var chip3 = (long)operation_response[(byte)Define.SAM_GAME_KEY.Win3];
            var chip4 = (long)operation_response[(byte)Define.SAM_GAME_KEY.Win4];
            var player1 = this.getPlayerById(player1_id);
            var player2 = this.getPlayerById(player2_id);
            
            StartCoroutine(player1.setResultSpecialTurn(chip3));
            player2.MoneyEffect.onPay(player1.gameObject.transform.position);
            StartCoroutine(player2.setResultSpecialTurn(chip4));
            player1.setBalance(chip_left);
            player2.setBalance(chip2);
            
        } 
        else if (status == SamStatus.FINISHED)
        {
            // FINISHED reveals opponents' hands and per-player results; setting SubStatus also
            // unblocks hand clicks.
            this.SubStatus = status;

            this.doStartTurnTimer();

            // list_cards, ranks and remain_cards are indexed by seat order, matching
            // getPlayerByIndex(i).
            var list_cards = (int[][])operation_response[(byte)Define.SAM_GAME_KEY.ListPlayerCards];
            var win_all_card_id = (int)operation_response[(byte)Define.SAM_GAME_KEY.WinAllCardsId];
            var ranks = (int[])operation_response[(byte)Define.SAM_GAME_KEY.ListPlayerRank];
            var remain_cards = (RemainCardType[])operation_response[(byte)Define.SAM_GAME_KEY.ListRemainCardType];
            var remain_cards_point = (int)operation_response[(byte)Define.SAM_GAME_KEY.RemainCardsPoint];
            this.doStartTurnTimer();

            for(int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                var player = (SamPlayerController)this.getPlayerByIndex(i);
                // A non-negative WinAllCardsId means one player won by playing out all cards,
                // which replaces the rank display for every seat.
                if(win_all_card_id >= 0)
                {
                    player.setResultGambleAllCards(player.Id == win_all_card_id);
                } else
                {
                    player.setRankInBoard(ranks[i], remain_cards_point);
                }
                
                player.setResultRemainCard(remain_cards[i]);
                if(player.Id == Mine.Id)
                {
                    // Only the local player hears a sound: rank 1 plays Win, rank -1 plays Lose,
                    // and other ranks play nothing.
                    if(ranks[i] == 1)
                    {
                        SoundController.play(SoundController.Instance.Win);
                    } else if(ranks[i] == -1)
                    {
                        SoundController.play(SoundController.Instance.Lose);
                    }
                }
                // Opponents that still hold cards have their hands opened; the local hand is
                // already face up.
                if (player.Id != Mine.Id && !player.EmptyCards)
                {
                    var index = this.ListPlayers.IndexOf(player);
                    player.onOpenAllCards(list_cards[i], index);
                    player.iconRegisterKnock0.gameObject.SetActive(false);
                    player.iconRegisterKnock1.gameObject.SetActive(false);
                    player.hideNumberCard();
                    player.Status = PlayerStatus.FINISHED;
                }
            }
            // Board items are hidden, but only onTurn(DEAL_CARDS) clears them from the list.
            foreach(var item in this.BoardCardItems)
            {
                item.gameObject.SetActive(false);
            }
            btnSortCards.SetActive(false);
        }
        
        
    }

    /// <summary>
    /// Places each seat's card items in its CardsArea. With effect, cards fly out one at a time in
    /// round-robin order; without effect, only the remaining cards snap into place at once.
    /// </summary>
    IEnumerator doDealCards(bool effect)
    {
        if(effect)
        {
            // Each pass deals card cardId to every seat in turn and waits 0.07 s per item. With
            // four players that is 40 waits, about 2.8 s in total.
            for (int cardId = 0; cardId < 10; cardId++)
            {
                var card_index = cardId;
                for (int playerId = 0; playerId < this.ListPlayerIds.Count; playerId++)
                {
                    var player = getPlayerByIndex(playerId);
                    var card_item = player.ListCardItems[cardId];
                    card_item.init();
                    var position = player.CardsArea.transform.position;
                    
                    card_item.setDepth(card_index);
                    if (player.Id == Mine.Id)
                    {
                        // Local cards fan out by CardOnHandOffset per index, so card 3 sits at
                        // three offsets from the area origin; opponents' cards stack at the
                        // origin.
                        position += GameConfigs.CardOnHandOffset * card_index;
                        
                        card_item.onZoomIn(0.15f, 1.2f);
                        card_item.onMoveCard(Vector3.zero, position, 0.25f, true);
                        card_item.onOpenCard(0.15f, 0.2f);
                        card_item.Opened = false;
                        SoundController.play(SoundController.Instance.DealCard);
                    }
                    else
                    {
                        card_item.onMoveCard(Vector3.zero, position, 0.25f, true);
                    }


                    yield return new WaitForSeconds(0.07f);
                }
            }
            // Sorting is offered only after the last card lands and only to non-viewers.
            if (Mine.Status != PlayerStatus.VIEWING)
            {
                btnSortCards.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < this.ListPlayerIds.Count; i++)
            {
                var player = (SamPlayerController)this.getPlayerByIndex(i);

                // Only cards still in hand are placed, so pool items past RemainCard, which may be
                // showing on the board, keep their positions.
                for (int cardId = 0; cardId < player.RemainCard; cardId++)
                {
                    var card_item = player.ListCardItems[cardId];
                    card_item.init();
                    var position = player.CardsArea.transform.position;

                    card_item.setDepth(cardId);
                    if (player.Id == Mine.Id)
                    {
                        position += GameConfigs.CardOnHandOffset * cardId;
                        // The 1.2 scale matches the zoom that the animated path applies to the
                        // local hand.
                        card_item.gameObject.transform.localScale = new Vector3(1.2f,1.2f, 1f);
                        card_item.gameObject.transform.position = position;
                        card_item.Opened = false;
                    }
                    else
                    {
                        card_item.gameObject.transform.position = position;
                    }
                }
            }
        }
    }

    
    /// <summary>
    /// Creates the eight raffle cards in a 2-row by 4-column grid. For example, item 5 gets row 1
    /// and col 2, at (-150 + 200, 75 - 150) = (50, -75) local.
    /// </summary>
    void doDealRaffleCard()
    {
        var center_point = new Vector3(-150f, 75f, 0);
        var offset = new Vector3(100f, -150f, 0);

        for (int itemId = 0; itemId < 8; itemId++)
        {
            var row = itemId % 2;
            var col = itemId / 2;
            var position = new Vector3(center_point.x + (offset.x * col), center_point.y + offset.y * row, 0);
            var newRaffleCard = Utils.createGO(ResourceControllers.prefabCardItem, this.RaffleCard, new Vector3(1f,1f,1f), position);
            var item = newRaffleCard.GetComponent<CardItemController>();
            // The local grid position is read back as the world position, and the card animates to
            // it from Vector3.zero.
            position = item.transform.position;
            item.init();
            item.onMoveCard(Vector3.zero, position, 0.25f, true);
            // Copying the loop variable gives each click delegate its own slot index.
            var value = itemId;
            item.ActionWhenClick = delegate {
                onPlayerClickRaffleCard(value);

            };
            ListRaffleCardItems.Add(item);
        }
    }


    /// <summary>
    /// Sends the chosen slot as CardRegister with status CHOOSE_RAFFLE when raffling is allowed;
    /// otherwise it only shows a toast.
    /// </summary>
    void onPlayerClickRaffleCard(int i)
    {
        //msg Endturn
        if(this.CanRaffle)
            MessageSender.MTurn(new Dictionary<byte, object>
            {
                { (byte)Define.SAM_GAME_PARAM_KEY.Status, SamStatus.CHOOSE_RAFFLE },
                { (byte)Define.SAM_GAME_PARAM_KEY.CardRegister, i },
            });
        else
        {
            PopupToast.Show(Localization.Get("cannot_open_card"));
        }
    }


    /// <summary>
    /// Card clicks are dropped during dealing and for any hand but the local one. isTurn lets
    /// onSelectCards treat selection differently when the local player holds the turn.
    /// </summary>
    void onPlayerClickCard(int player_id, int card_index)
    {
        if(this.SubStatus == SamStatus.DEAL_CARDS)
        {
            return;
        }
        var player = (SamPlayerController)this.getPlayerById(player_id);
        if (player.Id == Mine.Id)
        {
            bool isTurn = false;
            if (this.TurnPlayer.Id == Mine.Id)
                isTurn = true;
            player.onSelectCards(card_index, isTurn);
        }
        
    }

    /// <summary>
    /// Both knock buttons are hidden before sending, so one registration answer is sent per window.
    /// </summary>
    public void onRegisterKnockClick()
    {
        btnRegisterKnock.SetActive(false);
        btnCancelRegisterKnock.SetActive(false);
        MessageSender.MTurn(new Dictionary<byte, object>
            {
                { (byte)Define.SAM_GAME_PARAM_KEY.RegisterKnock, true },
            });
        
    }

    /// <summary>
    /// Sends RegisterKnock false, the same key as registration with the opposite value.
    /// </summary>
    public void onCancelRegisterKnockClick()
    {
        
        btnRegisterKnock.SetActive(false);
        btnCancelRegisterKnock.SetActive(false);
        MessageSender.MTurn(new Dictionary<byte, object>
            {
                { (byte)Define.SAM_GAME_PARAM_KEY.RegisterKnock, false },
            });
    }

    /// <summary>
    /// true is passed here, while the play and skip paths call onSortCards with false.
    /// </summary>
    public void onSortCardClick()
    {
        var player = (SamPlayerController)this.getPlayerById(Mine.Id);
        player.onSortCards(true);
        SoundController.play(SoundController.Instance.SortCard);
    }

    /// <summary>
    /// Gathers the local hand's Selected cards and sends them only if SamRule accepts them against
    /// the current BoardCards. A rejected selection returns silently, leaving the buttons visible.
    /// </summary>
    public void onGambleCardsClick()
    {
        if (this.TurnPlayer.Id != Mine.Id)
            return;
        var selecting = new List<CCard>();
        foreach (var card in this.TurnPlayer.ListCards)
        {
            if (card.Selected)
                selecting.Add(card);
        }
        if (!SamRule.canGambleCards(this.BoardCards, selecting))
        {

            return;
        }


        // The server receives both the combination type and the raw card values; the board itself
        // updates only when the GAMBLE_CARD response arrives.
        var card_type = SamRule.getCardsType(selecting);
        
        
        var card_points = new List<int>();
        foreach (var card in selecting)
        {
            card_points.Add(card.Value);
        }

        MessageSender.MTurn(new Dictionary<byte, object>
            {
                { (byte)Define.SAM_GAME_PARAM_KEY.GambleCard, card_type },
                { (byte)Define.SAM_GAME_PARAM_KEY.ListCardValue, card_points.ToArray() },
            });
        
        btnGambleCards.gameObject.SetActive(false);
        btnSkipTurn.gameObject.SetActive(false);

    }

    /// <summary>
    /// Lays a play on the board: previous board items are greyed, BoardCards is replaced by the
    /// played cards in sorted order, and each card item moves to a jittered board position offset
    /// by CardOnBoardOffset per card.
    /// </summary>
    void onPlayerGambleCards(int[] card_values = null, bool is_mine = false)
    {
        
        foreach (var item in this.BoardCardItems)
        {
            item.Background.color = new Color32(100, 100, 100, 255);  
        }
        this.BoardCards.Clear();
        var playerCards = this.TurnPlayer.ListCards;
        var player_card_items = this.TurnPlayer.ListCardItems;
        int x = Utils.getRandom(-5, 5);
        int y = Utils.getRandom(-5, 5);
        var position_rnd = new Vector3(0.02f * x, 0.02f * y, 0f);
        if (is_mine)
        {
            foreach(var value in card_values)
            {
                // A value with no match in the hand is skipped, so BoardCards holds only cards
                // actually found.
                var card = playerCards.FirstOrDefault(c => c.Value == value);
                if(card != null)
                {
                    this.BoardCards.Add(card);
                }
            }
            SamRule.sortCards(ref this.BoardCards);
            foreach (var card in this.BoardCards)
            {
                var player_card = playerCards.FirstOrDefault(c => c.Value == card.Value);

                // card.Index maps the hand card to its pool item. The card is then removed from
                // ListCards, so it no longer appears in the hand or selection.
                var card_item = player_card_items[player_card.Index];
                card_item.onMoveCard(card_item.gameObject.transform.position, position_rnd, 0.25f, true);
                position_rnd += GameConfigs.CardOnBoardOffset;
                card_item.onZoomOut(0.25f, 1f);
                card_item.Opened = true;
                card_item.setDepth(BoardCardDepth++);
                this.BoardCardItems.Add(card_item);
                playerCards.Remove(player_card);
                
            }
            // The remaining hand is re-laid out with false, the same argument onSkipTurnClick
            // uses.
            TurnPlayer.onSortCards(false);
        }
        else
        {
            for (int i=0;i < card_values.Length;i++)
            {
                var card = new CCard(GameId, card_values[i], i);
                this.BoardCards.Add(card);
            }
            SamRule.sortCards(ref this.BoardCards);
            foreach (var card in this.BoardCards)
            {
                // Opponent pool items are consumed in order from CardsUsedCount. For example, with
                // 3 used and a 2-card play, items 3 and 4 move to the board, and RemainCard
                // becomes 10 - 5 = 5.
                var card_item = player_card_items[TurnPlayer.CardsUsedCount++];
                card_item.show(card.SpriteName, true);
                card_item.onMoveCard(card_item.gameObject.transform.position, position_rnd, 0.25f, true);
                position_rnd += GameConfigs.CardOnBoardOffset;
                card_item.setDepth(BoardCardDepth++);
                this.BoardCardItems.Add(card_item);
            }
            TurnPlayer.RemainCard = 10 - TurnPlayer.CardsUsedCount;
        }
        
        SoundController.play(SoundController.Instance.DealCard);
    }

    /// <summary>
    /// A skip is sent as a gamble of type SamCardType.NONE, and the local hand is re-laid out with
    /// false.
    /// </summary>
    public void onSkipTurnClick()
    {
        MessageSender.MTurn(new Dictionary<byte, object>
            {
                { (byte)Define.SAM_GAME_PARAM_KEY.GambleCard, SamCardType.NONE },
            });

        var player = (SamPlayerController)this.getPlayerById(Mine.Id);
        player.onSortCards(false);
        btnGambleCards.gameObject.SetActive(false);
        btnSkipTurn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Coroutine that settles the game: it sets each seat's result, plays payment effects, updates
    /// balances, waits, then returns non-viewers to the waiting state and clears per-game icons.
    /// </summary>
    public IEnumerator onEndGame(OperationResponse operation_response)
    {
        var rank_in_boards = (int[])operation_response[(byte)Define.EGameKey.RankInBoards];
        var balances = (long[])operation_response[(byte)Define.EGameKey.Balances];
        var result_balances = (long[])operation_response[(byte)Define.EGameKey.ResultBalances];
        
        var chips = (long[])operation_response[(byte)Define.EGameKey.Chips];
        int wait_time = 0;
        List<SamPlayerController> winners = new List<SamPlayerController>();
        List<SamPlayerController> losers = new List<SamPlayerController>();
        for (int i = 0; i < rank_in_boards.Length; i++)
        {
            var player = (SamPlayerController)this.getPlayerByIndex(i);
            player.setResult(rank_in_boards[i], result_balances[i]);

            // A rank of 0 marks a winner and 1 a loser. With one winner every loser pays that
            // winner; with several and a loser, each player other than the first loser shows a
            // payment from that loser.
            if (rank_in_boards[i] == 0)
                winners.Add(player);
            else if(rank_in_boards[i] == 1)
                losers.Add(player);
        }
        if(winners != null)
        {
            // A 5-second pause lets the payment effects play before the table resets.
            wait_time = 5;
            if(winners.Count == 1)
            {
                for (int i = 0; i < losers.Count; i++)
                {
                    var player = losers[i];
                    // A loser whose id matches the single winner is skipped, so no seat pays
                    // itself.
                    if(player.Id == winners[0].Id)
                        continue;
                    player.MoneyEffect.onPay(winners[0].gameObject.transform.position, player.MoneyEffectPosition);
                }
            } else if (losers.Count > 0)
            {
                for (int i = 0; i < rank_in_boards.Length; i++)
                {
                    var player = (SamPlayerController)this.getPlayerByIndex(i);
                    if (player.Id == losers[0].Id)
                        continue;
                    player.MoneyEffect.onPay2(losers[0].MoneyEffectPosition, player.gameObject.transform.position);
                }
            }
        }
        this.ListCardsArea.SetActive(false);
        // Viewing is read before balances change, and it decides whether onWait runs after the
        // delay.
        var viewing = Mine.Status == PlayerStatus.VIEWING;
        this.setPlayerBalances(balances, chips);

        //delays to show
        yield return new WaitForSeconds(wait_time);
        if(!viewing)
            this.onWait();
        // Knock, card-count and dealer markers are cleared so the next game starts without them.
        for (int i = 0; i < this.ListPlayerIds.Count; i++)
        {
            var player = (SamPlayerController)this.getPlayerByIndex(i);
            player.iconRegisterKnock0.SetActive(false);
            player.iconRegisterKnock1.SetActive(false);
            player.hideNumberCard();
            player.iconDealer.SetActive(false);
        }
    }
    #endregion
}
