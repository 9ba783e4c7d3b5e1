/*
 * Places both sides' pieces when the scene starts and keeps them in one list that getPieceAt
 * searches. It also turns clicks into selection or capture. Captured pieces stay in that list
 * marked dead, so the indexes of the others never shift.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Co tuong board: it puts the pieces on their starting squares (black on top, red at the
/// bottom, the player's colour red), answers what stands on a square, and on a click selects the
/// player's own piece or captures with the selected one.
/// </summary>
public class CotuongBoardController : MonoBehaviour
{
    public GameObject PiecesParent;
    public int userColor = CtConst.COLOR_RED;
    public List<Piece> Pieces = new List<Piece>();
    public Piece SelectedPiece { get; private set; }

    void Start()
    {
        // Black fills back row 0 and pawn row 3, and red mirrors it on rows 9 and 6.
        setupPieces(CtConst.COLOR_BLACK, CtConst.FIELD_TOP, 0, 3);
        setupPieces(CtConst.COLOR_RED, CtConst.FIELD_BOTTOM, 9, 6);
    }

    void setupPieces(int color, int side, int back_row, int pawn_row)
    {
        TypePiece[] backRow = { TypePiece.ROOK, TypePiece.KNIGHT, TypePiece.ELEPHANT, TypePiece.BISHOP, TypePiece.GENERAL,
            TypePiece.BISHOP, TypePiece.ELEPHANT, TypePiece.KNIGHT, TypePiece.ROOK };
        for (int x = 0; x < backRow.Length; x++)
            addPiece(backRow[x], color, side, Position.SQUARE(x, back_row));
        // Pawns stand on every second column from 0, while x stays under the board width.
        for (int x = 0; x < CtConst.WIDTH; x += 2)
            addPiece(TypePiece.PAWN, color, side, Position.SQUARE(x, pawn_row));
    }

    void addPiece(TypePiece type, int color, int side, int sq)
    {
        // The list count before adding becomes the piece's id, so ids follow creation order:
        // black's pieces first, then red's.
        int index = Pieces.Count;
        Piece p;
        switch (type)
        {
            case TypePiece.GENERAL: p = new General(this, PiecesParent, color, type, index); break;
            case TypePiece.BISHOP: p = new Bishop(this, PiecesParent, color, type, index); break;
            case TypePiece.ELEPHANT: p = new Elephant(this, PiecesParent, color, type, index); break;
            case TypePiece.KNIGHT: p = new Knight(this, PiecesParent, color, type, index); break;
            case TypePiece.ROOK: p = new Rook(this, PiecesParent, color, type, index); break;
            // Any type not named above, PAWN included, builds a Pawn.
            default: p = new Pawn(this, PiecesParent, color, type, index); break;
        }
        p.IdPiece = index;
        p.setSide(side);
        p.setLocation(sq);
        p.render();
        Pieces.Add(p);
    }

    public Piece getPieceAt(int sq)
    {
        // Dead pieces are skipped, so a captured piece no longer hides the square its captor now
        // shares. A null result means the square is empty.
        foreach (Piece p in Pieces)
            if (!p.isDead && p.getLocation() == sq)
                return p;
        return null;
    }

    public void onPieceClick(Piece piece, bool is_mine)
    {
        if (is_mine)
        {
            if (SelectedPiece != null)
                SelectedPiece.setSelected(false);
            SelectedPiece = piece;
            piece.setSelected(true);
        }
        else if (SelectedPiece != null && SelectedPiece.canMoveTo(this, piece.getLocation()))
        {
            // The target is marked dead before the selected piece moves onto its square, so
            // getPieceAt then finds the mover. A move that canMoveTo refuses changes nothing.
            piece.isDead = true;
            piece.renderRemove();
            SelectedPiece.setLocation(piece.getLocation());
            SelectedPiece.render();
            SelectedPiece.setSelected(false);
            SelectedPiece = null;
        }
    }
}
