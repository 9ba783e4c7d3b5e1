/*
 * Defines the bishop piece for CotuongBoardController: its sprite by color, its type code and its
 * legal target squares.
 */
using UnityEngine;

public class Bishop : Piece
{
	public Bishop(CotuongBoardController board, GameObject parent, int color, TypePiece type, int index) : base(board, parent, color, type, index)
	{
		if (color == CtConst.COLOR_BLACK)
		{
			setSprite("si_den");
		}
		else if (color == CtConst.COLOR_RED)
		{
			setSprite("si_do");
		}
	}

	public override int getType()
	{
		return CtConst.PIECE_BISHOP;
	}

	public override bool canMoveTo(CotuongBoardController board, int sq)
	{
		if (!inBoard(sq))
		{
			return false;
		}

		for (int i = 0; i < dx.Length; i++)
		{
			// A target is legal only if it is one of the four dx offsets from mSquarePos, its
			// POS_X column is 3 to 5, and its POS_Y row is at least 7 for the FIELD_BOTTOM side or
			// at most 2 otherwise.
			if (mSquarePos + dx[i] == sq)
			{
				int x = Position.POS_X(sq);
				int y = Position.POS_Y(sq);
				if (x >= 3 && x <= 5)
				{
					if (mSide == CtConst.FIELD_BOTTOM)
					{
						return y >= 7;
					}
					else
					{
						return y <= 2;
					}
				}
				return false;
			}
		}
		return false;
	}

	public override int[] getAvailableMove(CotuongBoardController board)
	{
		// Four fixed slots are filled from the front, and unused slots stay -1, so two legal
		// targets a and b give {a, b, -1, -1}.
		int[] ret = new int[4];
		for (int i = 0; i < ret.Length; i++)
		{
			ret[i] = -1;
		}
		int count = 0;
		for (int i = 0; i < dx.Length; i++)
		{
			if (canMoveTo(board, mSquarePos + dx[i]))
			{
				ret[count] = mSquarePos + dx[i];
				count++;
			}
		}
		return ret;
	}

	static int[] dx = new int[] {-17, -15, 17, 15};
}
