/*
 * Provides the hand logic for a card game. It deals a shuffled 52-value deck, sorts a hand so that
 * combinations come first, classifies a set of cards as one combination type, decides whether a
 * play beats the cards on the board, and suggests plays from a hand. Most helpers first sort their
 * input by Value in ascending order and then rely on cards of one rank lying next to each other.
 * getCardsByType is the shared finder that most other methods build on: getCardsType matches its
 * result against the whole set, and the getCardsCanGamble variants take the lowest group of a type
 * from a cloned hand, test it with canGambleCards, then strip it from the clone and search again.
 * Working copies come from cloneCards, so searches remove cards from the copy rather than from the
 * caller's list, but groups found this way hold the cloned CCard objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// All behaviour is in static methods and the class keeps no state, so the empty constructor only
/// allows instances to be created.
/// </summary>
public class TlmnRule
{
    public TlmnRule()
    {
    }

    /// <summary>
    /// Returns every value from 0 to 51 exactly once, in random order. Each pass draws an index
    /// with Utils.getRandom over the cards still in the pool and moves that card to the result, so
    /// the pool shrinks by one each pass until it is empty.
    /// </summary>
    public static List<int> dealCard()
    {
        List<int> remaining_cards = new List<int>();
        for (int i = 0; i < 52; i++)
        {
            remaining_cards.Add(i);
        }

        List<int> dealt_cards = new List<int>();
        while (remaining_cards.Count > 0)
        {
            // The bound is the pool's current size, which falls every pass, so the drawn index
            // must fit the list as it is now.
            int j = Utils.getRandom(0, remaining_cards.Count);
            dealt_cards.Add(remaining_cards[j]);
            remaining_cards.RemoveAt(j);
        }
        return dealt_cards;
    }

    /// <summary>
    /// Reorders the hand so that groups come first. The order is four of a kinds, then three-pair
    /// runs, then either straights (with straight_sort) or three of a kinds followed by pairs, and
    /// last the leftover cards in ascending Value. Each type is drained from a clone before the
    /// next type is tried, so no card is used by two groups. For example, four fives, two nines and
    /// single 3 and K sort as the fives, the nines, then 3 and K. The result replaces the caller's
    /// list through ref.
    /// </summary>
    public static void sortCards(ref List<CCard> cards, bool straight_sort = false)
    {
        // Sorting first puts same-rank cards side by side, which the scans in getCardsByType need.
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);
        // Groups are removed from this copy so that each search finds the next group. The original
        // list is only read to get positions.
        List<CCard> cloned_cards = cloneCards(cards);
        List<int> sorted_indexs = new List<int>();
        List<TlmnCardType> type_orders = new List<TlmnCardType>();
        type_orders.Add(TlmnCardType.FOUR_OF_KIND);
        type_orders.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
        if (straight_sort)
        {
            type_orders.Add(TlmnCardType.STRAIGHT);
        }
        else
        {
            type_orders.Add(TlmnCardType.THREE_OF_KIND);
            type_orders.Add(TlmnCardType.PAIR);
        }
        foreach (TlmnCardType type in type_orders)
        {
            bool checked_cards = false;
            // getCardsByType is called again after each removal, so one type can give several
            // groups, such as two separate pairs.
            while (!checked_cards)
            {
                List<CCard> list_by_type = getCardsByType(type, cloned_cards);
                // Null and empty both mean there are no more groups of this type.
                if (list_by_type == null || list_by_type.Count == 0)
                {
                    checked_cards = true;
                    break;
                }
                foreach (CCard sort_card in list_by_type)
                {
                    // Cards are matched by Value, which identifies a card (dealCard gives each
                    // value from 0 to 51 once). This maps the clone's card back to its position in
                    // the sorted original.
                    CCard tmp_card = cards.FirstOrDefault(c => c.Value == sort_card.Value);
                    sorted_indexs.Add(cards.IndexOf(tmp_card));
                    tmp_card = cloned_cards.FirstOrDefault(c => c.Value == sort_card.Value);
                    cloned_cards.Remove(tmp_card);
                }
            }
        }
        // Grouped cards are taken from the original list, in the order the groups were found.
        List<CCard> sorted_cards = new List<CCard>();
        foreach (int j in sorted_indexs)
        {
            sorted_cards.Add(cards[j]);
        }
        // The leftovers are the cloned CCard objects. They are still in ascending Value, because
        // List.Remove keeps the order of the remaining items.
        foreach (CCard card in cloned_cards)
        {
            sorted_cards.Add(card);
        }
        // Assigning through ref gives the caller a new list object instead of changing the old one
        // in place.
        cards = sorted_cards;
    }

    /// <summary>
    /// Finds the lowest group of the given type after sorting cards by Value. When nothing matches,
    /// most branches return an empty list, but STRAIGHT and DOUBLE_FOUR_OF_KIND can return null,
    /// and THREE_STRAIGHT_PAIR returns null when there is no run of pairs, so callers test for
    /// both. Types with no branch, such as NONE, get an empty list.
    /// </summary>
    public static List<CCard> getCardsByType(TlmnCardType type, List<CCard> cards)
    {
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);
        List<CCard> colected_cards = new List<CCard>();
        if (type == TlmnCardType.DOUBLE_FOUR_OF_KIND)
        {
            int quad_count = 0;
            // Two four of a kinds need eight cards.
            if (cards.Count < 8)
                return null;
            // Because the list is sorted, cards[i] and cards[i + 3] sharing a rank means four
            // same-rank cards in a row.
            for (int i = 0; i < cards.Count - 3; i++)
            {
                if (cards[i].Rank == cards[i + 3].Rank)
                {
                    colected_cards.Add(cards[i]);
                    colected_cards.Add(cards[i + 1]);
                    colected_cards.Add(cards[i + 2]);
                    colected_cards.Add(cards[i + 3]);
                    quad_count++;
                    // Only finding a second quad returns here. With just one quad the loop ends
                    // and its four cards reach the final return instead of null.
                    if (quad_count == 2)
                        return colected_cards;
                }
            }
        }
        else if (type == TlmnCardType.FOUR_OF_KIND)
        {
            // Returns the lowest quad. With none, the loop ends and an empty list is returned.
            for (int i = 0; i < cards.Count - 3; i++)
            {
                if (cards[i].Rank == cards[i + 3].Rank)
                {
                    colected_cards.Add(cards[i]);
                    colected_cards.Add(cards[i + 1]);
                    colected_cards.Add(cards[i + 2]);
                    colected_cards.Add(cards[i + 3]);
                    return colected_cards;
                }
            }
        }
        else if (type == TlmnCardType.STRAIGHT)
        {
            // Each start i builds a run greedily. The loop stops three cards short of the end
            // because a run needs at least three cards, and a list of fewer than three cards skips
            // the loop and ends in null.
            for (int i = 0; i < cards.Count - 2; i++)
            {
                colected_cards = new List<CCard>();
                colected_cards.Add(cards[i]);
                CardRank prev_rank = cards[i].Rank;
                // Cards that are neither the next rank nor a repeat of the last rank are skipped
                // without ending the scan.
                for (int j = i + 1; j < cards.Count; j++)
                {
                    CCard card = cards[j];
                    // A card extends the run when its rank is one above the last and it is not a
                    // two, or when an ace follows a king. Because && binds tighter than ||, the
                    // test for a two applies only to the first case.
                    if (card.Rank == prev_rank + 1 && card.Rank != CardRank.TWO || (prev_rank == CardRank.KING && card.Rank == CardRank.ACE))
                    {
                        colected_cards.Add(card);
                        prev_rank = card.Rank;
                    }
                    else if (card.Rank == prev_rank)
                    {
                        // A repeat of the last rank replaces it, so the run keeps the
                        // highest-Value card of each rank. For ranks 3, 4, 4, 5, 9 starting from
                        // the 3, the run is 3, the second 4 and 5, and the 9 is skipped.
                        colected_cards[colected_cards.Count - 1] = card;
                    }
                }
                // The first start that gives three or more cards wins, and its whole run is
                // returned, so the result can be longer than three.
                if (colected_cards.Count >= 3)
                    return colected_cards;
            }
            // Here colected_cards holds the last start's attempt, or is empty when the loop never
            // ran.
            if (colected_cards.Count < 3)
                return null;
        }
        else if (type == TlmnCardType.THREE_STRAIGHT_PAIR)
        {
            // Works on a copy because it deletes cards while reducing the hand to one card per
            // paired rank.
            List<CCard> cloned_cards = cloneCards(cards);
            // index_list stays in step with cloned_cards and holds each remaining card's position
            // in the sorted cards, so the pair can later be read back from the original list.
            List<int> index_list = new List<int>();
            foreach (CCard card in cloned_cards)
            {
                index_list.Add(cloned_cards.IndexOf(card));
            }
            int i = 0;
            // For each kept card, every later card of the same rank is removed. If any was
            // removed, the card stays as the representative of a paired rank. Otherwise the single
            // card itself is removed and i stays put, so the card that moved into its place is
            // checked next.
            while (i < cloned_cards.Count)
            {
                int j = i + 1;
                bool is_pair = false;
                while (j < cloned_cards.Count)
                {
                    if (cloned_cards[j].Rank == cloned_cards[i].Rank)
                    {
                        cloned_cards.RemoveAt(j);
                        index_list.RemoveAt(j);
                        is_pair = true;
                    }
                    else
                    {
                        j++;
                    }
                }
                if (is_pair)
                    i++;
                else
                {
                    cloned_cards.RemoveAt(i);
                    index_list.RemoveAt(i);
                }
            }
            // A straight among the representatives is a run of consecutive paired ranks. For 3, 3,
            // 4, 4, 5, 5, 9 the representatives 3, 4, 5 form a straight, which gives six cards.
            // Four consecutive paired ranks give eight.
            List<CCard> straight_cards = getCardsByType(TlmnCardType.STRAIGHT, cloned_cards);
            if (straight_cards == null || straight_cards.Count == 0)
                return null;
            for (int k = 0; k < straight_cards.Count; k++)
            {
                for (int j = 0; j < cloned_cards.Count; j++)
                {
                    if (cloned_cards[j].Value == straight_cards[k].Value)
                    {
                        // The representative is the first card of its rank in the sorted cards, so
                        // cards[index + 1] is the second card of that rank. The pair taken is
                        // therefore the two lowest cards of the rank.
                        int index = index_list[j];
                        colected_cards.Add(cards[index]);
                        colected_cards.Add(cards[index + 1]);
						// Each straight card matches exactly one representative, so the inner
						// search stops at the first hit.
						break;
                    }
                }
            }
        }
        else if (type == TlmnCardType.THREE_OF_KIND)
        {
            // Finds the lowest three of a kind: the first i whose card two places on shares its
            // rank.
            for (int i = 0; i < cards.Count - 2; i++)
            {
                if (cards[i].Rank == cards[i + 2].Rank)
                {
                    colected_cards.Add(cards[i]);
                    colected_cards.Add(cards[i + 1]);
                    colected_cards.Add(cards[i + 2]);
                    return colected_cards;
                }
            }
        }
        else if (type == TlmnCardType.PAIR)
        {
            // Finds the lowest pair in Value order, or returns an empty list when there is none.
            for (int i = 0; i < cards.Count - 1; i++)
            {
                if (cards[i].Rank == cards[i + 1].Rank)
                {
                    colected_cards.Add(cards[i]);
                    colected_cards.Add(cards[i + 1]);
                    return colected_cards;
                }
            }
        }
        else if (type == TlmnCardType.ONE_CARD)
        {
            // Takes the lowest card. An empty list makes this index throw, so callers must pass at
            // least one card.
            colected_cards.Add(cards[0]);
            return colected_cards;
        }
        return colected_cards;
    }

    /// <summary>
    /// Classifies the whole set as one combination, and returns NONE when the set is null, empty or
    /// fits no pattern. The same-rank tests read only the first and last cards (and the two halves
    /// for eight cards), so the cards must already be sorted by Value. A size whose same-rank test
    /// fails falls through to the straight and pair-run checks.
    /// </summary>
    public static TlmnCardType getCardsType(List<CCard> cards)
    {
        int count = cards == null ? 0 : cards.Count;
        if (cards == null || count == 0)
            return TlmnCardType.NONE;

        if (count == 1)
        {
            return TlmnCardType.ONE_CARD;
        }
        else if (count == 2)
        {
            if (cards[0].Rank == cards[1].Rank)
            {
                return TlmnCardType.PAIR;
            }
        }
        else if (count == 3)
        {
            if (cards[0].Rank == cards[2].Rank)
            {
                return TlmnCardType.THREE_OF_KIND;
            }
        }
        else if (count == 4)
        {
            if (cards[0].Rank == cards[3].Rank)
            {
                return TlmnCardType.FOUR_OF_KIND;
            }
        }
        else if (count == 8)
        {
            // Eight cards are two quads when the first four share a rank and the last four share a
            // rank.
            if (cards[0].Rank == cards[3].Rank && cards[4].Rank == cards[7].Rank)
            {
                return TlmnCardType.DOUBLE_FOUR_OF_KIND;
            }
        }
        // A straight counts only when the run found uses every card. A repeated rank is folded
        // into the run, which leaves the run shorter than the set.
        List<CCard> straight_cards = getCardsByType(TlmnCardType.STRAIGHT, cards);
        if (straight_cards != null)
        {
            if (straight_cards.Count == count)
            {
                return TlmnCardType.STRAIGHT;
            }
        }

        // The pair-run finder returns two cards per run rank, so a result of six cards means three
        // consecutive pairs and eight means four, as long as the set holds no other cards.
        List<CCard> threeStraightPairCards = getCardsByType(TlmnCardType.THREE_STRAIGHT_PAIR, cards);
        if (threeStraightPairCards != null)
        {
            if (threeStraightPairCards.Count == 6 && count == 6)
            {
                return TlmnCardType.THREE_STRAIGHT_PAIR;
            }
            if (threeStraightPairCards.Count == 8 && count == 8)
            {
                return TlmnCardType.FOUR_STRAIGHT_PAIR;
            }
        }
        return TlmnCardType.NONE;
    }

    /// <summary>
    /// Builds new CCard objects with the same Value and Index under GameCode.TIEN_LEN_MIEN_NAM, in
    /// the same order. Callers remove found groups from the copy while the input list keeps its
    /// cards.
    /// </summary>
    private static List<CCard> cloneCards(List<CCard> cards)
    {
        List<CCard> cloned_cards = new List<CCard>();
        foreach (CCard card in cards)
        {
            CCard cloned_card = new CCard(GameCode.TIEN_LEN_MIEN_NAM, card.Value, card.Index);
            cloned_cards.Add(cloned_card);
        }
        return cloned_cards;
    }

    /// <summary>
    /// Decides whether player_cards may be played onto board_cards. An empty board accepts any
    /// recognised combination. Otherwise, the same type and the same card count win when the
    /// player's highest card has a Value at least equal to the board's highest. A different type
    /// wins only as one of the listed combinations against a single two, a pair of twos, a
    /// three-pair run, a four of a kind or a double four of a kind. Any other mix returns false.
    /// </summary>
    public static bool canGambleCards(List<CCard> board_cards, List<CCard> player_cards)
    {
        // Sorting makes the last card the player's highest, which the comparison below reads.
        Utils.Sort(ref player_cards, card => card.Value, Utils.Dir.ASCENDING);
        TlmnCardType cards_type = getCardsType(player_cards);
        if (board_cards == null || board_cards.Count == 0)
        {
            return cards_type != TlmnCardType.NONE;
        }
        TlmnCardType board_cards_type = getCardsType(board_cards);
        if (cards_type == TlmnCardType.NONE)
            return false;
        int player_card_count = player_cards.Count;
        int board_card_count = board_cards.Count;
        CCard max_player_card = player_cards[player_card_count - 1];
        // The board's highest card is taken as its last card, so board_cards must already be in
        // ascending Value order.
        CCard max_board_card = board_cards[board_card_count - 1];
        if (cards_type == board_cards_type && player_card_count == board_card_count)
        {
            // Only the top cards are compared, so of two straights of equal length, the one ending
            // in the higher-Value card wins whatever its lower cards are.
            return max_player_card.Value >= max_board_card.Value;
        }
        else if (board_cards_type == TlmnCardType.ONE_CARD && max_board_card.Rank == CardRank.TWO)
        {
            // A single two is beaten by a four of a kind or by a three-pair or four-pair run.
            return cards_type == TlmnCardType.FOUR_OF_KIND || cards_type == TlmnCardType.THREE_STRAIGHT_PAIR || cards_type == TlmnCardType.FOUR_STRAIGHT_PAIR;
        }
        else if (board_cards_type == TlmnCardType.PAIR && max_board_card.Rank == CardRank.TWO)
        {
            // A pair of twos is beaten by a double four of a kind, a four-pair run or a four of a
            // kind, but not by a three-pair run.
            return cards_type == TlmnCardType.DOUBLE_FOUR_OF_KIND || cards_type == TlmnCardType.FOUR_STRAIGHT_PAIR || cards_type == TlmnCardType.FOUR_OF_KIND;
        }
        else if (board_cards_type == TlmnCardType.THREE_STRAIGHT_PAIR)
        {
            // A three-pair run that was not beaten as a same-size run falls only to a four of a
            // kind or a four-pair run.
            return cards_type == TlmnCardType.FOUR_OF_KIND || cards_type == TlmnCardType.FOUR_STRAIGHT_PAIR;
        }
        else if (board_cards_type == TlmnCardType.FOUR_OF_KIND)
        {
            return cards_type == TlmnCardType.FOUR_STRAIGHT_PAIR;
        }
        else if (board_cards_type == TlmnCardType.DOUBLE_FOUR_OF_KIND)
        {
            return cards_type == TlmnCardType.DOUBLE_FOUR_OF_KIND;
        }
        return false;
    }

    /// <summary>
    /// Suggests a play from the hand against the board, or returns null. gamble_order lists the
    /// types to try: every lead type when the board is empty, otherwise types chosen by the board's
    /// type. For each type, a fresh clone of the hand is searched. The lowest group is tested, and
    /// if it fails it is removed and the next group is found, so groups are tried from low to high.
    /// When selected_card is given, the group must contain that card's rank and is changed to hold
    /// the exact card.
    /// </summary>
    public static List<CCard> getCardsCanGamble(List<CCard> board_cards, List<CCard> player_cards, CCard selected_card = null)
    {
        Utils.Sort(ref player_cards, card => card.Value, Utils.Dir.ASCENDING);
        List<TlmnCardType> gamble_order = new List<TlmnCardType>();
        TlmnCardType board_cards_type = TlmnCardType.NONE;
        CCard max_board_card = null;
        // With an empty board, board_cards_type stays NONE and no branch below matches, so this
        // list is the whole order.
        if (board_cards == null || board_cards.Count == 0)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.STRAIGHT);
            gamble_order.Add(TlmnCardType.THREE_OF_KIND);
            gamble_order.Add(TlmnCardType.PAIR);
            gamble_order.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
        }
        else
        {
            board_cards_type = getCardsType(board_cards);
            // The last board card is read as the highest, which assumes the board is sorted by
            // Value.
            max_board_card = board_cards[board_cards.Count - 1];
        }
        if (board_cards_type == TlmnCardType.FOUR_STRAIGHT_PAIR)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
        }
        else if (board_cards_type == TlmnCardType.FOUR_OF_KIND)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.THREE_STRAIGHT_PAIR)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.PAIR && max_board_card.Rank == CardRank.TWO)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.PAIR);
        }
        else if (board_cards_type == TlmnCardType.DOUBLE_FOUR_OF_KIND)
        {
            gamble_order.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.ONE_CARD && max_board_card.Rank == CardRank.TWO)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.ONE_CARD);
        }
        else if (board_cards_type == TlmnCardType.STRAIGHT)
        {
            gamble_order.Add(TlmnCardType.STRAIGHT);
        }
        else if (board_cards_type == TlmnCardType.THREE_OF_KIND)
        {
            gamble_order.Add(TlmnCardType.THREE_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.PAIR)
        {
            gamble_order.Add(TlmnCardType.PAIR);
        }
        else if (board_cards_type == TlmnCardType.ONE_CARD)
        {
            gamble_order.Add(TlmnCardType.ONE_CARD);
        }
        foreach (TlmnCardType type in gamble_order)
        {
            bool checked_cards = false;
            // Each type starts from a full copy of the hand, so groups removed while searching one
            // type do not hide cards from the next type.
            List<CCard> cloned_cards = cloneCards(player_cards);
            while (!checked_cards)
            {
                // Groups come from the clone, so the lists returned below hold cloned CCard
                // objects.
                List<CCard> list_by_type = getCardsByType(type, cloned_cards);
                if (list_by_type == null || list_by_type.Count == 0)
                {
                    checked_cards = true;
                    break;
                }
                // Non-straight groups are tested as found, because their size is fixed by the
                // type.
                if (type == TlmnCardType.DOUBLE_FOUR_OF_KIND || type == TlmnCardType.THREE_STRAIGHT_PAIR || type == TlmnCardType.FOUR_OF_KIND || type == TlmnCardType.THREE_OF_KIND || type == TlmnCardType.PAIR || type == TlmnCardType.ONE_CARD)
                {
                    if (canGambleCards(board_cards, list_by_type))
                    {
                        if (selected_card == null)
                        {
                            return list_by_type;
                        }
                        else
                        {
                            // The group must contain a card of the selected rank. If it does not,
                            // the group is dropped and the next group of this type is tried.
                            CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Rank == selected_card.Rank);
                            int index = list_by_type.IndexOf(selected_gamble_card);
                            if (selected_gamble_card != null)
                            {
                                CCard is_same_value = list_by_type.FirstOrDefault(c => c.Value == selected_card.Value);
                                // If the group holds the rank but a different card of it, that
                                // card is swapped for the clone of the selected card. For example,
                                // a pair 5♣ 5♦ with 5♥ selected becomes 5♥ 5♦, so the suggestion
                                // includes what the player picked.
                                if (is_same_value == null)
                                {
                                    CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == selected_card.Value);
                                    list_by_type[index] = change_value;
                                }
                                return list_by_type;
                            }
                        }
                    }
                }
                else if (type == TlmnCardType.STRAIGHT)
                {
                    // Without a selected card, the run keeps its highest cards: lowest cards are
                    // dropped from the front until the run is as long as the board. A run of five
                    // against a three-card board keeps its top three.
                    if (selected_card == null)
                    {
                        if (board_cards != null && board_cards.Count > 0)
                        {
                            while (list_by_type.Count > board_cards.Count)
                            {
                                list_by_type.RemoveAt(0);
                            }
                        }
                        if (canGambleCards(board_cards, list_by_type))
                        {
                            return list_by_type;
                        }
                    }
                    else if (board_cards == null || board_cards.Count == 0)
                    {
                        for (int i = 0; i < list_by_type.Count; i++)
                        {
                            if (list_by_type[i].Rank == selected_card.Rank)
                            {
                                if (list_by_type[i].Value != selected_card.Value)
                                {
                                    CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == selected_card.Value);
                                    list_by_type[i] = change_value;
                                }
                                return list_by_type;
                            }
                        }
                    }
                    else if (list_by_type.Count >= board_cards.Count)
                    {
                        int index = -1;
                        for (int i = 0; i < list_by_type.Count; i++)
                        {
                            if (list_by_type[i].Rank == selected_card.Rank)
                            {
                                index = i;
                                if (list_by_type[i].Value != selected_card.Value)
                                {
                                    CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == selected_card.Value);
                                    list_by_type[i] = change_value;
                                }
                                break;
                            }
                        }
                        if (index >= 0)
                        {
                            List<CCard> sub_list = new List<CCard>();
                            // Starts up to board.Count - list.Count + index places before the
                            // selected card, so the window begins at the selected card and shifts
                            // back only when too few cards follow it. With a five-card run and a
                            // three-card board, a selection at index 1 gives a start of -1, so the
                            // window is indices 1 to 3. A selection at index 4 gives a start of 2,
                            // so indices 2 and 3 are taken, then 4.
                            for (int i = board_cards.Count - list_by_type.Count + index; i > 0; i--)
                            {
                                // Stops before reading below index 0.
                                if (index - i < 0)
                                    break;
                                sub_list.Add(list_by_type[index - i]);
                            }
                            for (int i = index; i < list_by_type.Count; i++)
                            {
                                sub_list.Add(list_by_type[i]);
                                // Stops once the window reaches the board's size.
                                if (sub_list.Count == board_cards.Count)
                                    break;
                            }
                            if (canGambleCards(board_cards, sub_list))
                            {
                                return sub_list;
                            }
                        }
                    }
                }


                // Removing the tested group from the clone lets the next getCardsByType call find
                // the next group of the same type. Matching by Value finds the clone's own object.
                foreach (CCard card in list_by_type)
                {
                    CCard card2 = cloned_cards.FirstOrDefault(c => c.Value == card.Value);
                    cloned_cards.Remove(card2);
                }
                // An emptied clone ends this type's search.
                if (cloned_cards == null || cloned_cards.Count == 0)
                {
                    checked_cards = true;
                    break;
                }

            }
        }
        // Reached when no type in gamble_order produced a playable group.
        return null;
    }

    /// <summary>
    /// Suggests a lead, with no board, that includes the cards the player has selected. The
    /// selection decides which types are searched. If all selected cards share one rank, four of a
    /// kind, three of a kind and pair are searched. If the first four share a rank and more cards
    /// follow, double four of a kind is searched. Anything else searches three-pair run, then
    /// straight. For each type, the lowest group of a fresh clone is checked for the selection, and
    /// a group lacking it is removed so the next group can be tried. For example, selecting two
    /// fives while holding all four returns the four fives, because FOUR_OF_KIND is tried first.
    /// </summary>
    public static List<CCard> getCardsCanGamble2(List<CCard> player_cards, List<CCard> selected_cards, CCard last_selected_card)
    {
        Utils.Sort(ref player_cards, card => card.Value, Utils.Dir.ASCENDING);
        List<TlmnCardType> types = new List<TlmnCardType>();
        bool same_number = true;
        bool is_quad_pair = false;
        // The loop stops at the first card whose rank differs from the first card's, or at the
        // fifth card. Selecting one card or none leaves same_number true.
        for (int i = 1; i < selected_cards.Count; i++)
        {
            if (selected_cards[i].Rank != selected_cards[0].Rank || i > 3)
            {
                same_number = false;
                // i only exceeds 3 when the first four cards matched, so a fifth card selects the
                // double four of a kind search.
                if (i > 3)
                {
                    is_quad_pair = true;
                }
                break;
            }
        }
        if (same_number)
        {
            types.Add(TlmnCardType.FOUR_OF_KIND);
            types.Add(TlmnCardType.THREE_OF_KIND);
            types.Add(TlmnCardType.PAIR);
        }
        else if (is_quad_pair)
        {
            types.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
        }
        else
        {
            types.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            types.Add(TlmnCardType.STRAIGHT);
        }

        foreach (var type in types)
        {
            bool checked_cards = false;
            List<CCard> cloned_cards = cloneCards(player_cards);
            while (!checked_cards)
            {
                List<CCard> list_by_type = getCardsByType(type, cloned_cards);
                if (list_by_type == null || list_by_type.Count == 0)
                {
                    checked_cards = true;
                    break;
                }
                if (!checked_cards)
                {
                    // A group that is not a valid lead ends the whole call with null, not just the
                    // search for this group.
                    if (!canGambleCards(null, list_by_type))
                    {
                        return null;
                    }
                    bool can_gamble = true;
                    foreach (CCard selected_card in selected_cards)
                    {
                        // For a one-rank selection, the group must hold each selected card
                        // exactly.
                        if (same_number)
                        {
                            CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Value == selected_card.Value);
                            if (selected_gamble_card == null)
                            {
                                can_gamble = false;
                            }
                        }
                        else
                        {
                            // For a mixed selection, only the rank must be present. A different
                            // card of that rank is swapped for the selected one.
                            CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Rank == selected_card.Rank);
                            if (selected_gamble_card == null)
                            {
                                can_gamble = false;
                            }
                            else
                            {
                                CCard is_same_value = list_by_type.FirstOrDefault(c => c.Value == selected_card.Value);
                                if (is_same_value == null)
                                {
                                    CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == selected_card.Value);
                                    int index = list_by_type.IndexOf(selected_gamble_card);
                                    list_by_type[index] = change_value;
                                }
                            }
                        }
                    }
                    // last_selected_card is checked the same way, so it must be non-null on this
                    // path.
                    if (!same_number)
                    {
                        CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Rank == last_selected_card.Rank);
                        if (selected_gamble_card == null)
                        {
                            can_gamble = false;
                        }
                        else
                        {
                            CCard is_same_value = list_by_type.FirstOrDefault(c => c.Value == last_selected_card.Value);
                            if (is_same_value == null)
                            {
                                CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == last_selected_card.Value);
                                int index = list_by_type.IndexOf(selected_gamble_card);
                                list_by_type[index] = change_value;
                            }
                        }
                    }
                    // can_gamble stays true only if every check above passed.
                    if (can_gamble)
                    {
                        return list_by_type;
                    }
                    // Otherwise the group is removed from the clone and the next group of this
                    // type is tried.
                    foreach (CCard card in list_by_type)
                    {
                        CCard card2 = cloned_cards.FirstOrDefault(c => c.Value == card.Value);
                        cloned_cards.Remove(card2);
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Joins the two searches above. The selection gives candidate types as in getCardsCanGamble2,
    /// the board gives allowed types as in getCardsCanGamble, and only types in both lists are
    /// searched, in the selection's order. Non-straight groups must beat the board and contain the
    /// selection. Straights must contain the last selected card's rank, and against a board only a
    /// window of the board's length can be returned.
    /// </summary>
    public static List<CCard> getCardsCanGamble3(List<CCard> board_cards, List<CCard> player_cards, List<CCard> selected_cards, CCard last_selected_card)
    {
        Utils.Sort(ref player_cards, card => card.Value, Utils.Dir.ASCENDING);
        List<TlmnCardType> selected_cards_types = new List<TlmnCardType>();
        bool same_number = true;
        bool is_quad_pair = false;
        for (int i = 1; i < selected_cards.Count; i++)
        {
            if (selected_cards[i].Rank != selected_cards[0].Rank || i > 3)
            {
                same_number = false;
                if (i > 3)
                {
                    is_quad_pair = true;
                }
                break;
            }
        }
        if (same_number)
        {
            selected_cards_types.Add(TlmnCardType.FOUR_OF_KIND);
            selected_cards_types.Add(TlmnCardType.THREE_OF_KIND);
            selected_cards_types.Add(TlmnCardType.PAIR);
        }
        else if (is_quad_pair)
        {
            selected_cards_types.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
        }
        else
        {
            selected_cards_types.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            selected_cards_types.Add(TlmnCardType.STRAIGHT);
        }

        TlmnCardType board_cards_type = TlmnCardType.NONE;
        CCard max_board_card = null;
        List<TlmnCardType> gamble_order = new List<TlmnCardType>();
        if (board_cards == null || board_cards.Count == 0)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.STRAIGHT);
            gamble_order.Add(TlmnCardType.THREE_OF_KIND);
            gamble_order.Add(TlmnCardType.PAIR);
            gamble_order.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
        }
        else
        {
            board_cards_type = getCardsType(board_cards);
            max_board_card = board_cards[board_cards.Count - 1];
        }
        if (board_cards_type == TlmnCardType.FOUR_STRAIGHT_PAIR)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
        }
        else if (board_cards_type == TlmnCardType.FOUR_OF_KIND)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.THREE_STRAIGHT_PAIR)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.PAIR && max_board_card.Rank == CardRank.TWO)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.PAIR);
        }
        else if (board_cards_type == TlmnCardType.DOUBLE_FOUR_OF_KIND)
        {
            gamble_order.Add(TlmnCardType.DOUBLE_FOUR_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.ONE_CARD && max_board_card.Rank == CardRank.TWO)
        {
            gamble_order.Add(TlmnCardType.THREE_STRAIGHT_PAIR);
            gamble_order.Add(TlmnCardType.FOUR_OF_KIND);
            gamble_order.Add(TlmnCardType.ONE_CARD);
        }
        else if (board_cards_type == TlmnCardType.STRAIGHT)
        {
            gamble_order.Add(TlmnCardType.STRAIGHT);
        }
        else if (board_cards_type == TlmnCardType.THREE_OF_KIND)
        {
            gamble_order.Add(TlmnCardType.THREE_OF_KIND);
        }
        else if (board_cards_type == TlmnCardType.PAIR)
        {
            gamble_order.Add(TlmnCardType.PAIR);
        }
        else if (board_cards_type == TlmnCardType.ONE_CARD)
        {
            gamble_order.Add(TlmnCardType.ONE_CARD);
        }

        List<TlmnCardType> coloected_types = new List<TlmnCardType>();
        foreach (var type in selected_cards_types)
        {
            // Keeps the selection's order, so for a mixed selection on an empty board the
            // three-pair run is tried before the straight.
            if (gamble_order.Contains(type))
            {
                coloected_types.Add(type);
            }
        }
        foreach (TlmnCardType type in coloected_types)
        {
            bool checked_cards = false;
            List<CCard> cloned_cards = cloneCards(player_cards);
            while (!checked_cards)
            {
                List<CCard> list_by_type = getCardsByType(type, cloned_cards);
                if (list_by_type == null || list_by_type.Count == 0)
                {
                    checked_cards = true;
                    break;
                }
                if (!checked_cards)
                {
                    bool can_gamble = true;
                    if (type != TlmnCardType.STRAIGHT)
                    {
                        // Unlike getCardsCanGamble2, a group that fails against the board only
                        // clears can_gamble, so later groups are still tried.
                        if (!canGambleCards(board_cards, list_by_type))
                        {
                            can_gamble = false;
                        }
                        foreach (CCard selected_card in selected_cards)
                        {
                            if (same_number)
                            {
                                CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Value == selected_card.Value);
                                if (selected_gamble_card == null)
                                {
                                    can_gamble = false;
                                }
                            }
                            else
                            {
                                CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Rank == selected_card.Rank);
                                if (selected_gamble_card == null)
                                {
                                    can_gamble = false;
                                }
                                else
                                {
                                    CCard is_same_value = list_by_type.FirstOrDefault(c => c.Value == selected_card.Value);
                                    if (is_same_value == null)
                                    {
                                        CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == selected_card.Value);
                                        int index = list_by_type.IndexOf(selected_gamble_card);
                                        list_by_type[index] = change_value;
                                    }
                                }
                            }
                        }
                        if (!same_number)
                        {
                            CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Rank == last_selected_card.Rank);
                            if (selected_gamble_card == null)
                            {
                                can_gamble = false;
                            }
                            else
                            {
                                CCard is_same_value = list_by_type.FirstOrDefault(c => c.Value == last_selected_card.Value);
                                if (is_same_value == null)
                                {
                                    CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == last_selected_card.Value);
                                    int index = list_by_type.IndexOf(selected_gamble_card);
                                    list_by_type[index] = change_value;
                                }
                            }
                        }
                    }
                    else
                    {
                        // STRAIGHT is a candidate only for mixed selections, so same_number is
                        // false here. Only the last selected card's rank is required, not every
                        // selected card.
                        if (!same_number)
                        {
                            CCard selected_gamble_card = list_by_type.FirstOrDefault(c => c.Rank == last_selected_card.Rank);
                            if (selected_gamble_card == null)
                            {
                                can_gamble = false;
                            }
                            else
                            {
                                CCard is_same_value = list_by_type.FirstOrDefault(c => c.Value == last_selected_card.Value);
                                if (is_same_value == null)
                                {
                                    CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == last_selected_card.Value);
                                    int index = list_by_type.IndexOf(selected_gamble_card);
                                    list_by_type[index] = change_value;
                                }
                            }
                        }
                        // The window is built as in getCardsCanGamble: it starts at the last
                        // selected card and shifts back when fewer than board-length cards follow.
                        if (board_cards != null && board_cards.Count > 0 && list_by_type.Count >= board_cards.Count)
                        {
                            int index = -1;
                            for (int i = 0; i < list_by_type.Count; i++)
                            {
                                if (list_by_type[i].Rank == last_selected_card.Rank)
                                {
                                    index = i;
                                    if (list_by_type[i].Value != last_selected_card.Value)
                                    {
                                        CCard change_value = cloned_cards.FirstOrDefault(c => c.Value == last_selected_card.Value);
                                        list_by_type[i] = change_value;
                                    }
                                    break;
                                }
                            }
                            if (index >= 0)
                            {
                                List<CCard> sub_list = new List<CCard>();
                                for (int i = board_cards.Count - list_by_type.Count + index; i > 0; i--)
                                {
                                    if (index - i < 0)
                                        break;
                                    sub_list.Add(list_by_type[index - i]);
                                }
                                for (int i = index; i < list_by_type.Count; i++)
                                {
                                    sub_list.Add(list_by_type[i]);
                                    if (sub_list.Count == board_cards.Count)
                                        break;
                                }
                                // The window is returned only if it beats the board. Otherwise the
                                // run is removed below and the next run is tried.
                                if (canGambleCards(board_cards, sub_list))
                                {
                                    return sub_list;
                                }
                            }
                        }
                        // On a board, only a window that beats it is played.
                        if (board_cards != null && board_cards.Count > 0)
                            can_gamble = false;
                    }
                    // On an empty board, a run holding the last selected rank is returned whole.
                    if (can_gamble)
                    {
                        return list_by_type;
                    }
                    // Removing the group from the clone lets the next search find the next group
                    // of this type.
                    foreach (CCard card in list_by_type)
                    {
                        CCard card2 = cloned_cards.FirstOrDefault(c => c.Value == card.Value);
                        cloned_cards.Remove(card2);
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Reports whether the hand matches any of several whole-hand patterns, checked in turn: four
    /// twos, at least twelve cards from one colour group, every card a different rank, six paired
    /// ranks, or five paired ranks that form a straight.
    /// </summary>
    public static bool canGambleAllCards(List<CCard> cards, bool first_match)
    {
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        //all 2
        int count2 = 0;
        foreach (CCard card in cards)
        {
            if (card.Rank == CardRank.TWO)
            {
                count2++;
            }
        }
        // All four twos return true at once, before any other pattern is checked.
        if (count2 == 4)
        {
            return true;
        }

        int red = 0;
        int black = 0;
        // Clubs and spades count as black, and diamonds and hearts as red.
        foreach (CCard card in cards)
        {
            if (card.Suit == CardSuit.CLUB || card.Suit == CardSuit.SPADE)
            {
                black++;
            }
            else if (card.Suit == CardSuit.DIAMOND || card.Suit == CardSuit.HEART)
            {
                red++;
            }
        }
        // Twelve or more cards of either group are enough; the hand need not be all one colour.
        if (red >= 12 || black >= 12)
            return true;

        // Removes every later card of a rank already seen. If nothing was removed, every card had
        // a different rank.
        List<CCard> cloned_cards = cloneCards(cards);
        for (int i = 0; i < cloned_cards.Count; i++)
        {
            int j = i + 1;
            while (j < cloned_cards.Count)
            {
                if (cloned_cards[j].Rank == cloned_cards[i].Rank)
                {
                    cloned_cards.RemoveAt(j);
                }
                else
                {
                    j++;
                }
            }
        }
        if (cloned_cards.Count == cards.Count)
            return true;

        // This second pass on a fresh copy keeps one card per rank that appears at least twice, as
        // the three-pair search in getCardsByType does. A rank held three or four times still
        // counts once.
        cloned_cards = cloneCards(cards);
        for (int i = 0; i < cloned_cards.Count;)
        {
            int j = i + 1;
            bool is_pair = false;
            while (j < cloned_cards.Count)
            {
                if (cloned_cards[j].Rank == cloned_cards[i].Rank)
                {
                    cloned_cards.RemoveAt(j);
                    is_pair = true;
                }
                else
                {
                    j++;
                }
            }
            if (is_pair)
                i++;
            else
            {
                cloned_cards.RemoveAt(i);
            }
        }
        // Six paired ranks are enough, whatever those ranks are.
        if (cloned_cards.Count == 6)
            return true;
        // Five paired ranks pass only if they are consecutive. The copy is still in Value order,
        // which getCardsType needs, and it returns STRAIGHT when one run covers all five cards, as
        // with pairs of 3 through 7.
        if (cloned_cards.Count == 5)
        {
            if (getCardsType(cloned_cards) == TlmnCardType.STRAIGHT)
                return true;
        }

        return false;
    }
}
