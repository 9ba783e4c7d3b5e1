/*
 * Turns an integer card code into a rank and a suit, and builds the card's sprite name from two
 * static lookup tables. The constructor derives Rank and Suit once from Value. SpriteName reads
 * ConfigMiniPoker each time it is accessed, so any change to those tables affects every card.
 */
using System.Collections.Generic;

public class CardMiniPoker
{
    public CardMiniPoker(int value)
    {
        this.Value = value;
        // The rank is the code divided by four, wrapped into 13 steps. For value 22: 22 / 4 = 5,
        // then 5 % 13 = 5. Codes of 52 and above wrap around, so 52 gives rank 0 again.
        this.Rank = (CardRankMiniPoker) ((value / 4) % 13); //get the card number(card's rank)
        // Suit is value mod 4; for negative values suit is negative, no branch matches and Suit keeps
        // its default.
        int suit = value % 4;

        // The four remainders map to the suits in a fixed order. For value 22, 22 % 4 = 2 selects
        // DIAMOND.
        if (suit == 0) this.Suit = CardSuitMiniPoker.SPADE;
        else if (suit == 1) this.Suit = CardSuitMiniPoker.CLUB;
        else if (suit == 2) this.Suit = CardSuitMiniPoker.DIAMOND;
        else if (suit == 3) this.Suit = CardSuitMiniPoker.HEART;
    }

    public int Value { get; set; }
    public CardRankMiniPoker Rank { get; set; }
    public CardSuitMiniPoker Suit { get; set; }

    /// <summary>
    /// Joins the rank text and the suit text with an underscore, so ACE of SPADE gives "1_bich".
    /// The dictionary indexer throws KeyNotFoundException if Rank or Suit has no entry in the
    /// tables.
    /// </summary>
    public string SpriteName
    {
        get
        {
            return ConfigMiniPoker.CardRankSprites[this.Rank] + "_" + ConfigMiniPoker.CardSuitSprites[this.Suit];
        }
    }
}

public class ConfigMiniPoker
{
    /// <summary>
    /// Public mutable static table. Every CardMiniPoker.SpriteName call reads it, so it needs one
    /// entry for each rank that can occur.
    /// </summary>
    public static Dictionary<CardRankMiniPoker, string> CardRankSprites = new Dictionary<CardRankMiniPoker, string>
                                                {
                                                     {CardRankMiniPoker.ACE, "1"},
                                                     {CardRankMiniPoker.TWO, "2"},
                                                     {CardRankMiniPoker.THREE, "3"},
                                                     {CardRankMiniPoker.FOUR, "4"},
                                                     {CardRankMiniPoker.FIVE, "5"},
                                                     {CardRankMiniPoker.SIX, "6"},
                                                     {CardRankMiniPoker.SEVEN, "7"},
                                                     {CardRankMiniPoker.EIGHT, "8"},
                                                     {CardRankMiniPoker.NINE, "9"},
                                                     {CardRankMiniPoker.TEN, "10"},
                                                     {CardRankMiniPoker.JACK, "j"},
                                                     {CardRankMiniPoker.QUEEN, "q"},
                                                     {CardRankMiniPoker.KING, "k"}
                                                 };


    /// <summary>
    /// Gives each suit's suffix in the sprite name. It needs entries for all four suits that the
    /// constructor can assign.
    /// </summary>
    public static Dictionary<CardSuitMiniPoker, string> CardSuitSprites = new Dictionary<CardSuitMiniPoker, string>
                                                    {
                                                        {CardSuitMiniPoker.SPADE, "bich"},
                                                        {CardSuitMiniPoker.CLUB, "chuon"},
                                                        {CardSuitMiniPoker.DIAMOND, "ro"},
                                                        {CardSuitMiniPoker.HEART, "co"}
                                                    };
}
