/// <summary>
/// The square numbering of the Co tuong board: 16 squares to a row, with 3 padding rows and
/// columns around the 9x10 playing area, so square 51 is column 0, row 0 and a row is 16 apart.
/// </summary>
public class Position
{
    public static int POS_X(int sq)
    {
        return (sq & 15) - 3;
    }

    public static int POS_Y(int sq)
    {
        return (sq >> 4) - 3;
    }

    public static int SQUARE(int x, int y)
    {
        return ((y + 3) << 4) + x + 3;
    }

    /// <summary>1 on the 90 squares of the playing area, 0 on the padding.</summary>
    public static readonly int[] IN_BOARD = buildInBoard();

    static int[] buildInBoard()
    {
        int[] inBoard = new int[256];
        for (int y = 0; y < CtConst.HEIGHT; y++)
            for (int x = 0; x < CtConst.WIDTH; x++)
                inBoard[SQUARE(x, y)] = 1;
        return inBoard;
    }
}
