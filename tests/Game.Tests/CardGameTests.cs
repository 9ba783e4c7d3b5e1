/*
 * Drives each card game's board controller through a scripted round against a fake server. Each
 * test joins a board, pushes server replies, clicks the buttons a player would, and then asserts
 * on the requests the client sent and on what the board shows. Every join seats players 7 and 8,
 * and most tests read player 7 as the local seat whose cards, balance and buttons are checked.
 * Engine.Run advances time so dealt or animated cards settle before they are read. Rejoin replies
 * rebuild a board mid-game to check that its state comes back.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

public class CardGameTests
{
    /// <summary>
    /// Casts the board the join created to the controller type the test expects, so a join that
    /// builds a different board fails with an InvalidCastException instead of a later null.
    /// </summary>
    static T Board<T>() where T : BaseBoardController
    {
        return (T)GameController.CurrentBoard;
    }

    [Fact]
    public void BaCayBetOpenCardsAndFinish()
    {
        // Joins in the ready state with status 0, so the first status reply below starts betting
        // from a clean board.
        Server.JoinBoard(GameCode.BA_CAY, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<BaCayBoardController>();
        Server.Reply(215);
        Server.Reply(210, 1, (int)BaCayStatus.BETTING, 2, 10, 3, new[] { 1000L, 1000L });
        Assert.True(board.btnBet.activeSelf);
        board.onBetClick();
        // The bet amount is chosen on the shared slider popup, not on the Ba Cay board itself.
        CSlider slider = GeneralBoardController.instance.popupSlider;
        slider.Slider.value = 1f;
        // Nothing may be sent while the slider is only moved; the request goes out on accept.
        Assert.Null(Server.Last(110));
        slider.onAcceptClick();
        OperationRequest bet = Server.Last(110);
        Assert.Equal(BaCayStatus.CHANGE_BET, bet[21]);
        // With the slider at its top value of 1, the bet sent is 7000.
        Assert.Equal(7000L, bet[1]);

        // 3 of spades, 4 of clubs (13) and the ace of diamonds (100): 3 + 4 + 1 = 8 points.
        Server.Reply(210, 1, (int)BaCayStatus.OPEN_CARD, 2, 10, 3, new[] { 3, 13, 100 });
        var me = (BaCayPlayerController)board.getPlayerById(7);
        // Each card is opened by its own click, the way a player flips them, and the point label
        // fills in once all three are open.
        foreach (CardItemController card in me.ListCardItems)
            card.SendMessage("OnClick");
        Assert.Equal("8 " + Config.GetText("TXT_POINT"), me.lblCardPoint.text);

        // The dealer's 9 of spades, 9 of clubs and 1 of hearts: 9 + 9 + 1 = 19, so 9 points.
        Server.Reply(210, 1, (int)BaCayStatus.FINISHED, 2, new[] { new[] { 3, 13, 100 }, new[] { 9, 18, 19 } }, 3, new int[2]);
        // Two seconds pass before the dealer's label is read, giving the finish time to reveal the
        // other hands.
        Engine.Run(2f);
        var dealer = (BaCayPlayerController)board.getPlayerById(8);
        Assert.Equal("9 " + Config.GetText("TXT_POINT"), dealer.lblCardPoint.text);

        // The settlement sets player 7's balance from the second array and shows the signed
        // change, so -8000 appears as "-8K".
        Server.Reply(216, 1, new[] { 1, 0 }, 2, new[] { 92000L, 108000L }, 3, new[] { -8000L, 8000L }, 4, new long[2]);
        Assert.Equal(92000, me.Balance);
        // The local account's balance follows the seat's balance after settlement.
        Assert.Equal(92000, Mine.Zen);
        Assert.Equal("-8K", me.lblLoseBalance.text);
    }

    [Fact]
    public void BaCayPoolsOnceAndShowsThePotOnRejoin()
    {
        // The rejoin state already lists player 7 among those who pooled, so the first click below
        // must send nothing.
        Server.JoinBoard(GameCode.BA_CAY, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 },
            21, (int)BaCayStatus.POOLING, 25, new[] { 7 }, 26, 1000L));
        var board = Board<BaCayBoardController>();
        board.onPooledClick();
        Assert.Null(Server.Last(110));

        // A fresh pooling status opens the pot again, and this click sends the single pooling
        // request.
        Server.Reply(210, 1, (int)BaCayStatus.POOLING, 2, 10);
        board.onPooledClick();
        Server.Reply(210, 1, (int)BaCayStatus.POOLED, 2, 7, 3, 1000L, 4, 1, 5, 99000L);
        Server.Reply(210, 1, (int)BaCayStatus.POOLED, 2, 8, 3, 1000L, 4, 2, 5, 99000L);
        // After both players are reported as pooled, a further click must not send a second
        // request.
        board.onPooledClick();
        // Counts every sent request that carries 110 under key 100 with operation code 200;
        // exactly one across the three clicks shows pooling is sent once.
        Assert.Single(Server.Sent, o => o.OperationCode == 200 && (int)o[100] == 110);

        // A rejoin during the pooled-result phase must rebuild the result icon for the player who
        // won the pot.
        Server.Reply(206, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 }, 21, (int)BaCayStatus.CALCULATE_POOLED,
            22, new long[2], 23, new[] { 3, 13, 100 }, 24, new[] { 7, 8 }, 25, new[] { 2000L, 0L }));
        Assert.True(((BaCayPlayerController)board.getPlayerById(7)).IconResultPooled.activeSelf);
    }

    /// <summary>
    /// Thirteen card values, a full Tien Len hand, used as the local player's deal.
    /// </summary>
    static readonly int[] TlmnHand = { 0, 1, 4, 8, 12, 16, 20, 24, 28, 32, 36, 40, 44 };

    [Fact]
    public void TienLenDealPlayAndRefuseAWeakerPlay()
    {
        Server.JoinBoard(GameCode.TIEN_LEN_MIEN_NAM, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<TlmnBoardController>();
        Server.Reply(215);
        Server.Reply(210, 1, (int)TlmnStatus.DEAL_CARDS, 3, TlmnHand);
        // Three seconds let the deal finish before the hand is counted.
        Engine.Run(3f);
        var me = (TlmnPlayerController)board.getPlayerById(7);
        Assert.Equal(13, me.ListCards.Count);

        // Player 7 opens the round, so the play button is shown.
        Server.Reply(210, 1, (int)TlmnStatus.NEW_ROUND, 2, 7, 3, 20);
        Assert.True(board.btnGambleCards.gameObject.activeSelf);
        // Selecting the first card item and then playing sends it as a single card with value 0.
        me.ListCardItems[0].SendMessage("OnClick");
        board.onGambleCardsClick();
        OperationRequest play = Server.Last(110);
        Assert.Equal(TlmnCardType.ONE_CARD, play[1]);
        Assert.Equal(new[] { 0 }, play[2]);
        // Only the server's confirmation removes the played card: 13 becomes 12.
        Server.Reply(210, 1, (int)TlmnStatus.GAMBLE_CARD, 2, (int)TlmnCardType.ONE_CARD, 3, new[] { 0 }, 4, 12);
        Assert.Equal(12, me.ListCards.Count);

        // The other player answers with the pair of aces of diamonds and hearts; nothing beats it.
        Server.Reply(210, 1, (int)TlmnStatus.CONTINUE_ROUND, 2, 8, 3, 20);
        Server.Reply(210, 1, (int)TlmnStatus.GAMBLE_CARD, 2, (int)TlmnCardType.PAIR, 3, new[] { 46, 47 }, 4, 11);
        Server.Reply(210, 1, (int)TlmnStatus.CONTINUE_ROUND, 2, 7, 3, 20);
        // Against the unbeatable pair the play button is disabled on player 7's turn.
        Assert.False(board.btnGambleCards.isEnabled);
        // Selecting a card directly and then calling the click handler shows the handler checks
        // the play itself, not only the button state.
        me.ListCards[0].Selected = true;
        int sent = Server.Sent.Count;
        board.onGambleCardsClick();
        // The invalid-play toast appears and the sent count is unchanged, so no request leaves the
        // client.
        Assert.Equal("Quân bài đánh không hợp lệ!", PopupToast.instance.lblContent.text);
        Assert.Equal(sent, Server.Sent.Count);
        // Skipping the turn still sends a play request, with type NONE.
        board.onSkipTurnClick();
        Assert.Equal(TlmnCardType.NONE, Server.Last(110)[1]);

        Server.Reply(216, 1, new[] { 1, 0 }, 2, new[] { 95000L, 105000L }, 3, new[] { -5000L, 5000L }, 4, new long[2]);
        Assert.Equal(95000, me.Balance);
    }

    [Fact]
    public void PhomDiscardEatAndFinish()
    {
        // Same ready join as the other games, this time building the Phom board.
        Server.JoinBoard(GameCode.PHOM, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<PhomBoardController>();
        Server.Reply(215);
        // Five and six of spades (16, 20) wait for the seven (24); the king of clubs (49) is discarded.
        Server.Reply(210, 1, (int)PhomStatus.DEAL_CARDS, 2, 7, 3, new[] { 0, 1, 9, 13, 16, 20, 30, 35, 43, 49 });
        // Four seconds let the ten-card deal finish before cards are looked up by value.
        Engine.Run(4f);
        var me = (PhomPlayerController)board.getPlayerById(7);
        Server.Reply(210, 1, (int)PhomStatus.SET_GAMBLE_CARD);
        Assert.True(board.btnGambleCards.gameObject.activeSelf);
        // Cards are found by value, not by position, so the deal's order on screen does not
        // matter.
        me.ListCards.Single(c => c.Value == 49).Selected = true;
        board.onGambleCardsClick();
        OperationRequest discard = Server.Last(110);
        Assert.Equal(PhomStatus.GAMBLE_CARD, discard[1]);
        // A discard sends the Phom discard status and the one card value, 49.
        Assert.Equal(49, discard[2]);
        Server.Reply(210, 1, (int)PhomStatus.GAMBLE_CARD, 2, 49);
        // The confirmed discard moves into player 7's discard row.
        Assert.Equal(49, me.ListGambleCards.Single().Value);

        // Player 8 takes a turn and discards 24, then the turn passes back to player 7 with that
        // 24 open to take.
        Server.Reply(210, 1, (int)PhomStatus.NEW_TURN, 2, 8, 3, false, 4, 20);
        Server.Reply(210, 1, (int)PhomStatus.GAMBLE_CARD, 2, 24);
        Server.Reply(210, 1, (int)PhomStatus.NEW_TURN, 2, 7, 3, false, 4, 20);
        Engine.Run(1f);
        // With a takeable discard both choices are offered: take it or draw a new card.
        Assert.True(board.btnKillCard.activeSelf);
        Assert.True(board.btnNewCard.activeSelf);
        board.onKillCardClick();
        Assert.Equal(PhomStatus.KILL_CARD, Server.Last(110)[1]);
        // The take reply sets player 7's balance to 101000, before the taken card's animation
        // finishes.
        Server.Reply(210, 1, (int)PhomStatus.KILL_CARD, 2, 101000L, 3, 99000L, 4, 1000L, 5, 1000L, 6, false);
        Assert.Equal(101000, me.Balance);
        Engine.Run(1f);
        Assert.Contains(me.ListKilledCards, c => c.Value == 24);
        Server.Reply(210, 1, (int)PhomStatus.SET_GAMBLE_CARD);
        // The taken 24 joins the hand, and its Index finds its item in ListCardItems so a click on
        // that item selects it.
        CCard taken = me.ListCards.Single(c => c.Value == 24);
        me.ListCardItems[taken.Index].SendMessage("OnClick");
        Assert.True(taken.Selected);

        Server.Reply(216, 1, new[] { 0, 1 }, 2, new[] { 110000L, 90000L }, 3, new[] { 10000L, -10000L }, 4, new long[2]);
        Assert.Equal(110000, me.Balance);

        // A rejoin after a reshow: the other player's melds are laid after its discard.
        Server.Reply(206, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 }, 21, (int)PhomStatus.GAMBLE_CARD,
            22, 7, 23, (int)PhomStatus.GAMBLE_CARD, 24, new[] { 0, 1, 9, 13, 16, 20, 30, 35, 43 }, 25, new[] { new int[0], new[] { 49 } },
            26, new[] { new int[0], new int[0] }, 27, new[] { new int[0][], new[] { new[] { 4, 5, 6 } } }, 28, new[] { -1, 1 }, 29, true, 31, 20));
        var other = (PhomPlayerController)board.getPlayerById(8);
        Assert.Equal(new CCard(GameCode.PHOM, 49, 0).SpriteName, other.ListGambleCardItems[0].Background.spriteName);
    }

    /// <summary>
    /// Casts a Sam key to the byte that replies and requests use as a parameter key, so the Sam
    /// test can name its keys.
    /// </summary>
    static byte Sam(Define.SAM_GAME_KEY key)
    {
        return (byte)key;
    }

    [Fact]
    public void SamKnockPlayAndADrawnEnd()
    {
        Server.JoinBoard(GameCode.SAM, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<SamBoardController>();
        Server.Reply(215);
        // Ten cards are dealt to player 7 with player 8 as dealer.
        Server.Reply(210, Sam(Define.SAM_GAME_KEY.Status), (int)SamStatus.DEAL_CARDS, Sam(Define.SAM_GAME_KEY.ListCardValue), new[] { 0, 1, 4, 8, 12, 16, 20, 24, 28, 32 },
            Sam(Define.SAM_GAME_KEY.Dealer), 8, Sam(Define.SAM_GAME_KEY.IsCheckFinished), false);
        Engine.Run(3f);
        var me = (SamPlayerController)board.getPlayerById(7);
        Assert.Equal(10, me.ListCards.Count);

        Server.Reply(210, Sam(Define.SAM_GAME_KEY.Status), (int)SamStatus.START_REGISTER_KNOCK, Sam(Define.SAM_GAME_KEY.TimeRemaining), 10);
        // The knock registration window shows its button, and a click sends RegisterKnock set to
        // true.
        Assert.True(board.btnRegisterKnock.activeSelf);
        board.onRegisterKnockClick();
        Assert.Equal(true, Server.Last(110)[(byte)Define.SAM_GAME_PARAM_KEY.RegisterKnock]);

        Server.Reply(210, Sam(Define.SAM_GAME_KEY.Status), (int)SamStatus.NEW_ROUND, Sam(Define.SAM_GAME_KEY.TurnTo), 7, Sam(Define.SAM_GAME_KEY.TimeRemaining), 20);
        // Selecting the cards of value 0 and 1 makes a pair, which is how the play request below
        // is typed.
        me.ListCards.Where(c => c.Value <= 1).ToList().ForEach(c => c.Selected = true);
        board.onGambleCardsClick();
        OperationRequest play = Server.Last(110);
        Assert.Equal(SamCardType.PAIR, play[(byte)Define.SAM_GAME_PARAM_KEY.GambleCard]);
        Assert.Equal(new[] { 0, 1 }, play[(byte)Define.SAM_GAME_PARAM_KEY.ListCardValue]);
        Server.Reply(210, Sam(Define.SAM_GAME_KEY.Status), (int)SamStatus.GAMBLE_CARD, Sam(Define.SAM_GAME_KEY.ListCardValueGamble), new[] { 0, 1 },
            Sam(Define.SAM_GAME_KEY.WhoWinId), 0, Sam(Define.SAM_GAME_KEY.IsLocked), false);
        // The confirmed play takes the two cards away: 10 becomes 8.
        Assert.Equal(8, me.ListCards.Count);

        // A drawn game: two winners and no loser still settles the balances.
        Server.Reply(216, 1, new[] { 0, 0 }, 2, new[] { 100500L, 99500L }, 3, new[] { 500L, -500L }, 4, new long[2]);
        Assert.Equal(100500, me.Balance);

        // Rejoins: in the raffle with the time as an int, then mid-round with the other player holding 7 cards.
        Server.Reply(206, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 }, Sam(Define.SAM_GAME_KEY.SubStatus), (int)SamStatus.START_RAFFLE,
            Sam(Define.SAM_GAME_KEY.TimeRemaining), 10, Sam(Define.SAM_GAME_KEY.ListCardValue), new[] { 5 },
            Sam(Define.SAM_GAME_KEY.ListChoosingNames), new[] { "player8" }, Sam(Define.SAM_GAME_KEY.ListCardIndexChoosen), new[] { 0 }));
        Assert.NotEmpty(board.ListRaffleCardItems);
        // Player 8 holds 7 cards and has the turn; its play of two cards below leaves 7 - 2 = 5.
        Server.Reply(206, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 }, Sam(Define.SAM_GAME_KEY.SubStatus), (int)SamStatus.GAMBLE_CARD,
            Sam(Define.SAM_GAME_KEY.TimeRemaining), 10, Sam(Define.SAM_GAME_KEY.ListCardValue), new[] { 0, 1, 4, 8, 12, 16, 20, 24, 28, 32 },
            Sam(Define.SAM_GAME_KEY.ListNumCard), new[] { 10, 7 }, Sam(Define.SAM_GAME_KEY.CurrentTurn), 8, Sam(Define.SAM_GAME_KEY.ListRegisterKnock), new bool[2]));
        Server.Reply(210, Sam(Define.SAM_GAME_KEY.Status), (int)SamStatus.GAMBLE_CARD, Sam(Define.SAM_GAME_KEY.ListCardValueGamble), new[] { 37, 38 },
            Sam(Define.SAM_GAME_KEY.WhoWinId), 0, Sam(Define.SAM_GAME_KEY.IsLocked), false);
        Assert.Equal(5, ((SamPlayerController)board.getPlayerById(8)).RemainCard);
    }

    [Fact]
    public void PokerBlindsBetsBoardCardsAndEnd()
    {
        // The Poker board opens with its tutorial, which is dismissed before play starts.
        Server.JoinBoard(GameCode.POKER, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<PokerBoardController>();
        Assert.True(board.tutorial.CancelTut.activeSelf);
        board.tutorial.Cancel();
        Assert.False(board.tutorial.CancelTut.activeSelf);
        Server.Reply(215);
        // The deal gives player 7 two cards and a 20000 stack for each player, with 8 and 7 in the
        // seats that post the blinds.
        Server.Reply(210, 1, (int)PokerStatus.DEAL_CARDS, 2, new[] { 48, 49 }, 3, 8, 4, 8, 5, 7, 6, new[] { 20000L, 20000L });
        Engine.Run(3f);
        var me = (PokerPlayerController)board.getPlayerById(7);
        // Player 7 posts the full 1000 and player 8 half of it, 500.
        Assert.Equal(1000, me.Bet);
        Assert.Equal(500, board.getPlayerById(8).Bet);
        Assert.Equal(CardRank.ACE, me.ListCards[0].Rank);

        Server.Reply(210, 1, (int)PokerStatus.NEW_ROUND, 2, 7, 3, 20, 4, 1000L);
        // Call and fold each send their own bet type; only the server's fold reply below changes
        // the seat.
        board.onCallClick();
        Assert.Equal(PokerBetType.CALL, Server.Last(110)[1]);
        board.onFoldClick();
        Assert.Equal(PokerBetType.FOLD, Server.Last(110)[1]);
        Server.Reply(210, 1, (int)PokerStatus.SET_BET, 2, PokerBetType.FOLD, 3, 0L, 4, 19000L, 5, 7);
        Server.Reply(210, 1, (int)PokerStatus.END_ROUND, 3, new[] { 1500L });
        // Half a second lets the end of the round settle before the fold label is read.
        Engine.Run(0.5f);
        Assert.Equal("Bỏ Bài", me.lblStatusPlayer.text);

        Server.Reply(210, 1, (int)PokerStatus.DEAL_BOARD_CARDS, 2, new[] { 0, 4, 8 });
        Engine.Run(2f);
        // The flop reply opens three board cards after two seconds.
        Assert.Equal(3, board.BoardCardItems.Count(c => c.Opened));

        // A finish with no winners sent still ends the hand.
        Assert.True(board.getPlayerById(8).iconDealer.activeSelf);
        Server.Reply(210, 1, (int)PokerStatus.FINISHED);
        Engine.Run(1f);
        Assert.False(board.getPlayerById(8).iconDealer.activeSelf);

        // This settlement carries only keys 2 and 4, and player 7's chips are taken from the
        // second array: 21000.
        Server.Reply(216, 2, new[] { 100000L, 100000L }, 4, new[] { 21000L, 19000L });
        Engine.Run(1f);
        Assert.Equal(21000, me.Chip);

        // A rejoin mid-round keeps the bets that are out.
        Server.Reply(206, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 }, 21, (int)PokerStatus.NEW_ROUND,
            22, new int[0], 25, new[] { 2000L, 1000L }));
        Assert.Equal(2000, me.Bet);
    }

    [Fact]
    public void MauBinhArrangeByDragAndDone()
    {
        Server.JoinBoard(GameCode.MAU_BINH, Server.BoardInfo(11, 8, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<MauBinhBoardController>();
        Server.Reply(215);
        int[] hand = { 1, 5, 9, 14, 18, 22, 27, 31, 35, 40, 44, 48, 2 };
        // Thirteen cards are dealt with a 60 second arrangement time.
        Server.Reply(210, 1, (int)MauBinhStatus.DEAL_CARDS, 3, hand, 10, 60f);
        Engine.Run(4f);
        // Four seconds let the deal finish and bring up the done button.
        Assert.True(board.btnDone.gameObject.activeSelf);
        var me = (MauBinhPlayerController)board.getPlayerById(7);
        CardItemController first = me.ListCardItems[0], last = me.ListCardItems[12];
        // Dropping the last item on the first swaps both the values and the items: value 2 moves
        // to slot 0, value 1 to slot 12, and the first item now sits at index 12.
        last.SendMessage("OnDrop", first.gameObject);
        Assert.Equal(2, me.ListCards[0].Value);
        Assert.Equal(1, me.ListCards[12].Value);
        Assert.Same(first, me.ListCardItems[12]);

        board.onArrangementDone();
        OperationRequest done = Server.Last(110);
        Assert.Equal(MauBinhPlayerStatus.ARRANGEMENT_DONE, done[2]);
        // Done sends the whole arranged hand, all 13 values.
        Assert.Equal(13, ((int[])done[3]).Length);

        Server.Reply(210, 1, (int)MauBinhStatus.ARRANGEMENT_DONE, 2, (int)MauBinhPlayerStatus.ARRANGEMENT_DONE, 3, 7);
        // Player 7 goes back to arranging, then the end of arrangement still lists it as
        // arranging; the last request sent then carries ARRANGEMENT_DONE.
        board.onArrangement();
        Server.Reply(210, 1, (int)MauBinhStatus.ARRANGEMENT, 2, (int)MauBinhPlayerStatus.ARRANGEMENT, 3, 7);
        Server.Reply(210, 1, (int)MauBinhStatus.END_ARRANGEMENT, 2, new[] { 7, 8 },
            3, new[] { MauBinhPlayerStatus.ARRANGEMENT, MauBinhPlayerStatus.ARRANGEMENT_DONE });
        Assert.Equal(MauBinhPlayerStatus.ARRANGEMENT_DONE, Server.Last(110)[2]);

        // The last row comes with the rows already shown before it, 13 cards a hand.
        int[] other = { 3, 7, 11, 15, 19, 23, 26, 30, 34, 38, 42, 46, 50 };
        // The comparison reply passes both full hands, the row count 2 and a 0.5 step time.
        Server.Reply(210, 1, (int)MauBinhStatus.COMPARE, 2, (int)CompareState.COMPARE, 3, new[] { 7, 8 },
            4, new[] { MauBinhCardType.HIGH_CARD, MauBinhCardType.PAIR }, 5, new[] { -1, 1 }, 6, new[] { hand, other }, 7, 2, 8, 0.5f);
        // After 3.5 seconds the chi label for player 8 shows "+1", and two more seconds hide it
        // again.
        Engine.Run(3.5f);
        var seat = (MauBinhPlayerController)board.getPlayerById(8);
        Assert.Equal("+1", seat.lblChi.text);
        Engine.Run(2f);
        Assert.False(seat.lblChi.gameObject.activeSelf);
        // A special comparison shows the label again, taking player 8's value from the first JSON
        // map, so it reads "+3".
        Server.Reply(210, 1, (int)MauBinhStatus.COMPARE, 2, (int)CompareState.SPECIAL, 3, "{\"8\":3}", 4, "{\"8\":2}");
        Assert.True(seat.lblChi.gameObject.activeSelf);
        Assert.Equal("+3", seat.lblChi.text);

        // This settlement also lists the players in key 6, and player 7's balance is taken from
        // the second array.
        Server.Reply(216, 1, new[] { 0, 1 }, 2, new[] { 106000L, 94000L }, 3, new[] { 6000L, -6000L }, 4, new long[2], 6, new[] { 7, 8 });
        Assert.Equal(106000, me.Balance);
    }

    [Fact]
    public void XocDiaChipsBetDoubleDishAndHistory()
    {
        // Xoc Dia joins while already playing and then takes JSON replies; one frame runs before
        // the first state is pushed.
        Server.JoinBoard(GameCode.XOC_DIA, Server.BoardInfo(11, 8, BoardStatus.PLAYING, 1000, new[] { 7, 8 }, 21, 0));
        var board = Board<XocDiaController>();
        Engine.Frame();
        Server.ReplyJson(210, "{\"codeRun\":\"gameState\",\"gameState\":" + (int)XocDiaState.Bet + ",\"time\":15}");
        Assert.Equal(XocDiaState.Bet, board.gameState);
        // Picking the second coin leaves exactly one coin marked, and betting on slot 0 sends that
        // coin's 5000.
        board.CoinBtn[1].SendMessage("OnClick");
        Assert.Single(board.CoinBtn, c => c.Selected.activeSelf);
        board.BetSlots[0].SendMessage("OnClick");
        var bet = Server.LastJson(110);
        Assert.Equal("bet", (string)bet["codeRun"]);
        Assert.Equal(0, bet["slotId"].AsInt);
        Assert.Equal(5000, bet["amount"].AsInt);
        // The accepted bet sets slot 0's own bet to 5000 and enables the double button.
        Server.ReplyJson(210, "{\"codeRun\":\"bet\",\"ok\":true,\"uid\":7,\"slotId\":0,\"userBet\":\"5000\",\"totalBet\":\"5000\","
            + "\"userGold\":\"0\",\"userZen\":\"95000\",\"userBalance\":\"95000\",\"amount\":\"5000\"}");
        Assert.Equal(5000, board.BetSlots[0].GetUserBetAmount());
        Assert.True(board.DatX2Btn.isEnabled);

        // Doubling repeats the 5000 already placed, and player 7's balance drops from 95000 to
        // 90000 before any reply comes.
        board.BetX2();
        Assert.Equal(5000, Server.LastJson(110)["amount"].AsInt);
        Assert.Equal(90000, board.getPlayerById(7).Balance);

        // The chips array maps 1 to red and 0 to white, one dish chip each.
        Server.ReplyJson(210, "{\"codeRun\":\"gameState\",\"gameState\":" + (int)XocDiaState.OpenDish + ",\"time\":0,\"chips\":[1,1,0,0]}");
        Assert.Equal(new[] { "chip_red", "chip_red", "chip_white", "chip_white" }, board.BatDia.Chips.Select(c => c.spriteName));
        // The end of a match makes the client ask for the history on its own.
        Server.ReplyJson(210, "{\"codeRun\":\"gameState\",\"gameState\":" + (int)XocDiaState.EndMatch + ",\"time\":0}");
        Assert.Equal("getHistory", (string)Server.LastJson(110)["codeRun"]);
        Server.ReplyJson(210, "{\"codeRun\":\"getHistory\",\"history\":[2,3,4]}");
        // Three history entries give three children in the history grid.
        Assert.Equal(3, board.HistoryController.Grid.transform.childCount);

        board.RegisterDealer();
        Assert.Equal("registerDealer", (string)Server.LastJson(110)["codeRun"]);
        Server.ReplyJson(210, "{\"codeRun\":\"registerDealer\",\"ok\":true}");
        // An accepted dealer registration shows the success toast.
        Assert.Equal(Localization.Get("register_dealer_success"), PopupToast.instance.lblContent.text);
    }

    [Fact]
    public void TestDealSendsTheCardsChosenForAPlayer()
    {
        // Only the popup's own request matters here, so the Ba Cay join has no replies after it.
        Server.JoinBoard(GameCode.BA_CAY, Server.BoardInfo(11, 7, BoardStatus.READY, 1000, new[] { 7, 8 }, 21, 0));
        GeneralBoardController general = GameController.Instance.GeneralBoardController;
        Assert.False(general.PopupSetCard.gameObject.activeSelf);
        general.showTestDealCardPanel();
        Engine.Frame();
        PopupSetCard popup = general.PopupSetCard;
        // A user, rank and suit are picked; the asserts below expect the ace of diamonds.
        popup.PopupListUser.value = "Người 8";
        popup.PopupListCard.value = "1";
        popup.PopupListSuit.value = "Ro";
        // Clicks that add, clear, add again and delete past an empty list come before a last add,
        // so the card sent is the one left after all of them.
        popup.OnClickOk();
        popup.OnClickDeleteAll();
        popup.OnClickOk();
        popup.OnClickDelete();
        popup.OnClickDelete();
        popup.OnClickOk();
        popup.sendData();
        // Operation 413 carries a JSON list of per-user details under key 1 and the game code
        // under key 2.
        var detail = LitJson.JsonMapper.ToObject((string)Server.Last(413)[1])[0];
        Assert.Equal("Người 8", (string)detail["UserName"]);
        var card = new CCard(GameCode.BA_CAY, (int)detail["ListCard"][0]);
        Assert.Equal(CardRank.ACE, card.Rank);
        Assert.Equal(CardSuit.DIAMOND, card.Suit);
        Assert.Equal(GameCode.BA_CAY, Server.Last(413)[2]);
    }
}
