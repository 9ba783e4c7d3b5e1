/*
 * Manages one player's hand in Phom on screen. It handles card selection for the current phase,
 * re-sorts and lays out the hand, reveals cards at round end, and shows the end-of-round banner
 * and sounds. ListCards holds the card data and ListCardItems holds the card views. CCard.Index
 * links each card to its view slot, so reordering ListCards moves views without reassigning slots.
 * Selection rules depend on the PhomStatus passed in. Sorting is left to PhomRule, and point
 * totals count each card as its rank value plus one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class PhomPlayerController : BasePlayerController {

  public GameObject CardPoint;
  public UILabel lblCardPoint;

  public PhomStatus SubStatus {
    get;
    set;
  }

  /// <summary>
  /// Next free slot in ListCardItems. onOpenAllCards takes revealed slots from here and advances
  /// it, then hides the slots after it.
  /// </summary>
  public int CardsUsedCount {
    get;
    set;
  }

  public int CardsGambleCount {
    get;
    set;
  }

  public int NumCard {
    get;
    set;
  }

  public List<CCard> ListKilledCards {
    get;
    set;
  }

  public List<CCard> ListGambleCards {
    get;
    set;
  }

  public List<CardItemController> ListKilledCardItems {
    get;
    set;
  }

  public List<CardItemController> ListGambleCardItems {
    get;
    set;
  }

  public List<List<CCard>> ListMelds {
    get;
    set;
  }

  public List<SendCardData> ListSendCardDatas {
    get;
    set;
  }

  /// <summary>
  /// Parallel to ListSendCardDatas. Entry i tracks whether ListSendCardDatas[i]'s card is selected,
  /// and onSelectCards writes it by that index, so both lists need the same length.
  /// </summary>
  public List<bool> ListSendCardSelected {
    get;
    set;
  }

  /// <summary>
  /// Toggles selection of the card in slot card_index, following the rules for status; any other
  /// status only plays the click sound. The card data is the ListCards entry whose Index equals
  /// that slot.
  /// </summary>
  public void onSelectCards(int card_index, PhomStatus status) {
    // cards not in hand
    CardItemController ctrl = ListCardItems[card_index];
    if (ctrl.Opened) return;

    CCard selected_card = ListCards.FirstOrDefault(c => c.Index == card_index);

    SoundController.play(SoundController.Instance.ClickCard);

    // At most one card stays selected: clicking the selected card clears it, while clicking
    // another clears all others first.
    if (status == PhomStatus.GAMBLE_CARD) {
      if (selected_card.Selected) {
        selected_card.Selected = !selected_card.Selected;
        ctrl.onSelectCard(selected_card.Selected);
      } else {
        // deselect all cards but selected card (singe selection only)
        doUnSelectAllCards();

        // select selected card
        selected_card.Selected = !selected_card.Selected;
        ctrl.onSelectCard(selected_card.Selected);
      }
    } else if (status == PhomStatus.SET_SHOW_MELD) {
      if (ListMelds == null || ListMelds.Count == 0) return;

      selected_card.Selected = !selected_card.Selected;
      ctrl.onSelectCard(selected_card.Selected);
    } else if (status == PhomStatus.SET_SEND_CARD) {
      // Only cards whose Value appears in ListSendCardDatas can toggle, and the flag at the
      // matching position in ListSendCardSelected follows the card.
      if (ListSendCardDatas == null) return;

      SendCardData select_card_data = ListSendCardDatas.FirstOrDefault(s => s.CardValue == selected_card.Value);
      if (select_card_data == null) return;
      
      selected_card.Selected = !selected_card.Selected;
      ctrl.onSelectCard(selected_card.Selected);

      int index = ListSendCardDatas.IndexOf(select_card_data);
      ListSendCardSelected[index] = selected_card.Selected;
    }
  }

  public void onSortCards() {
    bool has_select = false;
    foreach(CCard card in ListCards) {
      if (card.Selected) {
        has_select = true;
        break;
      }
    }

    // With any card selected, the current order is kept and only laid out again; otherwise
    // PhomRule.sortCards replaces ListCards. Every card ends deselected.
    if (!has_select) {
      PhomRule.sortCards(ref ListCards, ListKilledCards);
    }

    Vector3 card_offset = GameConfigs.CardOnHandOffset;
    Vector3 sort_pos = this.CardsArea.transform.position;
    foreach(CCard card in ListCards) {
      card.Selected = false;
      CardItemController card_item = ListCardItems[card.Index];

      // List position sets both depth and target; e.g. the third card gets depth 2 and moves to
      // the area position plus 2 * CardOnHandOffset.
      int new_depth = ListCards.IndexOf(card);
      card_item.setDepth(new_depth);
      card_item.onMoveCard(card_item.gameObject.transform.position, sort_pos + new_depth * card_offset, 0.25f, true);
    }
  }

  /// <summary>
  /// Cards whose Value appears in unless keep their selection; a null list clears every card.
  /// </summary>
  private void doUnSelectAllCards(List<CCard> unless = null) {
    foreach(CCard card in ListCards) {
      if (unless != null) {
        CCard card1 = unless.FirstOrDefault(c => c.Value == card.Value);
        if (card1 != null) continue;
      }
      card.Selected = false;
      CardItemController card_item = ListCardItems[card.Index];
      card_item.onSelectCard(false);
    }
  }

  /// <summary>
  /// Coroutine. A balance of zero or more shows a win text, with its own key when
  /// killed_last_round_card is set; below zero shows a loss text. It replays the balance fade,
  /// waits 2.5 s, then hides the banner and label.
  /// </summary>
  public IEnumerator setResultKilledCard(long result_balance, bool killed_last_round_card = false) {
    EndGameEffect.SetActive(true);

    if (result_balance >= 0) {    // player win card
      EndGameEffect.GetComponentInChildren<UILabel>().text = killed_last_round_card ? Config.GetText("PHOM_AN_CHOT") : Config.GetText("PHOM_AN");
    } else {    // player lose card
      EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_THUA");
    }

    TweenAlpha tween_alpha = lblResultBalance.gameObject.GetComponent<TweenAlpha>();
    tween_alpha.ResetToBeginning();
    tween_alpha.PlayForward();

    setResultBalance(result_balance);

    yield return new WaitForSeconds(2.5f);

    EndGameEffect.SetActive(false);
    lblResultBalance.gameObject.SetActive(false);
  }

  /// <summary>
  /// Points are the sum of rank value plus one over card_values. The point badge shows only for 1
  /// to 8 cards, and the local player's cards are not moved.
  /// </summary>
  public void onOpenAllCards(int[] card_values, int client_position, bool knock) {
    int card_point = 0;
    if (Id == Mine.Id) {    // me
      for (int i = 0 ; i < card_values.Length; i++) {
        CCard card = new CCard(GameId, card_values[i], i);
        card_point += (int)card.Rank + 1;
      }

      CardPoint.SetActive(card_values.Length > 0 && card_values.Length < 9);
      lblCardPoint.text = card_point + " " + Config.GetText("TXT_POINT");

    } else {          // other player
      int open_index = 0;
      Vector3 pos = this.CardsArea.transform.position;
      Vector3 offset = GameConfigs.CardOnBoardOffset2;
      if (client_position == 1) {
        Vector3 card_area_pos = CardsArea.transform.position;
        // For position 1 the row starts offset.x times the count back in x; e.g. 3 cards with
        // offset.x 40 land at x-120, x-80 and x-40.
        pos = new Vector3(card_area_pos.x - offset.x * card_values.Length, card_area_pos.y, pos.z);
      }

      for (int i = 0; i < card_values.Length; i++) {
        CCard card = new CCard(GameId, card_values[i], i);
        // Revealed cards take the slots after those already used, advancing CardsUsedCount.
        CardItemController card_item = ListCardItems[CardsUsedCount++];
        card_item.show(card.SpriteName, true);
        card_item.onMoveCard(CardsArea.transform.position, pos, 0.25f, true);
        pos += offset;
        card_item.setDepth(open_index++);
        card_item.Background.color = new Color32(100, 100, 100, 255);
        card_point += (int)card.Rank + 1;
      }

      // Later slots up to the game's per-player count are hidden; without knock, slots already
      // opened stay visible.
      for (int i = CardsUsedCount; i < GameConfigs.NumCardsPerPlayer[GameId]; i++) {
        if (!knock && ListCardItems[i].Opened) continue;
        ListCardItems[i].gameObject.SetActive(false);
      }

      CardPoint.SetActive(card_values.Length > 0 && card_values.Length < 9);
      lblCardPoint.text = card_point + " " + Config.GetText("TXT_POINT");
    }    
  }

  public void onNotHaveAnyMeld() {
    EndGameEffect.SetActive(true);
    EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_MOM");
  }

  public void onSetRankInBoard(PhomKnockType knock_type, int rank_in_board, bool has_compensation = false) {
    EndGameEffect.SetActive(true);
    // Rank 0 picks a text by knock type, and ranks 1 and 2 hide the banner when has_compensation
    // is set. Other ranks and unlisted knock types keep the previous text.
    if (rank_in_board == 0) {
      if (knock_type == PhomKnockType.NONE || knock_type == PhomKnockType.ALL_NOT_HAS_MELD) {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_NHAT");
      } else if (knock_type == PhomKnockType.FULL) {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_U_TRON");
      } else if (knock_type == PhomKnockType.EMPTY) {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_U_KHAN");
      } else if (knock_type == PhomKnockType.NORMAL) {
        if (has_compensation) {
          EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_U_DEN");
        } else {
          EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_U");
        }
      }
    } else if (rank_in_board == 1) {
      if (!has_compensation) {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_NHI");
      } else {
        EndGameEffect.SetActive(false);
      }
    } else if (rank_in_board == 2) {
      if (!has_compensation) {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_BA");
      } else {
        EndGameEffect.SetActive(false);
      }
    } else if (rank_in_board == 3) {
      if (has_compensation) {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_DEN_LANG");
      } else {
        EndGameEffect.GetComponentInChildren<UILabel>().text = Config.GetText("PHOM_BET");
      }
    }

    // Plays a sound only for the local player: win for rank 0, lose for any other rank.
    if (Id == Mine.Id) {
      if (rank_in_board == 0) {
        SoundController.play(SoundController.Instance.Win);
      } else {
        SoundController.play(SoundController.Instance.Lose);
      }
    }
  }
}
