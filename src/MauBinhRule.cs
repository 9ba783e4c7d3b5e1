/*
 * Static rules for a 13-card hand split into rows of 5, 5 and 3 cards. getCardsByType is the core
 * matcher: for a given type it returns the matching cards, or null or an empty list when the row
 * does not form it, and with isFull it orders the cards for tie-breaking. getLineType and
 * getListLineType classify rows by trying types from strongest to weakest. compareLine and
 * compareMaxCard rank two rows first by type, then card by card. getMauBinhKnockType finds
 * whole-hand special hands, and CheckArrangementBinh checks that the rows as arranged fit the
 * claimed one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class MauBinhRule
{
    /// <summary>
    /// Cuts the list into consecutive slices of at most five in the given order. For 13 cards the
    /// slices are 0–4, 5–9 and 10–12, that is 5, 5 and 3 cards, so index 2 is the 3-card row.
    /// </summary>
    public static List<List<CCard>> divideListCards(List<CCard> cards)
    {
        List<List<CCard>> boardCards = new List<List<CCard>>();
        for (int i = 0; i < cards.Count; i += 5)
        {
            boardCards.Add(cards.GetRange(i, Math.Min(5, cards.Count - i)));
        }
        return boardCards;
    }

    /// <summary>
    /// Returns null unless there are exactly three rows. Rows are typed in order so the third row
    /// can see the types of the first two.
    /// </summary>
    public static List<MauBinhCardType> getListLineType(List<List<CCard>> listLineCards)
    {
        if (listLineCards == null || listLineCards.Count != 3)
        {
            return null;
        }
        List<MauBinhCardType> listLineTypes = new List<MauBinhCardType>();
        for (int i = 0; i < listLineCards.Count; i++)
        {
            List<CCard> cards = listLineCards[i];
            bool isSpecial = false;
            // The 3-card row may only rank as flush or straight when both 5-card rows are flushes
            // or both are straights, a straight flush counting as either.
            if (i == 2)
            {
                if (listLineTypes.All(x => x == MauBinhCardType.FLUSH || x == MauBinhCardType.STRAIGHT_FLUSH) ||
                    listLineTypes.All(x => x == MauBinhCardType.STRAIGHT || x == MauBinhCardType.STRAIGHT_FLUSH))
                {
                    isSpecial = true;
                }
            }
            listLineTypes.Add(getLineType(cards, isSpecial));
        }
        return listLineTypes;
    }

    /// <summary>
    /// Types are tried from strongest down and the first match wins. The order matters because
    /// weaker checks also match stronger hands: four of a kind also passes the THREE_OF_A_KIND and
    /// PAIR checks. An empty row is NONE and a row matching nothing is HIGH_CARD. A 3-card row is
    /// tested only for three of a kind and pair unless isSpecial allows the flush and straight
    /// types.
    /// </summary>
    public static MauBinhCardType getLineType(List<CCard> cards, bool isSpecial = false)
    {
        List<CCard> copyCards = cloneCards(cards);
        Utils.Sort(ref copyCards, card => card.Value, Utils.Dir.ASCENDING);

        if (cards == null || cards.Count == 0)          // 3 card line top, 5 card line middle, bottom
        {
            return MauBinhCardType.NONE;
        }
        int count = cards.Count;
        List<MauBinhCardType> listSearchTypes = null;
        if (count == 5)
        {
            listSearchTypes = new List<MauBinhCardType>()
            {
                MauBinhCardType.STRAIGHT_FLUSH, MauBinhCardType.FOUR_OF_A_KIND, MauBinhCardType.FULL_HOUSE
                , MauBinhCardType.FLUSH, MauBinhCardType.STRAIGHT, MauBinhCardType.THREE_OF_A_KIND
                , MauBinhCardType.TWO_PAIRS, MauBinhCardType.PAIR
            };
        }
        else if (count == 3)
        {
            if (isSpecial)
            {
                listSearchTypes = new List<MauBinhCardType>() { MauBinhCardType.STRAIGHT_FLUSH, MauBinhCardType.FLUSH, MauBinhCardType.STRAIGHT, MauBinhCardType.THREE_OF_A_KIND, MauBinhCardType.PAIR };
            }
            else
            {
                listSearchTypes = new List<MauBinhCardType>() { MauBinhCardType.THREE_OF_A_KIND, MauBinhCardType.PAIR };
            }
        }

        foreach (MauBinhCardType cardType in listSearchTypes)
        {
            List<CCard> returnCards = getCardsByType(cardType, cards, false);
            if (returnCards != null && returnCards.Count > 0)
            {
                return cardType;
            }
        }
        return MauBinhCardType.HIGH_CARD;
    }

    /// <summary>
    /// Callers treat both null and an empty list as no match. The neighbour checks after the sort
    /// by Value rely on cards of one rank ending up next to each other.
    /// </summary>
    public static List<CCard> getCardsByType(MauBinhCardType type, List<CCard> cards, bool isFull = false)
    {
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);
        List<CCard> returnCards = new List<CCard>();
        if (type == MauBinhCardType.STRAIGHT_FLUSH)
        {
            List<CCard> flushCards = getCardsByType(MauBinhCardType.FLUSH, cards);
            if (flushCards == null || flushCards.Count == 0)
            {
                return null;
            }
            returnCards = getCardsByType(MauBinhCardType.STRAIGHT, flushCards);
            if (returnCards == null || returnCards.Count == 0)
            {
                return null;
            }
        }
        else if (type == MauBinhCardType.FOUR_OF_A_KIND)
        {
            // For 5-card rows only. With sorted ranks 5,5,5,5,9 the window from cards[0] to
            // cards[3] shares one rank, so those four cards are returned.
            if (cards.Count != 5)
            {
                return null;
            }
            for (int i = 0; i < cards.Count - 3; i++)
            {
                if (cards[i].Rank == cards[i + 3].Rank)
                {
                    returnCards.Add(cards[i]);
                    returnCards.Add(cards[i + 1]);
                    returnCards.Add(cards[i + 2]);
                    returnCards.Add(cards[i + 3]);
                    break;
                }
            }
        }
        else if (type == MauBinhCardType.FULL_HOUSE)
        {
            if (cards.Count != 5)
            {
                return null;
            }
            // Finds a window of three equal ranks and skips past it. It then looks for a pair
            // among the cards outside that triple, and needs exactly one of each. Example
            // 3,3,8,8,8: the windows at 0 and 1 fail and the one at 2 matches, leaving 3,3 as the
            // single pair, so the triple and then the pair are returned.
            int count = 0;
            int countThree = 0;
            List<CCard> otherCards = new List<CCard>();
            for (int i = 0; i < cards.Count - 2; i++)
            {
                if (cards[i].Rank == cards[i + 2].Rank)
                {
                    returnCards.Add(cards[i]);
                    returnCards.Add(cards[i + 1]);
                    returnCards.Add(cards[i + 2]);
                    i += 2;
                    countThree++;
                }
            }

            for (int i = 0; i < cards.Count; i++)
            {
                if (!returnCards.Exists(x => x.Value == cards[i].Value))
                {
                    otherCards.Add(cards[i]);
                }
            }

            for (int i = 0; i < otherCards.Count - 1; i++)
            {
                if (otherCards[i].Rank == otherCards[i + 1].Rank)
                {
                    returnCards.Add(otherCards[i]);
                    returnCards.Add(otherCards[i + 1]);
                    count++;
                }
            }

            if (count != 1 || countThree != 1)
            {
                return null;
            }
        }
        else if (type == MauBinhCardType.FLUSH)
        {
            if (cards.Count != 5 && cards.Count != 3)
            {
                return null;
            }
            // Every card must share the first card's suit.
            CardSuit firstSuit = cards[0].Suit;
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].Suit != firstSuit)
                {
                    return null;
                }
                returnCards.Add(cards[i]);
            }
            if (returnCards.Count != cards.Count)
            {
                return null;
            }
        }
        else if (type == MauBinhCardType.STRAIGHT)
        {
            if (cards.Count != 5 && cards.Count != 3)
            {
                return null;
            }
            Utils.Sort(ref cards, card => card.Rank, Utils.Dir.ASCENDING);
            // Aces are taken out, and the other ranks must each be one above the last in CardRank
            // order. One ace is then added back only if the run starts at TWO or ends at KING. The
            // final count check rejects an ace that does neither, and two or more aces are
            // rejected earlier. Example A,2,3,4,5: 2 to 5 is a run starting at TWO, so the ace
            // joins; A,10,J,Q,K joins at KING.
            List<CCard> aceCards = new List<CCard>();
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].Rank == CardRank.ACE)
                {
                    CCard card = cards[i];
                    aceCards.Add(card);
                    cards.Remove(card);
                }
            }
            if (aceCards.Count > 1)
            {
                return null;
            }
            for (int i = 0; i < cards.Count - 1; i++)
            {
                if ((int)cards[i].Rank + 1 == (int)cards[i + 1].Rank)
                {
                    if (i == 0)
                    {
                        returnCards.Add(cards[i]);
                    }
                    returnCards.Add(cards[i + 1]);
                }
                else
                {
                    return null;
                }
            }
            if (aceCards.Count == 1)
            {
                if (cards[0].Rank == CardRank.TWO || cards[cards.Count - 1].Rank == CardRank.KING)
                {
                    returnCards.Add(aceCards[0]);
                }
            }

            if (returnCards.Count != (cards.Count + aceCards.Count))
            {
                return null;
            }
        }
        else if (type == MauBinhCardType.THREE_OF_A_KIND)
        {
            if (cards.Count != 5 && cards.Count != 3)
            {
                return null;
            }
            // Returns the first window of three equal ranks in the sorted cards.
            for (int i = 0; i < cards.Count - 2; i++)
            {
                if (cards[i].Rank == cards[i + 2].Rank)
                {
                    returnCards.Add(cards[i]);
                    returnCards.Add(cards[i + 1]);
                    returnCards.Add(cards[i + 2]);
                    break;
                }
            }
        }
        else if (type == MauBinhCardType.TWO_PAIRS)
        {
            if (cards.Count != 5)
            {
                return null;
            }
            // Takes the first two adjacent equal-rank neighbours. With 4,4,4,9,9 the checks at i=0
            // and i=1 both match, which is why getLineType tests the stronger types first.
            int count = 0;
            for (int i = 0; i < cards.Count - 1; i++)
            {
                if (cards[i].Rank == cards[i + 1].Rank)
                {
                    returnCards.Add(cards[i]);
                    returnCards.Add(cards[i + 1]);
                    count++;
                }
                if (count == 2)
                {
                    break;
                }
            }
            if (count != 2)
            {
                return null;
            }
        }
        else if (type == MauBinhCardType.PAIR)
        {
            if (cards.Count != 5 && cards.Count != 3)
            {
                return null;
            }
            // Returns the first adjacent equal ranks, so any row with a repeated rank passes.
            for (int i = 0; i < cards.Count - 1; i++)
            {
                if (cards[i].Rank == cards[i + 1].Rank)
                {
                    returnCards.Add(cards[i]);
                    returnCards.Add(cards[i + 1]);
                    break;
                }
            }
        }
        else if (type == MauBinhCardType.HIGH_CARD)
        {
            if (cards.Count != 5 && cards.Count != 3)
            {
                return null;
            }
            // Only the single card with the highest Value is returned.
            returnCards.Add(cards.OrderByDescending(x => x.Value).FirstOrDefault());
        }

        // The matched cards come first in descending order, by Rank for straight types and by
        // Value otherwise, followed by the other cards by descending Value. compareMaxCard walks
        // this order, so the deciding cards are compared before the kickers. Example: a 3-card
        // pair of kings with a 9 gives K,K,9.
        if (isFull)
        {
            bool isStraight = type == MauBinhCardType.STRAIGHT || type == MauBinhCardType.STRAIGHT_FLUSH;
            if (isStraight)
            {
                Utils.Sort(ref returnCards, card => card.Rank, Utils.Dir.DECENDING);
            }
            else
            {
                Utils.Sort(ref returnCards, card => card.Value, Utils.Dir.DECENDING);
            }
            List<CCard> flushCards = cards.Where(x => !returnCards.Exists(y => y.Value == x.Value)).ToList();
            if (flushCards == null || flushCards.Count == 0)
            {
                return returnCards;
            }
            Utils.Sort(ref flushCards, card => card.Value, Utils.Dir.DECENDING);
            returnCards = returnCards.Union(flushCards).ToList();
            return returnCards;
        }
        return returnCards;
    }

    /// <summary>
    /// Builds new CCard objects from each card's Value, so the sorting and removal done here work
    /// on separate objects.
    /// </summary>
    public static List<CCard> cloneCards(List<CCard> cards)
    {
        List<CCard> clonedCards = new List<CCard>();
        foreach (CCard card in cards)
        {
            CCard clone = new CCard(GameCode.MAU_BINH, card.Value, 0);
            clonedCards.Add(clone);
        }
        return clonedCards;
    }

    /// <summary>
    /// Checks run in order and the first hit wins. Thirteen ranks each one above the last give
    /// KING_DRAGON when all share a suit and DRAGON_STRAIGHT otherwise. Next come all thirteen in
    /// one colour, then all three rows flush, then all three straight, then six pairs. The row
    /// checks use the rows in the current order of cards.
    /// </summary>
    public static MauBinhKnockType getMauBinhKnockType(List<CCard> cards)
    {
        if (cards.Count != 13)
        {
            return MauBinhKnockType.NONE;
        }

        List<CCard> copyCards = cloneCards(cards);
        Utils.Sort(ref copyCards, x => x.Rank, Utils.Dir.ASCENDING);
        bool sameRank = true;
        for (int i = 0; i < copyCards.Count - 1; i++)
        {
            if ((int)copyCards[i].Rank + 1 != (int)copyCards[i + 1].Rank)
            {
                sameRank = false;
            }
        }

        bool sameSuit = true;
        CardSuit firstCardSuit = cards[0].Suit;
        CCard card = copyCards.Find(x => x.Suit != firstCardSuit);
        if (card != null)
        {
            sameSuit = false;
        }

        if (sameRank)
        {
            if (sameSuit)
            {
                return MauBinhKnockType.KING_DRAGON;
            }
            else
            {
                return MauBinhKnockType.DRAGON_STRAIGHT;
            }
        }

        copyCards = cloneCards(cards);
        int countCardSameColor = 0;
        CardColor firstColor = getCardColor(cards[0]);
        for (int i = 0; i < copyCards.Count; i++)
        {
            CardColor color = getCardColor(copyCards[i]);
            if (color == firstColor)
            {
                countCardSameColor++;
            }
        }
        if (countCardSameColor == 13)
        {
            return MauBinhKnockType.SAME_COLOR;
        }

        copyCards = cloneCards(cards);
        List<List<CCard>> listLineCards = divideListCards(copyCards);
        int countLineFlush = 0;
        for (int i = 0; i < listLineCards.Count; i++)     // xep tung chi
        {
            List<CCard> listCard = getCardsByType(MauBinhCardType.FLUSH, listLineCards[i]);
            if (listCard != null && listCard.Count != 0)
            {
                countLineFlush++;
            }
        }

        if (countLineFlush == 3)
        {
            return MauBinhKnockType.THREE_FLUSH;
        }

        int countLineStraight = 0;
        for (int i = 0; i < listLineCards.Count; i++)     // xep tung chi
        {
            List<CCard> listCard = getCardsByType(MauBinhCardType.STRAIGHT, listLineCards[i]);
            if (listCard != null && listCard.Count != 0)
            {
                countLineStraight++;
            }
        }

        if (countLineStraight == 3)
        {
            return MauBinhKnockType.THREE_STRAIGHT;
        }

        copyCards = cloneCards(cards);
        int index = 0;
        List<CCard> removedCards = new List<CCard>();
        // Pairs cards greedily. Each card looks for a later card of the same rank, removes that
        // partner and stays; a card with no partner is moved to removedCards. What remains is one
        // card per pair, so four of a kind counts as two pairs. Six pairs plus a single leave 6
        // cards.
        while (index < copyCards.Count)
        {
            int j = index + 1;
            bool paired = false;
            for (; j < copyCards.Count; j++)
            {
                if (copyCards[j].Rank == copyCards[index].Rank)
                {
                    copyCards.RemoveAt(j);
                    paired = true;
                    break;
                }
            }
            if (paired)
            {
                index++;
            }
            else
            {
                removedCards.Add(copyCards[index]);
                copyCards.RemoveAt(index);
            }
        }

        if (copyCards.Count == 6)
        {
            return MauBinhKnockType.SIX_PAIRS;
        }

        return MauBinhKnockType.NONE;
    }

    /// <summary>
    /// The three whole-hand types hold however the cards are arranged, so they pass at once. The
    /// others need each arranged row to have the matching type. THREE_FLUSH and THREE_STRAIGHT also
    /// accept STRAIGHT_FLUSH, because getLineType reports that type first.
    /// </summary>
    public static bool CheckArrangementBinh(MauBinhKnockType type, List<CCard> cards)
    {
        List<List<CCard>> listLineCards = divideListCards(cards);
        List<MauBinhCardType> lineTypes = getListLineType(listLineCards);
        switch (type)
        {
            case MauBinhKnockType.KING_DRAGON:
                return true;
            case MauBinhKnockType.DRAGON_STRAIGHT:
                return true;
            case MauBinhKnockType.SAME_COLOR:
                return true;
            case MauBinhKnockType.SIX_PAIRS:
                for (int i = 0; i < lineTypes.Count; i++)
                {
                    if (i == 2)
                    {
                        if (lineTypes[i] != MauBinhCardType.PAIR)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (lineTypes[i] != MauBinhCardType.TWO_PAIRS)
                        {
                            return false;
                        }
                    }
                }
                return true;
            case MauBinhKnockType.THREE_FLUSH:
                foreach (MauBinhCardType cardType in lineTypes)
                {
                    if (cardType != MauBinhCardType.FLUSH && cardType != MauBinhCardType.STRAIGHT_FLUSH)
                    {
                        return false;
                    }
                }
                return true;
            case MauBinhKnockType.THREE_STRAIGHT:
                foreach (MauBinhCardType cardType in lineTypes)
                {
                    if (cardType != MauBinhCardType.STRAIGHT && cardType != MauBinhCardType.STRAIGHT_FLUSH)
                    {
                        return false;
                    }
                }
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Clubs and spades are black; every other suit is red.
    /// </summary>
    public static CardColor getCardColor(CCard card)
    {
        if (card.Suit == CardSuit.CLUB || card.Suit == CardSuit.SPADE)
        {
            return CardColor.BLACK;
        }
        return CardColor.RED;
    }

    /// <summary>
    /// Returns 1 when first wins, 2 when second wins and 0 on a full tie, comparing types by their
    /// MauBinhCardType order. getLineType is called without isSpecial, so a 3-card row is rated
    /// only as three of a kind, pair or high card.
    /// </summary>
    public static int compareLine(List<CCard> first, List<CCard> second)
    {
        MauBinhCardType firstType = getLineType(first);
        MauBinhCardType secondType = getLineType(second);

        if (firstType > secondType)
        {
            return 1;
        }
        else if (firstType < secondType)
        {
            return 2;
        }
        else if (firstType == secondType)
        {
            return compareMaxCard(firstType, secondType, first, second);
        }

        return -1;
    }

    /// <summary>
    /// Walks both isFull orderings from the front. Positions with equal rank are skipped, so the
    /// first position where the ranks differ is decided by Value. Example: K,K,9 against K,K,7
    /// skips the kings and then compares the Values of 9 and 7.
    /// </summary>
    public static int compareMaxCard(MauBinhCardType firstType, MauBinhCardType secondType, List<CCard> firstCards, List<CCard> secondCards)
    {
        List<CCard> firstList = getCardsByType(firstType, firstCards, true);
        List<CCard> secondList = getCardsByType(secondType, secondCards, true);
        // Rows of different sizes with equal types are compared over the shorter list.
        int size = Math.Min(firstList.Count, secondList.Count);

        for (int i = 0; i < size; i++)
        {
            if (firstList[i].Rank == secondList[i].Rank)
            {
                continue;
            }

            if (firstList[i].Value > secondList[i].Value)
            {
                return 1;
            }
            else if (firstList[i].Value < secondList[i].Value)
            {
                return 2;
            }
        }
        return 0;
    }


}
