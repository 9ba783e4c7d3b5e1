using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The card rules the games rest on, on the server's card values of each game.</summary>
public class RuleTests
{
    static List<CCard> Cards(GameCode game, params int[] values)
    {
        return values.Select((v, i) => new CCard(game, v, i)).ToList();
    }

    static List<CCard> Tlmn(params int[] values) { return Cards(GameCode.TIEN_LEN_MIEN_NAM, values); }

    [Fact]
    public void TienLenTypesAndWhatBeatsWhat()
    {
        Assert.Equal(TlmnCardType.PAIR, TlmnRule.getCardsType(Tlmn(0, 1)));
        Assert.Equal(TlmnCardType.STRAIGHT, TlmnRule.getCardsType(Tlmn(0, 4, 8)));
        Assert.Equal(TlmnCardType.THREE_STRAIGHT_PAIR, TlmnRule.getCardsType(Tlmn(0, 1, 4, 5, 8, 9)));
        Assert.True(TlmnRule.canGambleCards(Tlmn(0, 1), Tlmn(4, 5)));
        Assert.False(TlmnRule.canGambleCards(Tlmn(4, 5), Tlmn(0, 1)));
        Assert.False(TlmnRule.canGambleCards(Tlmn(0, 1), Tlmn(4)));
        // Three straight pairs cut a single two (48 is the two of spades).
        Assert.True(TlmnRule.canGambleCards(Tlmn(48), Tlmn(0, 1, 4, 5, 8, 9)));
        // On a pair of fours, the selected pair of sixes is suggested past the lower pair of threes.
        List<CCard> hand = Tlmn(0, 1, 12, 13, 30);
        Assert.Equal(new[] { 12, 13 }, TlmnRule.getCardsCanGamble3(Tlmn(4, 5), hand, Tlmn(12), hand[2]).Select(c => c.Value));
        // On 5-6-7, a 3-4-5-6 run around the selected 3 and 4 cannot be played.
        hand = Tlmn(1, 5, 9, 13, 30);
        Assert.Null(TlmnRule.getCardsCanGamble3(Tlmn(8, 12, 16), hand, Tlmn(1, 5), hand[1]));
    }

    [Fact]
    public void TienLenFindsTwoFourOfAKindsAnywhereAndNoneInSevenCards()
    {
        // Seven cards left with a four of a kind, on a new round: nothing to index past the hand.
        Assert.NotNull(TlmnRule.getCardsCanGamble(new List<CCard>(), Tlmn(0, 1, 2, 3, 8, 12, 16)));
        List<CCard> hand = Tlmn(0, 8, 12, 16, 20, 24, 28, 29, 30, 31, 36, 37, 38, 39);
        Assert.Equal(8, TlmnRule.getCardsByType(TlmnCardType.DOUBLE_FOUR_OF_KIND, hand).Count);
    }

    [Fact]
    public void PhomEatsOnlyIntoAMeldAndKeepsEatenCardsInMelds()
    {
        List<CCard> hand = Cards(GameCode.PHOM, 0, 1, 9, 13, 16, 20, 30, 35, 43);
        Assert.True(PhomRule.canKillCard(new CCard(GameCode.PHOM, 24, 0), hand, new List<CCard>()));
        Assert.False(PhomRule.canKillCard(new CCard(GameCode.PHOM, 51, 0), hand, new List<CCard>()));
        Assert.True(PhomRule.checkCardsIsMeld(Cards(GameCode.PHOM, 16, 20, 24)));
        Assert.False(PhomRule.checkCardsIsMeld(Cards(GameCode.PHOM, 16, 20, 29)));
        // Once the seven is eaten into 5-6-7, the six cannot be discarded.
        List<CCard> eaten = Cards(GameCode.PHOM, 24);
        List<CCard> after = Cards(GameCode.PHOM, 0, 1, 9, 13, 16, 20, 24, 30, 35, 43);
        Assert.False(PhomRule.canGambleCard(after.Single(c => c.Value == 20), after, eaten));
        Assert.True(PhomRule.canGambleCard(after.Single(c => c.Value == 43), after, eaten));
    }

    [Fact]
    public void SamTypesAndTheTwoIsBeatenOnlyByFourOfAKind()
    {
        List<CCard> Sam(params int[] v) { return Cards(GameCode.SAM, v); }
        Assert.Equal(SamCardType.PAIR, SamRule.getCardsType(Sam(0, 1)));
        Assert.Equal(SamCardType.STRAIGHT, SamRule.getCardsType(Sam(0, 4, 8)));
        Assert.True(SamRule.canGambleCards(Sam(0), Sam(4)));
        Assert.False(SamRule.canGambleCards(Sam(0, 1), Sam(4)));
        Assert.True(SamRule.canGambleCards(Sam(48), Sam(0, 1, 2, 3)));
        Assert.False(SamRule.canGambleCards(Sam(48), Sam(0, 1, 4, 5, 8, 9)));
        // Ten different ranks win at once only as a run: 3 to Q, not 3 to K without the Q.
        Assert.Equal(SamKnockType.DRAGON_STRAIGHT, SamRule.getKnockType(Sam(0, 5, 10, 12, 17, 22, 24, 29, 34, 38)));
        Assert.Equal(SamKnockType.NONE, SamRule.getKnockType(Sam(0, 5, 10, 12, 17, 22, 24, 29, 34, 41)));
    }

    [Fact]
    public void PokerBestHandOfSeven()
    {
        List<CCard> Poker(params int[] v) { return Cards(GameCode.POKER, v); }
        // Value 48 is the ace of spades (rank (48/4+1)%13 = 0).
        Assert.Equal(PokerCardType.ONE_PAIR, PokerRule.getBestCardsValue(Poker(48, 49), Poker(0, 9, 22)).Type);
        Assert.Equal(PokerCardType.FLUSH, PokerRule.getBestCardsValue(Poker(0, 8), Poker(16, 28, 40, 5, 9)).Type);
        Assert.Equal(PokerCardType.FULL_HOUSE, PokerRule.getBestCardsValue(Poker(0, 1), Poker(2, 8, 9, 20)).Type);
        Assert.Equal(PokerCardType.STRAIGHT, PokerRule.getBestCardsValue(Poker(0, 5), Poker(10, 15, 16, 33)).Type);
        // Seven spades: the straight flush 2 to 6 lies below the five highest spades.
        Assert.Equal(PokerCardType.STRAIGHT_FLUSH, PokerRule.getBestCardsValue(Poker(40, 44), Poker(0, 4, 8, 12, 16)).Type);
        Assert.Empty(PokerRule.getBestCardsValue(null, null).BestCards);
    }

    [Fact]
    public void MauBinhRowTypesAndRowsOfDifferentSizes()
    {
        List<CCard> Mb(params int[] v) { return Cards(GameCode.MAU_BINH, v); }
        Assert.Equal(MauBinhCardType.PAIR, MauBinhRule.getLineType(Mb(48, 49, 1, 6, 11)));
        Assert.Equal(MauBinhCardType.STRAIGHT, MauBinhRule.getLineType(Mb(0, 5, 10, 15, 16)));
        Assert.Equal(MauBinhCardType.FLUSH, MauBinhRule.getLineType(Mb(0, 8, 16, 28, 40)));
        Assert.Equal(MauBinhCardType.THREE_OF_A_KIND, MauBinhRule.getLineType(Mb(0, 1, 2)));
        // Three flushes where one five-card row is a straight flush.
        Assert.True(MauBinhRule.CheckArrangementBinh(MauBinhKnockType.THREE_FLUSH, Mb(0, 4, 8, 12, 16, 1, 9, 21, 33, 45, 2, 10, 26)));
        // A three-card pair of fives with a king against a five-card pair of fives with a king.
        Assert.Equal(0, MauBinhRule.compareMaxCard(MauBinhCardType.PAIR, MauBinhCardType.PAIR, Mb(12, 13, 44), Mb(14, 15, 45, 1, 6)));
        Assert.Equal(1, MauBinhRule.compareLine(Mb(20, 21, 44), Mb(12, 13, 45)));
    }

    [Fact]
    public void MiniPokerClassifiesStraightsAndTripsAtTheTop()
    {
        var rule = new GameObject("rule").AddComponent<MiniPokerRule>();
        List<CardMiniPoker> Mp(params int[] v) { return v.Select(x => new CardMiniPoker(x)).ToList(); }
        Assert.Equal(TypeMiniPoker.STRAIGHT, rule.getTypeListCard(Mp(4, 9, 14, 19, 20)));
        Assert.Equal(TypeMiniPoker.STRAIGHT, rule.getTypeListCard(Mp(0, 5, 10, 15, 17)));
        Assert.Equal(TypeMiniPoker.STRAIGHT_FLUSH_ACE, rule.getTypeListCard(Mp(0, 36, 40, 44, 48)));
        Assert.Equal(TypeMiniPoker.THREE_OF_KIND, rule.getTypeListCard(Mp(4, 21, 40, 41, 42)));
        Assert.Equal(TypeMiniPoker.FOUR_OF_KIND, rule.getTypeListCard(Mp(4, 40, 41, 42, 43)));
        Assert.Equal(TypeMiniPoker.FULL_HOUSE, rule.getTypeListCard(Mp(4, 5, 40, 41, 42)));
    }
}
