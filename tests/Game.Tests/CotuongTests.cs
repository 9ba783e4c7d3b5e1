/*
 * Exercises the Chinese chess board: clicks that select and capture, and each piece type's move
 * rules. Each test starts the server to build a fresh board, reads pieces by square and moves them
 * by hand with Put to set up a position. Player moves go through the pieces' UI clicks, while
 * rules are checked directly with canMoveTo and getAvailableMove.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CotuongTests
{
    static CotuongBoardController Board()
    {
        Server.Start();
        // Starting the server builds the scene, and the board is found there and not created.
        return Object.FindObjectOfType<CotuongBoardController>();
    }

    static Piece At(CotuongBoardController board, int x, int y)
    {
        return board.getPieceAt(Position.SQUARE(x, y));
    }

    static void Put(Piece piece, int x, int y)
    {
        // Moves a piece without any rule check and redraws it, so a test can set up any position.
        piece.setLocation(Position.SQUARE(x, y));
        piece.render();
    }

    [Fact]
    public void ClickSelectsOwnPieceAndCapturesAReachableEnemy()
    {
        CotuongBoardController board = Board();
        Assert.Equal(28, board.Pieces.Count);
        Piece knight = At(board, 1, 9);
        Assert.IsType<Knight>(knight);
        Piece pawn = At(board, 2, 3);
        // The enemy pawn is placed where the knight can reach it.
        Put(pawn, 2, 7);

        knight.pieceUI.SendMessage("OnClick");
        Assert.True(knight.isSelected());
        pawn.pieceUI.SendMessage("OnClick");
        // The capture hides the taken pawn and puts the knight on its square, at that square's
        // screen x.
        Assert.True(pawn.isDead);
        Assert.False(pawn.pieceUI.gameObject.activeSelf);
        Assert.Same(knight, At(board, 2, 7));
        Assert.Equal(Piece.toRealPos(2, 7).x, knight.getUIPos().x);

        // An enemy the selected piece cannot reach stays.
        Piece rook = At(board, 0, 9);
        rook.pieceUI.SendMessage("OnClick");
        Piece enemyKnight = At(board, 1, 0);
        enemyKnight.pieceUI.SendMessage("OnClick");
        Assert.False(enemyKnight.isDead);
        Assert.Same(rook, At(board, 0, 9));
    }

    [Fact]
    public void PiecesMoveByTheirRules()
    {
        CotuongBoardController board = Board();
        // The rook slides up to the first piece in its way.
        Piece rook = At(board, 0, 9);
        Assert.True(rook.canMoveTo(board, Position.SQUARE(0, 7)));
        // The own pawn on (0, 6) blocks the rook's way to (0, 5), and a rook never moves
        // diagonally.
        Assert.False(rook.canMoveTo(board, Position.SQUARE(0, 5)));
        Assert.False(rook.canMoveTo(board, Position.SQUARE(1, 8)));
        // The knight is stopped by a piece on its leg.
        Piece knight = At(board, 1, 9);
        Assert.True(knight.canMoveTo(board, Position.SQUARE(2, 7)));
        // The piece on (2, 9) blocks the knight's leg toward (3, 8).
        Assert.False(knight.canMoveTo(board, Position.SQUARE(3, 8)));
        // The elephant keeps to its own half; the advisor and the general to the palace.
        Piece elephant = At(board, 2, 9);
        Put(elephant, 2, 5);
        // From (2, 5) the elephant cannot cross to (4, 3) but may step back to (0, 7).
        Assert.False(elephant.canMoveTo(board, Position.SQUARE(4, 3)));
        Assert.True(elephant.canMoveTo(board, Position.SQUARE(0, 7)));
        Piece advisor = At(board, 3, 9);
        Assert.True(advisor.canMoveTo(board, Position.SQUARE(4, 8)));
        Assert.False(advisor.canMoveTo(board, Position.SQUARE(2, 8)));
        Piece general = At(board, 4, 9);
        Assert.True(general.canMoveTo(board, Position.SQUARE(4, 8)));
        // Moved to (3, 7), the general may not step to (3, 6).
        Put(general, 3, 7);
        Assert.False(general.canMoveTo(board, Position.SQUARE(3, 6)));
        // The pawn goes forward only, and sideways once across the river.
        Piece pawn = At(board, 0, 6);
        Assert.True(pawn.canMoveTo(board, Position.SQUARE(0, 5)));
        Assert.False(pawn.canMoveTo(board, Position.SQUARE(1, 6)));
        Assert.False(pawn.canMoveTo(board, Position.SQUARE(0, 7)));
        // Moved to (0, 4), across the river, the pawn gains a sideways move.
        Put(pawn, 0, 4);
        Assert.True(pawn.canMoveTo(board, Position.SQUARE(1, 4)));
        // Negative entries are dropped and the rest sorted in descending order; only the sideways
        // square and the forward square remain, since the pawn stands on the board's edge.
        Assert.Equal(new[] { Position.SQUARE(1, 4), Position.SQUARE(0, 3) }, pawn.getAvailableMove(board).Where(s => s >= 0).OrderBy(s => -s).ToArray());
    }
}
