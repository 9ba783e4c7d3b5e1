/*
 * Forwards clicks on a piece's UI object to the Piece that setPieceLogic attached.
 */
using UnityEngine;

public class QuancoPrefab : MonoBehaviour
{
    [HideInInspector]
    private Piece pieceLogic;

    public void setPieceLogic(Piece piece_logic)
    {
        pieceLogic = piece_logic;
    }

    void OnClick()
    {
        pieceLogic.onClick();
    }
}
