/// <summary>
/// Shared integer constants for the Cotuong game. They cover the piece type codes each Piece
/// subclass returns from getType, per-type values, the 9 by 10 board size, the two board sides, the
/// two colors and the count of 32 pieces.
/// </summary>
public class CtConst
{
    public static int PIECE_GENERAL = 0;

    public static int PIECE_BISHOP = 1;
    public static int PIECE_ELEPHANT = 2;
    public static int PIECE_CAVALRY = 3;
    public static int PIECE_ROOK = 4;
    public static int PIECE_CANNON = 5;
    public static int PIECE_PAWN = 6;

    /// <summary>
    /// This is far larger than all the other piece values added together.
    /// </summary>
    public static int GENERAL_VALUE = 10000;


    public static int BISHOP_VALUE = 4;
    public static int ELEPHANT_VALUE = 5;
    public static int CAVALRY_VALUE = 9;
    public static int ROOK_VALUE = 10;
    public static int CANNON_VALUE = 20;
    public static int PAWN_VALUE_1 = 2;
    public static int PAWN_VALUE_2 = 4;

    public static int WIDTH = 9;
    public static int HEIGHT = 10;

    public static int FIELD_TOP = 0;
    public static int FIELD_BOTTOM = 1;

    public static int COLOR_BLACK = 1;
    public static int COLOR_RED = 0;


    public static int PIECES_NO = 32;
}
