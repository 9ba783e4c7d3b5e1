/*
 * Elephant piece: it picks its sprite by color and allows only a two-point diagonal jump that
 * stays on its own half of the board.
 */
using UnityEngine;

public class Elephant : Piece
{
    public Elephant(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
        {
            setSprite("tuong_den");
        }
        else if (color == CtConst.COLOR_RED)
        {
            setSprite("tuong_do");
        }
    }

    public override int getType()
    {
        return CtConst.PIECE_ELEPHANT;
    }

    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;
        for (int i = 0; i < dx.Length; i++)
        {
            // The target must be two diagonal steps away, and the midpoint one step away must be
            // empty. The target must also stay on the piece's own side: rows 5 and up for the
            // bottom side, rows 4 and down for the top.
            if (mSquarePos + 2 * dx[i] == sq)
            {
                if (board.getPieceAt(mSquarePos + dx[i]) != null)
                    return false;
                if (mSide == CtConst.FIELD_BOTTOM)
                    return Position.POS_Y(sq) >= 5;
                return Position.POS_Y(sq) <= 4;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns four slots filled from the front, and unused slots stay -1, so callers read up to
    /// the first -1.
    /// </summary>
    public override int[] getAvailableMove(CotuongBoardController board)
    {
        int[] sqs = new int[4] { -1, -1, -1, -1 };
        int count = 0;
        for (int i = 0; i < dx.Length; i++)
        {
            if (canMoveTo(board, mSquarePos + 2 * dx[i]))
            {
                sqs[count] = mSquarePos + 2 * dx[i];
                count++;
            }
        }
        return sqs;
    }

    private static int[] dx = new int[] { -17, -15, 17, 15 };
}
