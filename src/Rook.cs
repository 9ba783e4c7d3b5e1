/*
 * Rook piece: it sets its sprite by color and finds straight-line moves along a row or column, up
 * to the first blocking piece.
 */
using UnityEngine;
using System;

public class Rook : Piece
{
    public Rook(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
    {
        if (color == CtConst.COLOR_BLACK)
        {
            setSprite("xe_den");
        }
        else if (color == CtConst.COLOR_RED)
        {
            setSprite("xe_do");
        }
    }

    public override int getType()
    {
        return CtConst.PIECE_ROOK;
    }

    /// <summary>
    /// Refuses a square holding a piece of its own color. It then scans the squares strictly
    /// between source and target, stepping by 16 along a column and by 1 along a row. For example,
    /// from 20 to 68 it checks 36 and 52.
    /// </summary>
    public override bool canMoveTo(CotuongBoardController board, int sq)
    {
        if (!inBoard(sq))
            return false;
        Piece p = board.getPieceAt(sq);
        if (p != null && p.mColor == mColor)
            return false;
        if (Position.POS_X(sq) == Position.POS_X(mSquarePos))
        {
            int min = Math.Min(mSquarePos, sq) + 16;
            int max = Math.Max(mSquarePos, sq);
            for (int i = min; i < max; i += 16)
            {
                if (board.getPieceAt(i) != null)
                    return false;
            }
            return true;
        }
        else if (Position.POS_Y(sq) == Position.POS_Y(mSquarePos))
        {
            int min = Math.Min(mSquarePos, sq) + 1;
            int max = Math.Max(mSquarePos, sq);
            for (int i = min; i < max; i++)
            {
                if (board.getPieceAt(i) != null)
                    return false;
            }
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// Walks each of the four directions one step at a time and stops at the first refused square,
    /// so an enemy piece is included but the squares past it are not. A rook reaches at most 8 row
    /// squares plus 9 column squares, 17 in all, within the 20 slots; unused slots stay -1.
    /// </summary>
    public override int[] getAvailableMove(CotuongBoardController board)
    {
        int[] sqs = new int[20] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        int count = 0;
        for (int j = 0; j < dx.Length; j++)
        {
            for (int i = 1; i < CtConst.WIDTH + 1; i++)
            {
                if (canMoveTo(board, mSquarePos + i * dx[j]))
                {
                    sqs[count] = mSquarePos + i * dx[j];
                    count += 1;
                }
                else
                {
                    break;
                }
            }
        }


        return sqs;
    }
    private static int[] dx = new int[] { -1, -16, 1, 16 };

}
