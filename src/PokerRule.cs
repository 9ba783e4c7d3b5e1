/*
 * Finds the best five-card poker hand from a player's cards plus board cards. getBestCardsValue
 * tries hand shapes from strongest to weakest, calling getCardsByType on a fresh copy from
 * cloneCards for each shape. Where the found cards allow, it upgrades to full house, two pair or
 * straight flush, then fills BestCards up to five with the highest remaining cards by Value. The
 * search depends on PokerCardType values rising with hand strength, because the loop stops once a
 * tried type is below the type already found.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class PokerRule {
    /// <summary>
    /// Builds new CCard objects from each card's Value and Index, so sorting and removing on the
    /// copy leave the pooled list as it was.
    /// </summary>
    static List<CCard> cloneCards(List<CCard> cards)
    {
        List<CCard> res = new List<CCard>();
        foreach (CCard card in cards)
        {
            CCard tmp = new CCard(GameCode.POKER, card.Value, card.Index);
            res.Add(tmp);
        }
        return res;
    }

	/// <summary>
	/// Null lists count as empty. With no cards at all every shape fails, and the result is NONE
	/// with an empty BestCards.
	/// </summary>
	public static PokerValue getBestCardsValue(List<CCard> player_cards, List<CCard> board_cards)
	{
		PokerValue value = new PokerValue ();
		List<CCard> cards = new List<CCard>();
		if (player_cards != null) {
			foreach (CCard card in player_cards) {
				cards.Add (card);
			}
		}
		if (board_cards != null) {
			foreach (CCard card in board_cards) {
				cards.Add (card);		
			}
		}

		// FULL_HOUSE, TWO_PAIR and STRAIGHT_FLUSH are never searched for directly; they are
		// reached by upgrading THREE_OF_KIND, ONE_PAIR and FLUSH. STRAIGHT is the ace-anchored
		// check, and STRAIGHT_2 is the general run check.
		List<PokerCardType> arr = new List<PokerCardType>{PokerCardType.FOUR_OF_KIND, PokerCardType.FLUSH, PokerCardType.STRAIGHT, 
			PokerCardType.STRAIGHT_2, PokerCardType.THREE_OF_KIND, PokerCardType.ONE_PAIR, PokerCardType.HIGH_CARD};
		foreach (PokerCardType type in arr)
		{
			// Once a hand is found, weaker shapes are skipped. A triple without a pair leaves Type
			// at THREE_OF_KIND, so the loop stops when it reaches ONE_PAIR.
			if (type < value.Type)
				break;

            List<CCard> clone_cards = cloneCards(cards);
            if (type == PokerCardType.THREE_OF_KIND)
			{
                List<CCard> three_of_cards = getCardsByType(type, clone_cards);

				if (three_of_cards == null || three_of_cards.Count == 0)
					continue;
				value.Type = type;
				foreach(CCard card in three_of_cards)
				{
					value.BestCards.Add(card);
				}
						
				// The triple is removed from the working copy, matched by Value, so the pair
				// search that follows cannot reuse those cards.
				foreach(CCard card in three_of_cards)
				{
                    CCard tmp = clone_cards.FirstOrDefault(c => c.Value == card.Value);
                    clone_cards.Remove(tmp);
				}
						
				if (clone_cards == null || clone_cards.Count == 0)
					continue;
                // A pair among the leftovers makes a full house, and its cards are appended after
                // the triple. With K K K 4 4 9 2, BestCards becomes K K K 4 4.
                three_of_cards = getCardsByType(PokerCardType.ONE_PAIR, clone_cards);
				if (three_of_cards == null || three_of_cards.Count == 0)
					continue;
				value.Type = PokerCardType.FULL_HOUSE;
				foreach(CCard card in three_of_cards)
				{
					value.BestCards.Add(card);
				}
			}
			else if (type == PokerCardType.ONE_PAIR)
			{
				// Takes the highest pair (getCardsByType sorts by Value, descending), removes it,
				// and looks again. It stops at the second pair with TWO_PAIR: from Q Q 7 7 3 3 A
				// it keeps QQ and 77, and the last slot is filled later.
				List<CCard> one_pair_list = new List<CCard>();
				bool escape = false;
                while (!escape)
				{
                    List<CCard> one_pair_cards = getCardsByType(type, clone_cards);
					if (one_pair_cards == null || one_pair_cards.Count == 0)
                    {
                        escape = true;
                        break;
                    }
					value.Type = PokerCardType.ONE_PAIR;
					one_pair_list.Add(one_pair_cards[0]);
					one_pair_list.Add(one_pair_cards[1]);
					foreach (CCard card in one_pair_cards)
					{
						value.BestCards.Add(card);
					}

					if (one_pair_list.Count == 4)
                    {
 						value.Type = PokerCardType.TWO_PAIR;
                        escape = true;
                    }
						
					foreach (CCard card in one_pair_cards)
					{
                        CCard tmp = clone_cards.FirstOrDefault(c => c.Value == card.Value);
                        clone_cards.Remove(tmp);
					}
						
					
						
					if (clone_cards == null || clone_cards.Count == 0)
                    {
                        escape = true;
                        break;
                    }
				}

			}
			else
			{
                // Covers FOUR_OF_KIND, FLUSH, STRAIGHT, STRAIGHT_2 and HIGH_CARD. Whatever
                // getCardsByType returns becomes the best cards.
                List<CCard> special_cards = getCardsByType(type, clone_cards);
				if (special_cards == null || special_cards.Count == 0)
					continue;
				value.Type = type;
				foreach(CCard card in special_cards)
				{
					value.BestCards.Add(card);
				}

				if (type == PokerCardType.FLUSH)
				{
					// Both straight tests run on every card of the flush suit, so either straight
					// shape inside the flush makes a straight flush.
					List<CCard> suit_cards = clone_cards.Where(c => c.Suit == special_cards[0].Suit).ToList();
					// Only Type is raised to STRAIGHT_FLUSH; BestCards still holds the five flush
					// cards found above.
					List<CCard> tmp_str = getCardsByType(PokerCardType.STRAIGHT, suit_cards);
					if (tmp_str != null && tmp_str.Count > 0)
						value.Type = PokerCardType.STRAIGHT_FLUSH;
					
					tmp_str = getCardsByType(PokerCardType.STRAIGHT_2, suit_cards);
					if (tmp_str != null && tmp_str.Count > 0)
						value.Type = PokerCardType.STRAIGHT_FLUSH;
				}
				else if (type == PokerCardType.STRAIGHT_2)
					value.Type = PokerCardType.STRAIGHT;
			}
			
		}

		// Removes the chosen cards from the full pool by Value so they are not added again as
		// kickers.
		foreach (CCard best_card in value.BestCards)
		{
			CCard tmp = cards.FirstOrDefault(c => c.Value == best_card.Value);
			cards.Remove(tmp);
		}

		// Kickers are added highest Value first. A single pair from seven cards gets its three
		// highest leftovers, while two hole cards alone can leave BestCards under five.
		Utils.Sort<int, CCard> (ref cards, card => card.Value, Utils.Dir.DECENDING);

		while (value.BestCards.Count < 5 && cards.Count > 0)
		{
			CCard card = cards[0];
			value.BestCards.Add(card);
			cards.RemoveAt(0);
		}
		return value;
	}

	public static void sortCardsValue(ref List<CCard> cards, Utils.Dir direction = Utils.Dir.ASCENDING)
	{
		Utils.Sort<int, CCard>(ref cards, card=>card.Value, direction);
	}

	public static void sortCardsRank(ref List<CCard> cards, Utils.Dir direction = Utils.Dir.ASCENDING)
	{
		Utils.Sort<CardRank, CCard>(ref cards, card=>card.Rank, direction);
	}

    /// <summary>
    /// Returns the matching cards, or null when the list is too short or no match exists. A match
    /// is never returned as an empty list.
    /// </summary>
    public static List<CCard> getCardsByType(PokerCardType type, List<CCard> cards)
	{
		List<CCard> res = new List<CCard>();
		if (type == PokerCardType.FOUR_OF_KIND)
		{
			if (cards.Count < 4)
				return null;
			sortCardsValue(ref cards);
			// After an ascending sort by Value, a four of a kind is four consecutive cards whose
			// first and last share a rank. The lowest such group wins.
			for(int i = 0; i < cards.Count - 3; i++)
			{
				if (cards[i].Rank == cards[i+3].Rank)
				{
					res.Add(cards[i]);
					res.Add(cards[i+1]);
					res.Add(cards[i+2]);
					res.Add(cards[i+3]);
					return res;
				}
			}
		}
		else if (type == PokerCardType.FLUSH)
		{
			if (cards.Count < 5)
				return null;
			sortCardsValue(ref cards);
			// From each start card it gathers every later card of the same suit and keeps the last
			// five of them. Six hearts drop the lowest heart, and only start indexes up to Count-5
			// are tried.
			for(int i = 0; i < cards.Count - 4; i++)
			{
				res = new List<CCard>();
				res.Add(cards[i]);

				CardSuit curSuit = cards[i].Suit;
				for(int j = i+1; j < cards.Count; j++)
				{
					if (cards[j].Suit == curSuit)
						res.Add(cards[j]);
				}
				while(res.Count > 5)
					res.RemoveAt(0);
				if (res.Count == 5)
					return res;
			}
		}
		else if (type == PokerCardType.STRAIGHT)
		{
			if (cards.Count < 5)
				return null;
			sortCardsValue(ref cards);

			// Only a straight containing an ace qualifies: the highest-Value card must be an ACE.
			// A KING directly after the ace is taken, a TEN ends the scan, and other cards are
			// kept only when exactly one rank below the last kept. A K Q J 10 gives five cards,
			// while A K 10 stops at three and returns null.
			if (cards[cards.Count - 1].Rank != CardRank.ACE)
				return null;

			res = new List<CCard>();

			if (cards[cards.Count-1].Rank == CardRank.ACE)
				res.Add(cards[cards.Count-1]);
			else
				return null;

			for(int i = cards.Count - 2; i >= 0; i--)
			{
				if (res.Count == 1 && cards[i].Rank == CardRank.KING)
					res.Add(cards[i]);
				else
				{
					//TH: 10 J Q K A
					if (cards[i].Rank == CardRank.TEN)
					{
						res.Add(cards[i]);
						break;
					}
					//TH: 2 3 4 5 6
					else if (cards[i].Rank == res[res.Count - 1].Rank - 1)
						res.Add(cards[i]);
					else
						continue;
				}
			}
			
			if (res.Count < 5)
				return null;
			
			while(res.Count > 5)
				res.RemoveAt(res.Count - 1);
			if (res.Count == 5)
				return res;
			else
				return null;
		}
		else if (type == PokerCardType.STRAIGHT_2)
		{
			if (cards.Count < 5)
				return null;
			// From each start rank it chains cards exactly one rank higher, skipping duplicates,
			// and keeps the top five of a longer run. Ranks 3 4 5 6 7 8 keep 4 through 8.
			Utils.Sort<CardRank, CCard>(ref cards, card => card.Rank, Utils.Dir.ASCENDING);
			
			for(int i = 0; i < cards.Count - 4; i++)
			{
				res = new List<CCard>();
				res.Add(cards[i]);

				CardRank curRank = cards[i].Rank;
				for(int j = i + 1; j < cards.Count; j++)
				{
					CCard card = cards[j];
					if (card.Rank == curRank + 1)
					{
						res.Add(card);
						curRank = card.Rank;
					}
				}
				while(res.Count > 5)
					res.RemoveAt(0);
				if (res.Count == 5)
					return res;
			}
			return null;
		}
		else if (type == PokerCardType.THREE_OF_KIND)
		{
			if (cards.Count < 3)
				return null;
			// A descending sort makes the highest triple the first one found. The pair and
			// high-card searches below sort the same way.
			Utils.Sort<int, CCard>(ref cards, card => card.Value, Utils.Dir.DECENDING);
			for(int i = 0; i < cards.Count - 2; i++)
			{
				if (cards[i].Rank == cards[i+2].Rank)
				{
					res.Add(cards[i]);
					res.Add(cards[i+1]);
					res.Add(cards[i+2]);
					return res;
				}
			}
		}
		else if (type == PokerCardType.ONE_PAIR)
		{
			if (cards.Count < 2)
				return null;
			Utils.Sort<int, CCard> (ref cards, card => card.Value, Utils.Dir.DECENDING);
			for(int i = 0; i < cards.Count - 1; i++)
			{
				if (cards[i].Rank == cards[i+1].Rank)
				{
					res.Add(cards[i]);
					res.Add(cards[i+1]);
					return res;
				}
			}
		}
		else if (type == PokerCardType.HIGH_CARD)
		{
			if (cards.Count < 1)
				return null;
			Utils.Sort<int, CCard>(ref cards, card => card.Value, Utils.Dir.DECENDING);
			res.Add (cards [0]);
			return res;
		}

		return null;
	}
}
