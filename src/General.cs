/*
 * General piece: it sets its sprite by color and allows one orthogonal step that stays inside the
 * palace, meaning columns 3 to 5 and the three rows on its own side.
 */
using UnityEngine;

public class General : Piece
{
    public General(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
        {
            setSprite("vua_den");
        }
        else if (color == CtConst.COLOR_RED)
        {
            setSprite("vua_do");
        }
    }

    public override int getType()
    {
        return CtConst.PIECE_GENERAL;
    }

    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;
        for (int i = 0; i < dx.Length; i++)
        {
            if (mSquarePos + dx[i] == sq)
            {
                int posX = Position.POS_X(sq);
                int posY = Position.POS_Y(sq);
                // The palace is columns 3 to 5 and rows 7 and up for the bottom side, or rows 2
                // and down for the top. For example, from column 5 a step of +1 reaches column 6
                // and is refused.
                if (posX >= 3 && posX <= 5)
                {
                    if (mSide == CtConst.FIELD_BOTTOM)
                        return posY >= 7;
                    return posY <= 2;
                }
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Four directions give at most four moves; unused slots of the result stay -1.
    /// </summary>
    public override int[] getAvailableMove(CotuongBoardController board)
    {
        int[] sqs = new int[4] { -1, -1, -1, -1 };
        int count = 0;
        for (int i = 0; i < dx.Length; i++)
        {
            if (canMoveTo(board, mSquarePos + dx[i]))
            {
                sqs[count] = mSquarePos + dx[i];
                count++;
            }
        }
        return sqs;
    }
    private static int[] dx = new int[] { -1, -16, 1, 16 };
}
