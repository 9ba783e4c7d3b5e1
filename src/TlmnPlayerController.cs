/*
 * Drives one player's hand in a TLMN card game. It sorts the hand and lays it out, toggles card
 * selection, and, when guided, asks TlmnRule for a playable combination and selects exactly those
 * cards. It also writes end-of-game labels onto EndGameEffect and reveals a full hand face up.
 * ListCards holds the card data and ListCardItems holds the views; they are linked through each
 * card's Index, while selection sync between them matches cards by Value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Điều khiển của nguồn
/// </summary>
public class TlmnPlayerController : BasePlayerController
{
    public TlmnPlayerController()
        : base()
    {
    }

    public bool StraightSorted { get; set; }

    /// <summary>
    /// Running cursor into ListCardItems for onOpenAllCards; nothing in this class resets it.
    /// </summary>
    public int CardsUsedCount { get; set; }

    public int RemainCard { get; set; }
    /// <summary>
    /// True only when RemainCard is exactly zero.
    /// </summary>
    public bool EmptyCards { get { return RemainCard == 0; } }

    /// <summary>
    /// Chỉnh lại trạng thái nguồn
    /// </summary>
    public override void setStatus(PlayerStatus status)
    {
        // Only delegates; there is no extra player-specific status handling.
        base.setStatus(status);
    }

    #region client handle
    public void onSortCards(bool change_sort_type)
    {
        // The hand is reordered by Value ascending, and each card's new list position then decides
        // its depth and slot.
        Utils.Sort(ref ListCards, card => card.Value, Utils.Dir.ASCENDING);

        Vector3 position = CardsArea.transform.position;

        foreach (CCard card in ListCards)
        {
            card.Selected = false;
            // ListCardItems is looked up by the card's own Index, not by its sorted position, so
            // each view follows its card data.
            CardItemController item = ListCardItems[card.Index];
            int index = ListCards.IndexOf(card);
            item.setDepth(index);
            // The target slot is the area origin plus index times CardOnHandOffset; for example,
            // the card sorted third moves to position + 2 * CardOnHandOffset over 0.25 seconds.
            item.onMoveCard(item.gameObject.transform.position, position + index * GameConfigs.CardOnHandOffset, 0.25f, true);
        }
    }

    /// <summary>
    /// Click chọn lá bài
    /// </summary>
    /// <param name="card_index"></param>
    /// <param name="guide"></param>
    public void onSelectCards(int card_index, bool guide = false)
    {
        CardItemController card_item = ListCardItems[card_index]; 

        // Clicks on a card whose item is already opened are ignored, with no sound and no state
        // change.
        if (card_item.Opened)
        {
            return;
        }

        SoundController.play(SoundController.Instance.ClickCard);

        CCard card = ListCards.FirstOrDefault(c => c.Index == card_index);

        TlmnBoardController game_board = (TlmnBoardController)GameController.CurrentBoard;

        // Guided selection only runs when the clicked card is not already selected; deselecting
        // always falls through to a plain toggle.
        if (guide && !card.Selected)
        {
            if (game_board.BoardCards == null || game_board.BoardCards.Count == 0) //chọn đánh bài sau
            {
                // The card is toggled before the selection is gathered, so the clicked card is
                // counted among the selected cards.
                card.Selected = !card.Selected;
                card_item.onSelectCard(card.Selected);

                List<CCard> selected_cards = new List<CCard>();

                foreach (CCard c in ListCards)
                {
                    if (!c.Selected)
                        continue;

                    selected_cards.Add(c);
                }

                // A single selected card needs no combination lookup and stays as toggled.
                if (selected_cards.Count > 1)
                {
                    List<CCard> cards_can_gamble = TlmnRule.getCardsCanGamble2(ListCards, selected_cards, card);

                    if (cards_can_gamble != null)
                    {
                        doSelectGambleCards(cards_can_gamble);
                    }
                    else
                    {
                        // After everything is cleared, the next toggle leaves only the clicked
                        // card selected.
                        doUnSelectAllCards();

                        card.Selected = !card.Selected;
                        card_item.onSelectCard(card.Selected);
                    }
                }
            }
            else //sau khi đánh
            {
                // While cards are on the board, the suggestion is computed against BoardCards
                // instead of the current selection.
                List<CCard> cards_can_gamble = TlmnRule.getCardsCanGamble(game_board.BoardCards, ListCards, card);

                if (cards_can_gamble != null)
                {
                    doSelectGambleCards(cards_can_gamble);
                }
                else
                {
                    card.Selected = !card.Selected;
                    card_item.onSelectCard(card.Selected);
                }
            }
        }
        else
        {
            card.Selected = !card.Selected;
            card_item.onSelectCard(card.Selected);
        }
    }

    /// <summary>
    /// Cards whose Value appears in unless keep whatever state they have; all others are
    /// deselected. A null list clears every card.
    /// </summary>
    private void doUnSelectAllCards(List<CCard> unless = null)
    {
        foreach (CCard card in ListCards)
        {
            bool cont = false;

            if (unless != null)
            {
                CCard can_gameble_card = unless.FirstOrDefault(c => c.Value == card.Value);

                if (can_gameble_card != null)
                {
                    cont = true;
                }
            }

            if (cont)
            {
                continue;
            }
            else
            {
                card.Selected = false;
                CardItemController card_item = ListCardItems[card.Index];
                card_item.onSelectCard(false);
            }
        }
    }

    /// <summary>
    /// Clearing first makes the final selection equal the suggested list, with no leftover picks;
    /// cards are matched back into ListCards by Value.
    /// </summary>
    private void doSelectGambleCards(List<CCard> can_gamble_cards)
    {
        doUnSelectAllCards(can_gamble_cards);

        foreach (CCard can_gameble_card in can_gamble_cards)
        {
            CCard card = ListCards.FirstOrDefault(c => c.Value == can_gameble_card.Value);

            card.Selected = true;

            CardItemController card_item = ListCardItems[card.Index];

            card_item.onSelectCard(true);
        }
    }
    #endregion

    /// <summary>
    /// Nhất, nhì, bét
    /// </summary>
    /// <param name="is_win">Win or lose</param>
    public void setRankInBoard(bool is_win, bool isFinishWith3Space = false)
    {
        // The text goes into the first UILabel found under EndGameEffect, and the same lookup is
        // used in each result method below.
        EndGameEffect.SetActive(true);

        if (is_win)
        {
            if (isFinishWith3Space)
            {
                EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_DUT_3_BICH");
            }
            else
            {
                EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_NHAT");
            }
        }
        else if (!is_win)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_BET");
        }
    }

    public void onEmptyCard(int rank_in_board, bool cant_gamble_any_card = false)
    {
        EndGameEffect.SetActive(true);

        // Ranks 0 to 3 map to first through last. Any other rank shows the effect but leaves its
        // previous text. When cant_gamble_any_card is set, it overrides every rank with the
        // TLMN_CONG text.
        if (rank_in_board == 0)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_NHAT");
        }
        else if (rank_in_board == 1)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_NHI");
        }
        else if (rank_in_board == 2)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_BA");
        }
        else if (rank_in_board == 3)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = cant_gamble_any_card ? Config.GetText("TLMN_CONG") : Config.GetText("TLMN_BET");
        }
    }

    /// <summary>
    /// Chặt hết bài
    /// </summary>
    public void setResultRemainCard(RemainCardType type)
    {
        // NONE leaves the effect hidden state untouched. A non-NONE value other than the three
        // handled below would show the effect with its old text.
        if (type != RemainCardType.NONE)
        {
            EndGameEffect.SetActive(true);
        }

        if (type == RemainCardType.NONE)
        {

        }
        else if (type == RemainCardType.TWO)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_THOI_2");
        }
        else if (type == RemainCardType.FOUR_OF_KIND)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_THOI_TU_QUY");
        }
        else if (type == RemainCardType.STRAIGHT_PAIR)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_THOI_DOI_THONG");
        }
    }

    public void setResultGambleAllCards(bool win)
    {
        EndGameEffect.SetActive(true);

        if (win)
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_TOI_TRANG");
        }
        else
        {
            EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("TLMN_CONG");
        }

        // Resetting before playing restarts the scale animation on every call, even if it already
        // played.
        TweenScale tween_scale = EndGameEffect.GetComponent<TweenScale>();
        tween_scale.ResetToBeginning();
        tween_scale.PlayForward();
    }

    /// <summary>
    /// Mở tất cả lá bài
    /// </summary>
    /// <param name="card_values"></param>
    public void onOpenAllCards(int[] card_values, int client_position)
    {
        int used_count = 0;
        Vector3 start_postion = CardsArea.transform.position;
        Vector3 offset = GameConfigs.CardOnBoardOffset2;

        // Position 1 shifts the row left by its full width so it ends just before the area; for
        // example, 5 cards start at area.x - 5*offset.x, and the last one lands at area.x -
        // offset.x.
        if (client_position == 1)
        {
            Vector3 area_pos = CardsArea.transform.position;

            start_postion = new Vector3(area_pos.x - (card_values.Length * offset.x),
                area_pos.y,
                start_postion.z);
        }
        else if (client_position == 2)
        {
            Vector3 area_pos = CardsArea2.transform.position;

            // Position 2 centers the row on CardsArea2. With 5 cards, central_index is 2, so the
            // cards span -2 to +2 offsets and the middle card sits on the area. Every branch keeps
            // the z value of CardsArea.
            int central_index = (card_values.Length / 2);

            start_postion = new Vector3(area_pos.x - (central_index * offset.x),
                area_pos.y,
                start_postion.z);
        }

        for (int i = 0; i < card_values.Length; i++)
        {
            CCard card = new CCard(GameId, card_values[i], i);

            // Views are taken in sequence from CardsUsedCount, so a second call continues with the
            // next unused items rather than reusing earlier ones.
            CardItemController item = ListCardItems[CardsUsedCount++];

            item.show(card.SpriteName, true, null);

            item.onMoveCard(item.gameObject.transform.position, start_postion, 0.25f, true);

            start_postion = start_postion + offset;

            // Depth restarts at 0 for each call, unlike CardsUsedCount.
            item.setDepth(used_count++);
        }
    }
}
