/*
 * Knight piece, reporting the cavalry type code. It sets its sprite by color and checks the eight
 * L-shaped jumps, each blocked by a piece on its adjacent leg square.
 */
using UnityEngine;

public class Knight : Piece
{
    public Knight(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
        {
            setSprite("ma_den");
        }
        else if (color == CtConst.COLOR_RED)
        {
            setSprite("ma_do");
        }
    }
    public override int getType()
    {
        return CtConst.PIECE_CAVALRY;
    }

    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;
        for (int i = 0; i < dx.Length; i++)
        {
            if (mSquarePos + dx[i] == sq)
            {
                if (board.getPieceAt(mSquarePos + cdx[i]) != null)
                    return false;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The result has eight slots filled from the front; unused ones stay -1.
    /// </summary>
    public override int[] getAvailableMove(CotuongBoardController board)
    {
        int[] sqs = new int[8] { -1, -1, -1, -1, -1, -1, -1, -1 };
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
    /// <summary>
    /// dx and cdx are paired by index: dx[i] is the jump and cdx[i] is the orthogonal neighbor it
    /// passes. For example, -18 is -16 - 2, one row and two columns over, and it is blocked by a
    /// piece at -1.
    /// </summary>
    private static int[] dx = new int[] { -18, -33, -31, -14, 18, 33, 31, 14 };
    private static int[] cdx = new int[] { -1, -16, -16, 1, 1, 16, 16, -1 };
}
