/*
 * Decodes a numeric card value into a rank and suit, with a different layout for each game. For
 * BA_CAY, value 100 is the diamond ace and other values count from 1 in blocks of nine per suit.
 * The other listed games give four consecutive values one rank, with value % 4 picking spade,
 * club, diamond or heart and a per-game offset on value / 4. SpriteName joins the configured
 * sprite names for the decoded rank and suit.
 */
using System;
using UnityEngine;

public class CCard
{
    /// <summary>
    /// A game_id not matched below leaves Rank and Suit at their enum defaults; Id and Color are
    /// not set here.
    /// </summary>
    public CCard(GameCode game_id, int value, int index = 0)
    {
        Value = value;
        this.Index = index;
        Selected = false;
		if (game_id == GameCode.BA_CAY) {
			// Value 100 is special-cased; every other value starts counting at 1.
			if (value == 100) {
				Rank = CardRank.ACE;
				Suit = CardSuit.DIAMOND;
			}
			else {
				// Example: value 10 gives rank (10-1)%9 = 0 and block (10-1)/9 = 1, so (CardRank)0
				// of clubs.
				Rank = (CardRank)((value - 1) % 9);
				int blockColor = (value - 1) / 9;
				if (blockColor == 0) {
					Suit = CardSuit.SPADE;
				}else if (blockColor == 1) {
					Suit = CardSuit.CLUB;
				} else if (blockColor == 2) {
					Suit = CardSuit.HEART;
				} else if (blockColor == 3) {
					Suit = CardSuit.DIAMOND;
				}
			}
		} else if (game_id == GameCode.TIEN_LEN_MIEN_NAM) {
			// Example: value 7 gives rank (7/4+2)%13 = 3 and suit 7%4 = 3, heart; here diamond
			// comes before heart, unlike BA_CAY.
			Rank = (CardRank)((value/4 + 2) % 13);
			int blockColor = value % 4;
			if (blockColor == 0)
			{
				Suit = CardSuit.SPADE;
			}
			else if (blockColor == 1)
			{
				Suit = CardSuit.CLUB;
			}
			else if (blockColor == 2)
			{
				Suit = CardSuit.DIAMOND;
			}
			else if (blockColor == 3)
			{
				Suit = CardSuit.HEART;
			}
		} else if (game_id == GameCode.SAM) {
				// Decoded exactly like TIEN_LEN_MIEN_NAM.
				Rank = (CardRank)((value/4 + 2) % 13);
				int blockColor = value % 4;
				if (blockColor == 0)
				{
					Suit = CardSuit.SPADE;
				}
				else if (blockColor == 1)
				{
					Suit = CardSuit.CLUB;
				}
				else if (blockColor == 2)
				{
					Suit = CardSuit.DIAMOND;
				}
				else if (blockColor == 3)
				{
					Suit = CardSuit.HEART;
				}
		}  else if (game_id == GameCode.PHOM) {
			// No offset here: value 7 gives rank 7/4%13 = 1.
			Rank = (CardRank)(value/4 % 13);
			int blockColor = value % 4;
			if (blockColor == 0)
			{
				Suit = CardSuit.SPADE;
			}
			else if (blockColor == 1)
			{
				Suit = CardSuit.CLUB;
			}
			else if (blockColor == 2)
			{
				Suit = CardSuit.DIAMOND;
			}
			else if (blockColor == 3)
			{
				Suit = CardSuit.HEART;
			}
		} else if (game_id == GameCode.POKER) {
				// Offset of one: value 7 gives (7/4+1)%13 = 2, and value 48 wraps to (12+1)%13 =
				// 0.
				Rank = (CardRank)((value/4+1)%13);
				int blockColor = value % 4;
				if (blockColor == 0)
				{
					Suit = CardSuit.SPADE;
				}
				else if (blockColor == 1)
				{
					Suit = CardSuit.CLUB;
				}
				else if (blockColor == 2)
				{
					Suit = CardSuit.DIAMOND;
				}
				else if (blockColor == 3)
				{
					Suit = CardSuit.HEART;
				}
		} else if (game_id == GameCode.MAU_BINH) {
				// Decoded exactly like POKER.
				Rank = (CardRank)((value/4+1)%13);
				int blockColor = value % 4;
				if (blockColor == 0)
				{
					Suit = CardSuit.SPADE;
				}
				else if (blockColor == 1)
				{
					Suit = CardSuit.CLUB;
				}
				else if (blockColor == 2)
				{
					Suit = CardSuit.DIAMOND;
				}
				else if (blockColor == 3)
				{
					Suit = CardSuit.HEART;
				}
		}
    }

    public int Id { get; set; }
    public int Index { get; set; }
    public int Value { get; set; }
    public CardRank Rank { get; set; }
    public CardSuit Suit { get; set; }
    public CardColor Color { get; set; }
    public string SpriteName
    {
        get
        {
            // The rank part comes first, then an underscore, then the suit part, both looked up by
            // the decoded values.
            return GameConfigs.CardRankSprites[Rank] + "_" + GameConfigs.CardSuitSprites[Suit];
        }
    }

    public bool Selected { get; set; }
}
