/*
 * Classifies a five-card mini poker hand. getTypeListCard sorts the cards and looks for equal
 * ranks to find pair-based hands. Only when no two ranks match does it ask isStraight and isFlush
 * for the remaining types. Start runs it on a fixed sample hand and logs the result.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MiniPokerRule : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Fixed sample hand, used only to log its classification at startup.
        List<CardMiniPoker> listCard = new List<CardMiniPoker>();
        CardMiniPoker card1 = new CardMiniPoker(0);
        CardMiniPoker card2 = new CardMiniPoker(36);
        CardMiniPoker card3 = new CardMiniPoker(40);
        CardMiniPoker card4 = new CardMiniPoker(44);
        CardMiniPoker card7 = new CardMiniPoker(48);
        listCard.Add(card1);
        listCard.Add(card2);
        listCard.Add(card3);
        listCard.Add(card4);
        listCard.Add(card7);

        Debug.Log(getTypeListCard(listCard) + "");
    }
    public TypeMiniPoker getTypeListCard(List<CardMiniPoker> cards)
    {
        // Fewer than five cards always classify as NONE.
        if(cards.Count < 5){
            return TypeMiniPoker.NONE;
        }
        //Sap xep gia tri theo thu tu A K Q J 10,9,8,7,6,5,4,3,2
        Utils.Sort(ref cards, card => card.Value, Utils.Dir.ASCENDING);

        var listCardKey = new List<CardRankMiniPoker>();
        // Records the rank of each adjacent equal pair in the sorted list, skipping the pair's
        // second card. Two equal entries in a row count as four of a kind.
        for (var i = 0; i < cards.Count - 1; i++)
        {
            if (cards[i].Rank == cards[i + 1].Rank)
            {
                listCardKey.Add(cards[i].Rank);
                i = i + 1;
            }
        }
        // Two recorded pairs of the same rank mean four of a kind. Otherwise a rank repeated two
        // places apart marks three of a kind, and with two pairs that makes a full house. For
        // example, sorted AAAKK records A and K, then matches cards 0 and 2.
        if(listCardKey.Count>0){
            if(listCardKey.Count>1){
                for(int i = 0; i < listCardKey.Count-1; i++){
                    if(listCardKey[i]==listCardKey[i+1]){
                        return TypeMiniPoker.FOUR_OF_KIND;
                    }
                }
                List<CardRankMiniPoker> listCovat = new List<CardRankMiniPoker>();
                for(int i = 0; i < cards.Count-2; i++){
                    if(cards[i].Rank == cards[i+2].Rank){
                        listCovat.Add(cards[i].Rank);
						return TypeMiniPoker.FULL_HOUSE;
                    }
                }
                return TypeMiniPoker.TWO_PAIR;
            }else{
                List<CardRankMiniPoker> listCovat = new List<CardRankMiniPoker>();
                for(int i = 0; i < cards.Count-2; i++){
                    if(cards[i].Rank == cards[i+2].Rank){
                        listCovat.Add(cards[i].Rank);
						return TypeMiniPoker.THREE_OF_KIND;
                    }
                }
                return TypeMiniPoker.ONE_PAIR;
            }
        }
     
        // Reached only when no two ranks match, so these checks always see five distinct ranks.
        var isStraight = this.isStraight(cards);
        var isFlush = this.isFlush(cards);
 
        if (isStraight && isFlush) {
            // A straight flush whose first sorted card is an ace is reported as its own type.
            if (cards[0].Rank == CardRankMiniPoker.ACE) {
				return TypeMiniPoker.STRAIGHT_FLUSH_ACE;
            }
			return TypeMiniPoker.STRAIGHT_FLUSH;
        } else if (isStraight && !isFlush) {
			return TypeMiniPoker.STRAIGHT;
        } else if (!isStraight && isFlush) {
			return TypeMiniPoker.FLUSH;
        } else {
			return TypeMiniPoker.HIGH_CARD;
        }
    }
    public bool isStraight(List<CardMiniPoker> cards)
    {
        // A hand that starts with an ace and ends with a king is a straight when the four cards
        // after the ace rise one rank at a time.
        if (cards[0].Rank == CardRankMiniPoker.ACE && cards[cards.Count - 1].Rank == CardRankMiniPoker.KING)
        {
            for (var i = 1; i < cards.Count - 1; i++)
            {
                if ((int)cards[i].Rank == (int)cards[i + 1].Rank - 1)
                {
                    if (i == cards.Count - 2)
                        return true;
                }
                else
                    return false;
            }
        }
        else
        {
            // Otherwise each rank must be exactly one below the next, so the run is consecutive in
            // the ascending order of the sorted cards.
            for (var i = 0; i < cards.Count - 1; i++)
            {
                if ((int)cards[i].Rank + 1 == (int)cards[i + 1].Rank)
                {
                    if (i == cards.Count - 2)
                        return true;
                }
                else
                    return false;
            }
        }


        return false;
    }
    public bool isFlush(List<CardMiniPoker> cards)
    {

        // True only when every adjacent pair shares a suit. A single card returns false because
        // the loop never runs.
        for (var i = 0; i < cards.Count - 1; i++)
        {
            if (cards[i].Suit == cards[i + 1].Suit)
            {
                if (i == cards.Count - 2)
                    return true;
            }
            else
                return false;
        }

        return false;
    }
}
