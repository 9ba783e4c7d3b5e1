/*
 * Holds per-game lookup tables for a card-and-mini-game client: seat coordinates for each player's
 * widgets, seat-order permutations, sprite and resource names, card counts, colours and card step
 * offsets. Most tables are keyed by GameCode. Wherever a game appears, its seat-indexed arrays
 * share one length: 6 for BA_CAY, 9 for POKER, 5 for SAM, 11 for XOC_DIA and 4 for the rest, so an
 * index that is valid in one of them is valid in all. Every field is public, static and writable,
 * so a caller that replaces or mutates a table changes it for every reader. The static
 * initializers build all values once, when the type is initialized, including values read at that
 * moment from ResourceControllers and Config.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Declares only static members. The class is not static, so `new GameConfigs()` compiles but
/// yields an object with no state of its own.
/// </summary>
public class GameConfigs
{
    /// <summary>
    /// Seat positions for each game's player widgets. The two-argument Vector3 constructor leaves z
    /// at 0. Each array's length is the game's seat count; for BA_CAY that is 6, so indexes 0..5
    /// are valid. TIEN_LEN_MIEN_NAM, PHOM and MAU_BINH hold identical coordinates in separate
    /// arrays, so editing one of them does not move the others.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> PlayerUIPositions = new Dictionary<GameCode, Vector3[]> {
        {
            GameCode.BA_CAY,
            new Vector3[]
            {
                new Vector3(0f, -230f),
                new Vector3(450f, -125f),
                new Vector3(450f, 125f),
                new Vector3(0f, 260f),
                new Vector3(-450f, 125f),
                new Vector3(-450f, -125f),
            }
        },
        {
            GameCode.POKER,
            new Vector3[]
            {
                new Vector3(0f, -180f),
                new Vector3(210f, -180f),
                new Vector3(450f, -90f),
                new Vector3(450f, 150f),
                new Vector3(210f, 260f),
                new Vector3(-210f, 260f),
                new Vector3(-450f, 150f),
                new Vector3(-450f, -90f),
                new Vector3(-210f, -180f),
            }
        },
        {
            GameCode.TIEN_LEN_MIEN_NAM,
            new Vector3[]
            {
                new Vector3(0f, -230f),
                new Vector3(510f, 30f),
                new Vector3(0f, 280f),
                new Vector3(-510f, 30f),
            }
        },
        {
            GameCode.PHOM,
            new Vector3[]
            {
                new Vector3(0f, -230f),
                new Vector3(510f, 30f),
                new Vector3(0f, 280f),
                new Vector3(-510f, 30f),
            }
        },
        {
            GameCode.SAM,
            new Vector3[]
            {
                new Vector3(0f, -220f),
                new Vector3(510f, 30f),
                new Vector3(350f, 260f),
                new Vector3(-340f, 260f),
                new Vector3(-510f, 30f),
            }
        },
        {
            GameCode.XOC_DIA,
            new Vector3[]
            {
                new Vector3(0f, -253f),
                new Vector3(-173f, -200f),
                new Vector3(173f, -200f),
                new Vector3(-450f, -181f),
                new Vector3(450f, -181f),
                new Vector3(-533f, 0f),
                new Vector3(533f, 0f),
                new Vector3(-450f, 181f),
                new Vector3(450f, 181f),
                new Vector3(-200f, 290f),
                new Vector3(200f, 290f),
            }
        },
        {
            GameCode.MAU_BINH,
            new Vector3[]
            {
                new Vector3(0f, -230f),
                new Vector3(510f, 30f),
                new Vector3(0f, 280f),
                new Vector3(-510f, 30f),
            }
        },
    };

    /// <summary>
    /// Money-effect offsets, one per seat, with the same counts as PlayerUIPositions. Several
    /// entries repeat: POKER seats 0, 1 and 8 share (40, 65). XOC_DIA's first six entries copy
    /// BA_CAY's six, and its remaining five repeat some of those. Literals written without f, such
    /// as 90, are ints that convert implicitly to float, so 90 equals 90f.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> MoneyEffectPositions = new Dictionary<GameCode, Vector3[]> {
        {
            GameCode.BA_CAY,
            new Vector3[]
            {
                new Vector3(115f, 90),
                new Vector3(-125f, -5f),
                new Vector3(-130f, -50f),
                new Vector3(-130f, -60f),
                new Vector3(135f, -50f),
                new Vector3(135f, -5f),
            }
        },
        {
            GameCode.POKER,
            new Vector3[]
            {
                new Vector3(40f, 65f),
                new Vector3(40f, 65f),
                new Vector3(-42f, 59),
                new Vector3(-90f, -45f),
                new Vector3(-10f, -155f),
                new Vector3(80f, -155f),
                new Vector3(170f, -50f),
                new Vector3(125f, 60f),
                new Vector3(40f, 65f),
            }
        },
		{
            GameCode.TIEN_LEN_MIEN_NAM,
            new Vector3[]
            {
                new Vector3(100f, 100f),
                new Vector3(-120f, -5f),
                new Vector3(-130f, -100f),
                new Vector3(125f, -5f),
            }
        },
        {
            GameCode.SAM,
            new Vector3[]
            {
                new Vector3(100f, 100f),
                new Vector3(-120f, -5f),
                new Vector3(-100f, -100f),
                new Vector3(120f, -100f),
                new Vector3(125f, -5f),
            }
        },
        {
            GameCode.PHOM,
            new Vector3[]
            {
                new Vector3(100f, 100f),
                new Vector3(-120f, -5f),
                new Vector3(-130f, -100f),
				new Vector3(125f, -5f),
            }
        },
        {
            GameCode.XOC_DIA,
            new Vector3[]
            {
                new Vector3(115f, 90),
                new Vector3(-125f, -5f),
                new Vector3(-130f, -50f),
                new Vector3(-130f, -60f),
                new Vector3(135f, -50f),
                new Vector3(135f, -5f),
                new Vector3(-130f, -50f),
                new Vector3(-130f, -60f),
                new Vector3(135f, -50f),
                new Vector3(135f, -5f),
                new Vector3(135f, -5f),
            }
        },
        {
            GameCode.MAU_BINH,
            new Vector3[]
            {
                new Vector3(100f, 100f),
                new Vector3(-120f, -5f),
                new Vector3(-130f, -100f),
                new Vector3(125f, -5f),
            }
        },
    };

    /// <summary>
    /// Result-balance offsets, one per seat. Outside POKER, x is always 0 and y is either 90 or
    /// -135, so each seat takes one of two vertical placements. For example, BA_CAY alternates 90,
    /// -135 across its six seats, and XOC_DIA uses 90 for seats 0..6 and -135 for seats 7..10.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ResultBalancePositions = new Dictionary<GameCode, Vector3[]> {
        {
            GameCode.BA_CAY,
            new Vector3[]
            {
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
            }
        },
        {
            GameCode.POKER,
            new Vector3[]
            {
                new Vector3(60f, 15),
                new Vector3(45f, -15f),
                new Vector3(-15f, -25f),
                new Vector3(-25f, -25f),
                new Vector3(-25f, -25f),
                new Vector3(-25f, -30f),
                new Vector3(-25f, -30f),
                new Vector3(-25f, -30f),
                new Vector3(60f, 10f),
            }
        },
		{
            GameCode.TIEN_LEN_MIEN_NAM,
            new Vector3[]
            {
                new Vector3(0f, 90),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, 90f),
            }
        },
        {
            GameCode.SAM,
            new Vector3[]
            {
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, 90f),
            }
        },
        {
            GameCode.PHOM,
            new Vector3[]
            {
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, 90f),
            }
        },
        {
            GameCode.XOC_DIA,
            new Vector3[]
            {
                new Vector3(0f, 90),
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, -135f),
                new Vector3(0f, -135f),
                new Vector3(0f, -135f),
            }
        },
        {
            GameCode.MAU_BINH,
            new Vector3[]
            {
                new Vector3(0f, 90f),
                new Vector3(0f, 90f),
                new Vector3(0f, -135f),
                new Vector3(0f, 90f),
            }
        },
    };

    /// <summary>
    /// First of three per-seat card placement tables. BA_CAY and XOC_DIA entries are all (0, 0, 0).
    /// POKER entries use only x = 70 or -70, always with y = -10. MAU_BINH matches
    /// TIEN_LEN_MIEN_NAM and PHOM at seat 0 only.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ListCardPositions = new Dictionary<GameCode, Vector3[]> {
        {
            GameCode.BA_CAY,
            new Vector3[]
            {
                new Vector3(0f, 0),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
            }
        },
        {
            GameCode.POKER,
            new Vector3[]
            {
                new Vector3(70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(-70f, -10f),
                new Vector3(-70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(-70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(70f, -10f),
            }
        },
		{
            GameCode.TIEN_LEN_MIEN_NAM,
            new Vector3[]
            {
                new Vector3(140f, -40f),
                new Vector3(-130f, -40f),
                new Vector3(130f, 0f),
                new Vector3(127f, -40f),
            }
        },
        {
            GameCode.SAM,
            new Vector3[]
            {
                new Vector3(140f, -40f),
                new Vector3(-130f, -40f),
                new Vector3(-130f, -40f),
                new Vector3(130f, -40),
                new Vector3(127f, -40f),
            }
        },
        {
            GameCode.PHOM,
            new Vector3[]
            {
                new Vector3(140f, -40f),
                new Vector3(-130f, -40f),
                new Vector3(130f, 0f),
                new Vector3(127f, -40f),
            }
        },
        {
            GameCode.XOC_DIA,
            new Vector3[]
            {
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
                new Vector3(0f, 0),
            }
        },
        {
            GameCode.MAU_BINH,
            new Vector3[]
            {
                new Vector3(140f, -40f),
                new Vector3(-130f, 70f),
                new Vector3(140f, -80f),
                new Vector3(-80f, 70f),
            }
        },
    };

    /// <summary>
    /// Second card placement table. It has no XOC_DIA key, so looking XOC_DIA up with the indexer
    /// throws KeyNotFoundException, while TryGetValue returns false. The BA_CAY and POKER rows copy
    /// ListCardPositions. SAM is all zero. TIEN_LEN_MIEN_NAM and MAU_BINH are equal and move only
    /// seat 2, to y -170.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ListCardPositions2 = new Dictionary<GameCode, Vector3[]> {
        {
            GameCode.BA_CAY,
            new Vector3[]
            {
                new Vector3(0f, 0),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
            }
        },
        {
            GameCode.POKER,
            new Vector3[]
            {
                new Vector3(70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(-70f, -10f),
                new Vector3(-70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(-70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(70f, -10f),
                new Vector3(70f, -10f),
            }
        },
        {
            GameCode.TIEN_LEN_MIEN_NAM,
            new Vector3[]
            {
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, -170f),
                new Vector3(0f, 0f),
            }
        },
        {
            GameCode.SAM,
            new Vector3[]
            {
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
            }
        },
        {
            GameCode.PHOM,
            new Vector3[]
            {
                new Vector3(580f, 110f),
                new Vector3(-290f, 90f),
                new Vector3(-290f, -160f),
                new Vector3(220f, -160f),
            }
        },
        {
            GameCode.MAU_BINH,
            new Vector3[]
            {
                new Vector3(0f, 0f),
                new Vector3(0f, 0f),
                new Vector3(0f, -170f),
                new Vector3(0f, 0f),
            }
        },
    };

    /// <summary>
    /// Third card placement table, with a PHOM entry only, so a lookup for any other game fails in
    /// the same way as a missing key in ListCardPositions2. PHOM is the only game with entries in
    /// all three card tables.
    /// </summary>
    public static Dictionary<GameCode, Vector3[]> ListCardPositions3 = new Dictionary<GameCode, Vector3[]> {
        {
            GameCode.PHOM,
            new Vector3[]
            {
                new Vector3(325f, 120f),
                new Vector3(-290f, -35f ),
                new Vector3(130f, -60f),
                new Vector3(220f, -35f),
            }
        },
    };

    /// <summary>
    /// Per-game seat order. Each array is a permutation of 0..n-1 for the game's n seats, with
    /// every value appearing exactly once, so any entry is a valid index into that game's other
    /// seat tables. Example: for BA_CAY, position 1 holds 3, which selects (0, 260) in
    /// PlayerUIPositions. For XOC_DIA, 0 comes first, then odd values ascending from 1 to 9, then
    /// even values descending from 10 to 2. Adding a seat means extending this array and every
    /// parallel table together.
    /// </summary>
    public static Dictionary<GameCode, int[]> ClientPositions = new Dictionary<GameCode, int[]> {
        {
            GameCode.BA_CAY, new int[] {
                    0, 3, 2, 4, 1, 5
            }
        },
        {
            GameCode.POKER, new int[] {
                    0, 1, 4, 5, 8, 2, 3, 6, 7
            }
        },
        {
			GameCode.TIEN_LEN_MIEN_NAM, new int[] {
                    0, 2, 1, 3
            }
        },
        {
            GameCode.SAM, new int[] {
                    0, 2, 1, 3, 4
            }
        },
        {
		    GameCode.PHOM, new int[] {
                    0, 2, 1, 3
            }
        },
        {
            GameCode.XOC_DIA, new int[] {
                    0, 1, 3, 5, 7, 9, 10, 8, 6, 4, 2
            }
        },
        {
            GameCode.MAU_BINH, new int[] {
                    0, 2, 1, 3
            }
        },
    };

    /// <summary>
    /// Main-lobby icon names for the seven table games, the same seven keys that PlayerUIPositions
    /// uses. The mini games have separate tables below.
    /// </summary>
    public static Dictionary<GameCode, string> GameItemMainBackgrounds = new Dictionary<GameCode, string>{
            { GameCode.BA_CAY, "icon_game_ba_cay" },
            { GameCode.TIEN_LEN_MIEN_NAM, "icon_game_tien_len_mien_nam" },
            { GameCode.SAM, "icon_game_sam" },
            { GameCode.PHOM, "icon_game_phom" },
            { GameCode.POKER, "icon_game_poker" },
            { GameCode.XOC_DIA, "icon_game_xoc_dia" },
            { GameCode.MAU_BINH, "icon_game_mau_binh" },
        };

    /// <summary>
    /// Icon names for five mini games. LO_DE is absent here, although GMiniInBoard and GMiniName
    /// both include it.
    /// </summary>
    public static Dictionary<GameCode, string> GameItemMiniBackgrounds = new Dictionary<GameCode, string>{
            { GameCode.SLOT_MACHINE, "icon_game_slotmachine" },
            { GameCode.TOM_CUA_CA, "icon_game_bau_cua"},
            { GameCode.TAI_XIU, "icon_game_tai_xiu" },
            { GameCode.MINI_POKER, "icon_game_mini_poker" },
            { GameCode.UP_DOWN, "icon_game_tren_duoi"}
        };

    /// <summary>
    /// In-board icon names keyed by the same six mini games as GMiniName.
    /// </summary>
    public static Dictionary<GameCode, string> GMiniInBoard = new Dictionary<GameCode, string>{
            { GameCode.SLOT_MACHINE, "circle-Slot" },
            { GameCode.TOM_CUA_CA, "circlei-tomcuaca"},
            { GameCode.TAI_XIU, "circle-taixiu" },
            { GameCode.MINI_POKER, "circle-minipoker" },
            { GameCode.UP_DOWN, "circle-Trenduoi"},
            { GameCode.LO_DE, "icon_tracuu" },
        };

    /// <summary>
    /// Display names for the six mini games in GMiniInBoard. These are literal text, unlike
    /// TlmnCardTypeNames, which fetches its labels through Config.GetText.
    /// </summary>
    public static Dictionary<GameCode, string> GMiniName = new Dictionary<GameCode, string>{
            { GameCode.SLOT_MACHINE, "Slotmachine" },
            { GameCode.TOM_CUA_CA, "Bầu cua"},
            { GameCode.TAI_XIU, "Tài xỉu" },
            { GameCode.MINI_POKER, "Minipoker" },
            { GameCode.UP_DOWN, "Trên Dưới"},
            { GameCode.LO_DE, "Soi Cầu"},
        };

    /// <summary>
    /// Player widget prefab for each of the seven table games. Each value is read from
    /// ResourceControllers once, during static initialization, and the dictionary keeps that
    /// reference. If a ResourceControllers value is null at that moment, or is assigned later, this
    /// table still holds the value it read. Initialization runs no later than the first access to a
    /// GameConfigs static field, so the prefabs must already be set up by then.
    /// </summary>
    public static Dictionary<GameCode, GameObject> PlayerUIs = new Dictionary<GameCode, GameObject>
    {
        { GameCode.BA_CAY, ResourceControllers.prefabBacayPlayer },
        { GameCode.TIEN_LEN_MIEN_NAM, ResourceControllers.prefabTlmnPlayer },
        { GameCode.SAM, ResourceControllers.prefabSamPlayer },
        { GameCode.PHOM, ResourceControllers.prefabPhomPlayer },
        { GameCode.POKER, ResourceControllers.prefabPokerPlayer },
        { GameCode.XOC_DIA, ResourceControllers.prefabXocDiaPlayer },
        { GameCode.MAU_BINH, ResourceControllers.prefabMauBinhPlayer },
    };

    /// <summary>
    /// Sprite-name fragment for each of the 13 ranks: digits for ACE through TEN, with ACE mapped
    /// to "1", and single lowercase letters for JACK, QUEEN and KING.
    /// </summary>
    public static Dictionary<CardRank, string> CardRankSprites = new Dictionary<CardRank, string>
    {
        { CardRank.ACE, "1" },
        { CardRank.TWO, "2" },
        { CardRank.THREE, "3" },
        { CardRank.FOUR, "4" },
        { CardRank.FIVE, "5" },
        { CardRank.SIX, "6" },
        { CardRank.SEVEN, "7" },
        { CardRank.EIGHT, "8" },
        { CardRank.NINE, "9" },
        { CardRank.TEN, "10" },
        { CardRank.JACK, "j" },
        { CardRank.QUEEN, "q" },
        { CardRank.KING, "k" },
    };

    /// <summary>
    /// Sprite-name fragment for each of the four suits.
    /// </summary>
    public static Dictionary<CardSuit, string> CardSuitSprites = new Dictionary<CardSuit, string>
    {
        { CardSuit.SPADE, "bich" },
        { CardSuit.CLUB, "chuon" },
        { CardSuit.DIAMOND, "ro" },
        { CardSuit.HEART, "co" },
    };

    /// <summary>
    /// Offsets for the three cards of a BA_CAY hand, paired by index with BaCayCardRotations. Both
    /// arrays hold 3 entries, matching NumCardsPerPlayer for BA_CAY, so the three must change
    /// together.
    /// </summary>
    public static Vector3[] BaCayCardPositions = new Vector3[]
    {
        new Vector3(-25f, -3f),
        new Vector3(0f, 0f),
        new Vector3(25f, -10f)
    };

    /// <summary>
    /// Z-axis tilt in degrees passed to Quaternion.Euler: card 0 (at x -25) turns +25, card 1 stays
    /// at 0, and card 2 (at x 25) turns -20, so the two outer cards lean opposite ways.
    /// </summary>
    public static Quaternion[] BaCayCardRotations = new Quaternion[]
    {
        Quaternion.Euler(0f, 0f, 25f),
        Quaternion.Euler(0f, 0f, 0f),
        Quaternion.Euler(0f, 0f, -20f)
    };

    /// <summary>
    /// Offsets for the two POKER cards, paired by index with PokerCardRotations. The count of 2
    /// matches NumCardsPerPlayer for POKER.
    /// </summary>
    public static Vector3[] PokerCardPositions = new Vector3[]
    {
        new Vector3(-13f, 0f),
        new Vector3(18f, 0f),
    };

    /// <summary>
    /// Z-axis tilts in degrees: +20 for the card at x -13 and -15 for the card at x 18, so the pair
    /// lean in opposite directions.
    /// </summary>
    public static Quaternion[] PokerCardRotations = new Quaternion[]
    {
        Quaternion.Euler(0f, 0f, 20f),
        Quaternion.Euler(0f, 0f, -15f),
    };

    /// <summary>
    /// These step vectors are fractions of a unit, while the seat tables above use values in the
    /// hundreds, so the two groups are on different scales.
    /// </summary>
    public static Vector3 CardOnHandOffset = new Vector3(0.185f, 0f);

    /// <summary>
    /// Horizontal board step. CardOnBoardOffset2 and CardOnBoardOffset4 give alternative horizontal
    /// steps of 0.066 and 0.14.
    /// </summary>
    public static Vector3 CardOnBoardOffset = new Vector3(0.08f, 0f);

	public static Vector3 CardOnBoardOffset2 = new Vector3(0.066f, 0f);

	/// <summary>
	/// Vertical board step with x at 0. CardOnBoardOffsetY4 pairs with CardOnBoardOffset4, and both
	/// of those steps are 0.14.
	/// </summary>
	public static Vector3 CardOnBoardOffsetY = new Vector3(0f, 0.12f);

    /// <summary>
    /// The X3/Y3 pair gives a horizontal hand step of 0.2 and a vertical one of 0.28, so rows sit
    /// further apart than cards within a row.
    /// </summary>
    public static Vector3 CardOnHandOffsetX3 = new Vector3(0.2f, 0f);

    public static Vector3 CardOnHandOffsetY3 = new Vector3(0, 0.28f);

    public static Vector3 CardOnBoardOffset4 = new Vector3(0.14f, 0f);

    public static Vector3 CardOnBoardOffsetY4 = new Vector3(0, 0.14f);


    /// <summary>
    /// Card count per player for six card games. XOC_DIA has no entry, so looking it up with the
    /// indexer throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<GameCode, int> NumCardsPerPlayer = new Dictionary<GameCode, int>
    {
        { GameCode.BA_CAY, 3 },
        { GameCode.TIEN_LEN_MIEN_NAM, 13 },
        { GameCode.SAM, 10 },
        { GameCode.POKER, 2 },
        { GameCode.PHOM, 26 },
        { GameCode.MAU_BINH, 13 },
    };

    /// <summary>
    /// BA_CAY and POKER map to Vector3.zero. The other games share y -250, with x -522 for
    /// TIEN_LEN_MIEN_NAM and -360 for the rest. XOC_DIA is absent.
    /// </summary>
    public static Dictionary<GameCode, Vector3> MinePlayerPositionWhenPlaying = new Dictionary<GameCode, Vector3>
    {
        { GameCode.BA_CAY, Vector3.zero },
        { GameCode.POKER, Vector3.zero },
        { GameCode.TIEN_LEN_MIEN_NAM, new Vector3(-522f,-250f,0f) },
        { GameCode.SAM, new Vector3(-360f,-250f,0f) },
        { GameCode.PHOM, new Vector3(-360f,-250f,0f) },
        { GameCode.MAU_BINH, new Vector3(-360f,-250f,0f) },
    };

    /// <summary>
    /// One position for each of MAU_BINH's four seats. This is a List, not an array, so any caller
    /// can add or remove entries. Entries 0 and 2 share x -360, which also matches the x of
    /// MAU_BINH in MinePlayerPositionWhenPlaying.
    /// </summary>
    public static List<Vector3> MauBinhPlayerPosition = new List<Vector3>
    {
        new Vector3(-360f, -230f),
        new Vector3(510f, -100f),
        new Vector3(-360f, 280f),
        new Vector3(-510f, -100f)
    };

    /// <summary>
    /// Color32 stores each channel as a byte from 0 to 255, so an alpha of 255 makes this colour
    /// fully opaque.
    /// </summary>
    public static Color32 KilledCardColor = new Color32((byte)255, (byte)215, (byte)82, (byte)255);

    /// <summary>
    /// Chat bubble side per seat: 0 and 1 select one of two bubble panels. MAU_BINH has no entry at
    /// all.
    /// </summary>
    public static Dictionary<GameCode, List<int>> PanelChatIndexs = new Dictionary<GameCode, List<int>>
    {
        { GameCode.BA_CAY, new List<int>{ 0, 1, 1, 1, 0, 0} },
        { GameCode.POKER, new List<int>{ 0, 1, 1, 0, 0, 0, 0, 0, 0} },
        { GameCode.TIEN_LEN_MIEN_NAM, new List<int>{ 0, 1, 1, 0} },
        { GameCode.SAM, new List<int>{ 0, 1, 1, 0, 1} },
        { GameCode.PHOM, new List<int>{ 0, 1, 1, 0} },
        { GameCode.XOC_DIA, new List<int>{ 0, 1, 1, 1, 0, 0, 1, 1, 0, 0, 1} },
    };

    /// <summary>
    /// Sprite name for each of the seven gift codes.
    /// </summary>
    public static Dictionary<GiftInBoardCode, string> GiftSprites = new Dictionary<GiftInBoardCode, string>
    {
        { GiftInBoardCode.BEER, "icon_beer" },
        { GiftInBoardCode.BEAR, "icon_bear" },
        { GiftInBoardCode.CANDY, "icon_candy" },
        { GiftInBoardCode.COFFEE, "icon_coffee" },
        { GiftInBoardCode.CIGARETTE, "icon_cigarette" },
        { GiftInBoardCode.GRENADE, "icon_grenade" },
        { GiftInBoardCode.ROSE, "icon_rose" }
    };

    /// <summary>
    /// Width per room status, rising by 50 per step from EMPTY at 0 to FULL at 150. A new
    /// RoomStatus value needs entries here and in RoomStateColors, or indexer lookups for it throw.
    /// </summary>
    public static Dictionary<RoomStatus, int> RoomStateWidths = new Dictionary<RoomStatus, int>()
    {
        { RoomStatus.EMPTY, 0 },
        { RoomStatus.LOW, 50 },
        { RoomStatus.MEDIUM, 100 },
        { RoomStatus.FULL, 150 }
    };

    /// <summary>
    /// Opaque colour for each of the same four statuses that RoomStateWidths covers.
    /// </summary>
    public static Dictionary<RoomStatus, Color32> RoomStateColors = new Dictionary<RoomStatus, Color32>
    {
        { RoomStatus.EMPTY, new Color32(146, 146, 146,255) },
        { RoomStatus.LOW, new Color32(164, 193, 82, 255) },
        { RoomStatus.MEDIUM, new Color32(255, 161, 41, 255) },
        { RoomStatus.FULL, new Color32(186, 0, 0, 255) }
    };

    /// <summary>
    /// Labels for three TlmnCardType values. Config.GetText runs once, during static
    /// initialization, so if what it returns changes later this table still holds the earlier
    /// strings. Card types without a key here have no label in this table.
    /// </summary>
    public static Dictionary<TlmnCardType, string> TlmnCardTypeNames = new Dictionary<TlmnCardType, string>
    {
        { TlmnCardType.FOUR_OF_KIND, Config.GetText("TXT_FOUR_OF_KIND") },
        { TlmnCardType.THREE_STRAIGHT_PAIR, Config.GetText("TXT_THREE_STRAIGHT_PAIR") },
        { TlmnCardType.FOUR_STRAIGHT_PAIR, Config.GetText("TXT_FOUR_STRAIGHT_PAIR") },
    };

    /// <summary>
    /// Four offsets, one per seat for four-seat layouts; entries 0 and 3 are equal. This is a plain
    /// List indexed by position, not keyed by game.
    /// </summary>
    public static List<Vector3> ListIconRegisterKnockPositions = new List<Vector3>()
    {
        new Vector3(60f,60f,0f),
        new Vector3(-60f,60f,0f),
        new Vector3(-110,-50,0f),
        new Vector3(60f,60f,0f),
    };

    /// <summary>
    /// Nine offsets, the same count as the nine-seat POKER tables. The list is not keyed by game,
    /// so an index of 9 or more makes the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public static List<Vector3> ListIconDealerPositions = new List<Vector3>()
    {
        new Vector3(-65f,45f,0f),
        new Vector3(-60f,45f,0f),
        new Vector3(-75f,0f,0f),
        new Vector3(-10f,-70f,0f),
        new Vector3(15f,-80f,0f),
        new Vector3(80f,-30f,0f),
        new Vector3(75f,-10f,0f),
        new Vector3(5f,75f,0f),
        new Vector3(-70f,45f,0f),
    };

    /// <summary>
    /// MAU_BINH offsets keyed by seat number 0..3. The keys are written in the order 0, 2, 1, 3,
    /// but Dictionary lookup is by key, so that order does not affect which value a seat gets; key
    /// 1, for example, yields (-229, 77). Seats 0 and 2 share x 0 and differ only in y.
    /// </summary>
    public static Dictionary<int, Vector3> MauBinhCardTypePos = new Dictionary<int, Vector3>(){
        {0,new Vector3(0f,93f, 0f)},
        {2,new Vector3(0f,-154f, 0f)},
        {1,new Vector3(-229f, 77f, 0f)},
        {3,new Vector3(247f, 110f, 0f)},
    };

    /// <summary>
    /// Same four seat keys as MauBinhCardTypePos, with nearby values: seat 1 moves from y 77 there
    /// to y 100 here, and seat 3 moves from (247, 110) there to (250, 81) here.
    /// </summary>
    public static Dictionary<int, Vector3> MauBinhSapTypePos = new Dictionary<int, Vector3>(){
        {0,new Vector3(0f,69f, 0f)},
        {2,new Vector3(0f,-132f, 0f)},
        {1,new Vector3(-229f, 100f, 0f)},
        {3,new Vector3(250f, 81f, 0f)},
    };

    /// <summary>
    /// Seats 0 and 2 both map to (400, 0), so those two seats get exactly the same offset from this
    /// table.
    /// </summary>
    public static Dictionary<int, Vector3> MauBinhChiPos = new Dictionary<int, Vector3>(){
        {0,new Vector3(400f,0f, 0f)},
        {2,new Vector3(400f,0f, 0f)},
        {1,new Vector3(-308f, 130f, 0f)},
        {3,new Vector3(244f, 139f, 0f)},
    };

    /// <summary>
    /// Seats 0 and 2 keep x 400 but take y -40 and +40, so the two seats that coincide in
    /// MauBinhChiPos are apart here. Any key outside 0..3 throws KeyNotFoundException when read
    /// with the indexer.
    /// </summary>
    public static Dictionary<int, Vector3> MauBinhTotalChiPos = new Dictionary<int, Vector3>(){
        {0,new Vector3(400f,-40f, 0f)},
        {2,new Vector3(400f,40f ,0f)},
        {1,new Vector3(-218f, 143f, 0f)},
        {3,new Vector3(327f, 143f, 0f)},
    };
}
