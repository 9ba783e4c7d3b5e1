/*
 * Base class for Cotuong pieces. It holds color, side, square, selection and alive state, builds
 * the clickable UI object from the shared prefab, and maps square numbers to board coordinates.
 * Subclasses override getType, canMoveTo and getAvailableMove; the base versions return 0, false
 * and null. Clicks arrive from QuancoPrefab and go to the board controller with a flag saying
 * whether the piece has the user's color.
 */
using System;
using UnityEngine;

public class Piece
{
    public bool isDead = false;

    public int mColor;
    public int mSquarePos = 0;
    public int mSide;
    public QuancoPrefab pieceUI;
    private bool mSelected = false; //được chọn
    private CotuongBoardController MainBoard;
    public TypePiece Type;
    public int IndexPiece;

    public int IdPiece { get; set; }

    /// <summary>
    /// Creates the UI object under parent and links it back to this piece so its clicks reach
    /// onClick. Side and square are set afterwards through setSide and setLocation.
    /// </summary>
    public Piece(CotuongBoardController board, GameObject parent, int color, TypePiece type, int Index)
    {
        mColor = color;
        GameObject piece = Utils.createGO(ResourceControllers.prefabQuanco, parent, Vector3.zero, Vector3.zero);
        NGUITools.SetActive(piece, true);
        pieceUI = piece.GetComponent<QuancoPrefab>();
        pieceUI.setPieceLogic(this);
        pieceUI.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f); ;
        MainBoard = board;
        Type = type;
        IndexPiece = Index;
    }

    public void setSprite(string sprite)
    {
        pieceUI.gameObject.GetComponent<UISprite>().spriteName = sprite;
    }

    public void setSide(int side)
    {
        mSide = side;
    }

    public virtual int getType()
    {
        return 0;
    }

    public virtual bool canMoveTo(CotuongBoardController board, int sq)
    {
        return false;
    }

    public void setLocation(int sq)
    {
        mSquarePos = sq;
    }

    /// <summary>
    /// Maps the square to a local position with x = -286 + 71.333 * column and y = 290 - 65 * row.
    /// For example, column 4, row 9 gives about (-0.67, -295). It also re-shows an object hidden by
    /// renderRemove.
    /// </summary>
    public void render()
    {
        int posX = Position.POS_X(mSquarePos);
        int posY = Position.POS_Y(mSquarePos);
        float i = TOP_LEFT.x + posX * OFF_X;
        float j = TOP_LEFT.y - posY * OFF_Y;
        pieceUI.gameObject.transform.localPosition = new Vector3(i, j, 0);
        NGUITools.SetActive(pieceUI.gameObject, true);
    }

    public void renderRemove()
    {
        NGUITools.SetActive(pieceUI.gameObject, false);
    }

    /// <summary>
    /// Destroys the UI object, whereas renderRemove only hides it.
    /// </summary>
    public void clearUI()
    {
        if (pieceUI != null)
            GameObject.Destroy(pieceUI.gameObject);
    }

    public static Vector3 TOP_LEFT = new Vector3(-286, 290, 0);
    public static float OFF_X = 71.333f;
    public static float OFF_Y = 65;
    /// <summary>
    /// Uses the same mapping as render, but with z set to -10.
    /// </summary>
    public static Vector3 toRealPos(int posX, int posY)
    {
        return new Vector3(0, 0, -10)
        {
            x = TOP_LEFT.x + posX * OFF_X,
            y = TOP_LEFT.y - posY * OFF_Y
        };
    }
    public static Vector3 toRealPos(int sqPos)
    {
        int posX = Position.POS_X(sqPos);
        int posY = Position.POS_Y(sqPos);
        return new Vector3(0, 0, -10)
        {
            x = TOP_LEFT.x + posX * OFF_X,
            y = TOP_LEFT.y - posY * OFF_Y
        };
    }

    public int getLocation()
    {
        return mSquarePos;
    }

    public Vector3 getUIPos()
    {
        return pieceUI.gameObject.transform.localPosition;
    }

    public virtual int[] getAvailableMove(CotuongBoardController board)
    {
        return null;
    }

    /// <summary>
    /// True only where Position.IN_BOARD holds 1 for this square number.
    /// </summary>
    public static bool inBoard(int sq)
    {
        return Position.IN_BOARD[sq] == 1;
    }

    public void setSelected(bool selected)
    {
        mSelected = selected;
    }

    public bool isSelected()
    {
        return mSelected;
    }

    public void onClick()
    {
        MainBoard.onPieceClick(this, (mColor == MainBoard.userColor));
    }
}
