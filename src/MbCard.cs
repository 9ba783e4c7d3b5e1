using System;
using UnityEngine;

/// <summary>
/// A Mau Binh card of the player's hand that is dragged onto another to swap the two. The card
/// keeps its home position (CurrentPos), where it snaps back after a drag.
/// </summary>
public class MbCard : MonoBehaviour
{
    public int Value { get; set; }
    public Vector3 CurrentPos { get; private set; }
    private Action<int, int> onSwap;
    private bool canDrag;
    private int depth;

    public void SetDragCallback(Action<int, int> callback)
    {
        onSwap = callback;
    }

    public void SetCollider(bool enable)
    {
        canDrag = enable;
    }

    public void DisableCollider()
    {
        SetCollider(false);
    }

    public void SetCurrentDepth(int card_depth)
    {
        depth = card_depth;
    }

    public void SetCurrentPos(Vector3 position)
    {
        CurrentPos = position;
    }

    /// <summary>
    /// Ends a drag of the card: it goes back to its home position.
    /// </summary>
    public void StopDragging(GameObject card)
    {
        card.transform.position = card.GetComponent<MbCard>().CurrentPos;
    }

    /// <summary>
    /// Another card was dropped on this one: the two change places.
    /// </summary>
    public void OnDrop(GameObject dragged)
    {
        MbCard other = dragged.GetComponent<MbCard>();
        if (!canDrag || other == null || other == this)
            return;
        TweenPosition.Begin(gameObject, 0.2f, other.CurrentPos).worldSpace = true;
        TweenPosition.Begin(dragged, 0.2f, CurrentPos).worldSpace = true;
        changeData(dragged, gameObject, false);
    }

    /// <summary>
    /// The two cards exchange their home positions. Unless the caller has already swapped its
    /// lists (swapped), the swap callback gets both values.
    /// </summary>
    public void changeData(GameObject first, GameObject second, bool swapped)
    {
        MbCard card1 = first.GetComponent<MbCard>();
        MbCard card2 = second.GetComponent<MbCard>();
        Vector3 position = card1.CurrentPos;
        card1.CurrentPos = card2.CurrentPos;
        card2.CurrentPos = position;
        if (!swapped && onSwap != null)
            onSwap(card1.Value, card2.Value);
    }
}
