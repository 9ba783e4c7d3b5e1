/*
 * Pawn piece: it sets its sprite by color and allows one-step moves. It may always move forward,
 * may move sideways only after crossing the river, and never moves backward.
 */
using UnityEngine;

public class Pawn : Piece
{
    public Pawn(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
        {
            setSprite("tot_den");
        }
        else if (color == CtConst.COLOR_RED)
        {
            setSprite("tot_do");
        }
    }

    public override int getType()
    {
        return CtConst.PIECE_PAWN;
    }
    /// <summary>
    /// The dx order is -1, +16, +1, -16. The bottom side may never take +16 and may always take
    /// -16; its sideways steps need a target row of 4 or less. The top side mirrors this: -16 is
    /// refused, +16 is allowed, and sideways steps need row 5 or more. For example, a bottom pawn
    /// on row 6 gets only -16.
    /// </summary>
    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;
        for (int i = 0; i < dx.Length; i++)
        {
            if (mSquarePos + dx[i] == sq)
            {
                int posY = Position.POS_Y(sq);
                if (mSide == CtConst.FIELD_BOTTOM)
                {
                    if (i == 1)
                        return false;
                    if (i == 3)
                        return true;
                    if (posY <= 4)
                        return true;
                }
                else
                {
                    if (i == 3)
                        return false;
                    if (i == 1)
                        return true;
                    if (posY >= 5)
                        return true;
                }
            }
        }
        return false;
    }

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

    private static int[] dx = new int[] { -1, 16, 1, -16 };
}
