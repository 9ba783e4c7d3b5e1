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

	/// <summary>
	/// The advisor moves one step diagonally and must stay inside the palace: files 3 to 5, and
	/// rows 7 to 9 or 0 to 2 depending on its side.
	/// </summary>
	public override bool canMoveTo(CotuongBoardController board, int sq)
	{
		if (!inBoard(sq))
		{
			return false;
		}

		int i;
		int num;
		int x;
		int y;
		num = dx.Length;
		for (i = 0; i < num; i = i + 1)
		{
			if (mSquarePos + dx[i] == sq)
			{
				x = Position.POS_X(sq);
				y = Position.POS_Y(sq);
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

	public override int[] getAvailableMove(CotuongBoardController _board)
	{
		int[] ret;
		int i;
		int num;
		int i_1;
		int num1;

		// There are at most four diagonal moves. Unused slots stay -1, and the valid moves are
		// packed at the front.
		ret = new int[4];
		num = ret.Length;
		for (i = 0; i < num; i = i + 1)
		{
			ret[i] = -1;
		}
		i_1 = 0;
		
		num1 = dx.Length;
		for (i = 0; i < num1; i = i + 1)
		{
			if (canMoveTo(_board, mSquarePos + dx[i]))
			{
				ret[i_1] = mSquarePos + dx[i];
				i_1++;
			}
		}
		return ret;
	}

	/// <summary>
	/// These are diagonal offsets on the 16-wide square index, where ±16 moves one row and ±1 moves
	/// one file, so ±15 and ±17 are the diagonals.
	/// </summary>
	static int[] dx = new int[] {-17, -15, 17, 15};
}
