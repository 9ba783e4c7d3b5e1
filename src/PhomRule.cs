/*
 * Holds static card logic for Phom hands. It finds melds, which are same-suit runs of consecutive
 * ranks or three or four cards of one rank, picks the best set of melds, orders a hand for
 * display, and decides whether a card may be gambled or killed. getBestMelds and checkHasMeld
 * share one search: each card gets a list of candidate melds. Every mix of at most one candidate
 * per card is then tested by getMeldsFromListMelds, which rejects overlaps and applies the
 * killed-card rules. Cards are matched by Value and scored as Rank + 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class PhomRule {

  // sort cards after deal card
  public static void sortCards(ref List<CCard> cards, List<CCard> killed_cards) {
    // sort card by value
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);

    // get all cards
    List<CCard> cloned_cards = cloneCards(cards);

    // list sorted cards
    List<CCard> sorted_cards = new List<CCard>();

    // get all best melds
    List<List<CCard>> melds = getBestMelds(cloned_cards, killed_cards);
    if (melds != null) {
      foreach(List<CCard> meld in melds) {
        foreach(CCard card in meld) {
          sorted_cards.Add(card);
          // Removal is by Value, so the leftover list keeps only cards not yet placed.
          removeCardByValue(cloned_cards, card.Value);
        }
      }
    }

    // get remain cards can make meld
    if (cloned_cards.Count > 0) {
      // get all cards can make meld
      List<CCard> cards_can_make_meld = getAllCardsCanMakeMeld(cloned_cards);
      // Leftover cards that pair with another, by rank or by suit within two ranks, come before
      // cards that pair with nothing.
      if (cards_can_make_meld != null) {
        foreach(CCard card in cards_can_make_meld) {
          sorted_cards.Add(card);
          removeCardByValue(cloned_cards, card.Value);
        }
      }

      // get remain cards, the last cards that can not make any melds
      foreach(CCard card in cloned_cards) {
        sorted_cards.Add(card);
      }
    }

    // The caller's list is replaced by one built from cloneCards copies, so Value and Index carry
    // over but not the original objects.
    cards = sorted_cards;
  }

  public static List<CCard> cloneCards(List<CCard> cards) {
    List<CCard> result = new List<CCard>();
    foreach(CCard card in cards) {
      // Copies keep only Value and Index and are always made with GameCode.PHOM.
      CCard new_card = new CCard(GameCode.PHOM, card.Value, card.Index);
      result.Add(new_card);
    }
    return result;
  }

  // return list melds
  public static List<List<CCard>> getBestMelds(List<CCard> cards, List<CCard> killed_cards) {
    // sort cards
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);

    // list melds
    List<List<List<CCard>>> all_melds = new List<List<List<CCard>>>();
    // all_melds[i] lists the candidates of the i-th card that is in some meld, so a three-card
    // meld appears in three of these lists.
    foreach(CCard card in cards) {
      List<List<CCard>> melds = getAllMeldsHasCard(cards, card);
      if (melds == null || melds.Count == 0) continue;
      all_melds.Add(melds);
    }

    // indexes works like an odometer: -1 takes no meld for that card, and any other value picks a
    // candidate. For example, two cards with 2 and 1 candidates visit 3*2=6 states, from (-1,-1)
    // to (1,0), before wrapping back.
    List<int> indexes = new List<int>();
    for (int i = 0; i < all_melds.Count; i++) {
      indexes.Add(-1);
    }
    bool finish = false;
    // Starting at 0 with a strict > test means the first top-scoring arrangement wins, and the
    // result stays null when none is valid.
    int max_sum = 0;
    List<List<CCard>> melds_has_max_sum = null;
    while (!finish) {
      List<List<CCard>> list_melds = new List<List<CCard>>();
      for (int i = 0; i < all_melds.Count; i++) {
        if (indexes[i] >= 0) list_melds.Add(all_melds[i][indexes[i]]);
      }

      // An arrangement that repeats a meld, overlaps, or breaks the killed-card rules comes back
      // null and is skipped.
      List<List<CCard>> melds = getMeldsFromListMelds(list_melds, killed_cards);
      if (melds != null) {
        List<CCard> melds_cards = new List<CCard>();
        foreach(List<CCard> meld in melds) {
          foreach(CCard card in meld) {
            melds_cards.Add(card);
          }
        }
        int melds_sum = getCardsSum(melds_cards);
        if (melds_sum > max_sum) {
          max_sum = melds_sum;
          melds_has_max_sum = melds;
        }
      }

      // Advance the last position; when it passes its candidate count it resets to -1 and carries
      // into the one before.
      int level = indexes.Count - 1;
      while (level >= 0) {
        indexes[level]++;
        if (indexes[level] == all_melds[level].Count) {
          indexes[level] = -1;
          level--;
        } else {
          break;
        }
      }
      // check finish
      finish = true;
      // The loop ends only after a full wrap back to all -1; that state gives an empty list and is
      // never a result.
      foreach(int index in indexes) {
        if (index >= 0) {
          finish = false;
        }
      }
    }

    return melds_has_max_sum;
  }

  // check if can make meld
  private static bool checkHasMeld(List<CCard> cards, List<CCard> killed_cards) {
    // sort cards
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);

    // list melds
    List<List<List<CCard>>> all_melds = new List<List<List<CCard>>>();
    // Same candidate lists and odometer as getBestMelds, but it stops at the first valid
    // arrangement instead of scoring them all.
    foreach(CCard card in cards) {
      List<List<CCard>> melds = getAllMeldsHasCard(cards, card);
      if (melds == null || melds.Count == 0) continue;
      all_melds.Add(melds);
    }

    List<int> indexes = new List<int>();
    for (int i = 0; i < all_melds.Count; i++) {
      indexes.Add(-1);
    }
    bool finish = false;
    while (!finish) {
      List<List<CCard>> list_melds = new List<List<CCard>>();
      for (int i = 0; i < all_melds.Count; i++) {
        if (indexes[i] >= 0) list_melds.Add(all_melds[i][indexes[i]]);
      }

      List<List<CCard>> melds = getMeldsFromListMelds(list_melds, killed_cards);
      if (melds != null) {
        return true;
      }

      int level = indexes.Count - 1;
      while (level >= 0) {
        indexes[level]++;
        if (indexes[level] == all_melds[level].Count) {
          indexes[level] = -1;
          level--;
        } else {
          break;
        }
      }
      // check finish
      finish = true;
      foreach(int index in indexes) {
        if (index >= 0) {
          finish = false;
        }
      }
    }

    return false;
  }

  private static List<List<CCard>> getAllMeldsHasCard(List<CCard> cards, CCard selected_card) {
    // sort cards by value
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);

    List<List<CCard>> melds = new List<List<CCard>>();
    // check straight type first
    for (MeldType type = MeldType.STRAIGHT; type <= MeldType.SAME_RANK; type++) {
      // A null for one type is skipped, so the result may be empty but is never null.
      List<List<CCard>> list_melds = getMeldsHasCardByType(cards, selected_card, type);
      if (list_melds == null) continue;
      foreach(List<CCard> meld in list_melds) {
        melds.Add(meld);
      }
    }
    return melds;
  }

  private static List<List<CCard>> getMeldsHasCardByType(List<CCard> cards, CCard selected_card, MeldType type) {
    // sort cards by value
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);
    
    List<List<CCard>> all_melds = new List<List<CCard>>();

    List<CCard> cards_of_meld = new List<CCard>();

    if (type == MeldType.STRAIGHT) {
      cards_of_meld.Add(selected_card);

      // from selected card, find each next card in rank
      CardRank last_rank = selected_card.Rank;
      // If the selected card is not in the list, the run keeps one card and the method returns
      // null.
      if (getCardByValue(cards, selected_card.Value) != null) {
        // Makes one pass over the value-sorted list, so a run grows only when the next same-suit
        // rank is met later in that order; runs only grow upward from the selected card.
        foreach(CCard card in cards) {
          if (card.Suit == selected_card.Suit && (int)card.Rank == (int)last_rank + 1) {
            cards_of_meld.Add(card);
            last_rank++;
          }
        }
      }

      // only meld which has at lease 3 cards
      if (cards_of_meld.Count < 3) {
        return null;
      }

      // Emits the whole run and each shorter prefix down to three cards as separate copies; e.g. a
      // five-card run gives melds of 5, 4 and 3 cards.
      while (cards_of_meld.Count >= 3) {
        // add to melds
        List<CCard> same_cards = cloneCards(cards_of_meld);
        all_melds.Add(same_cards);
        cards_of_meld.RemoveAt(cards_of_meld.Count - 1);
      }
    } else if (type == MeldType.SAME_RANK) {
      // Gathers every card of the selected card's rank, including the selected card.
      if (getCardByValue(cards, selected_card.Value) != null) {
        foreach(CCard card in cards) {
          if (card.Rank == selected_card.Rank) {
            cards_of_meld.Add(card);
          }
        }
      }

      // only meld has at least 3 same cards
      if (cards_of_meld.Count < 3 || cards_of_meld.Count > 4) {
        return null;
      }
      // The full set holds the list's own card objects, while the subsets below are copies.
      all_melds.Add(cards_of_meld);

      // With four cards, each one is left out in turn, giving five candidates: the full set plus
      // four triples.
      if (cards_of_meld.Count == 4) {
        for (int i = 0; i < 4; i++) {
          List<CCard> same_cards = cloneCards(cards_of_meld);
          same_cards.RemoveAt(i);
          all_melds.Add(same_cards);
        }
      } 
    }

    return all_melds;
  }

  private static CCard getCardByValue(List<CCard> cards, int value) {
    return cards.FirstOrDefault(card => card.Value == value);
  } 

  private static CCard getCardByRank(List<CCard> cards, CardRank rank) {
    return cards.FirstOrDefault(card => card.Rank == rank);
  }

  private static void removeCardByValue(List<CCard> cards, int value) {
    CCard card = getCardByValue(cards, value);
    cards.Remove(card);
  }

  // get list melds to show when knocked cards
  private static List<List<CCard>> getMeldsFromListMelds(List<List<CCard>> list_melds, List<CCard> killed_cards) {
    if (list_melds == null || list_melds.Count == 0) return null;

    // A lone meld must contain every killed card and at most one of them; with no killed cards it
    // always passes.
    if (list_melds.Count == 1) {
      int killed_card_count = 0;
      bool has_all_killed_cards = true;
      foreach(CCard killed_card in killed_cards) {
        if (getCardByValue(list_melds[0], killed_card.Value) == null) {
          has_all_killed_cards = false;
          break;
        } else {
          killed_card_count++;
        }
      }
      return (has_all_killed_cards && killed_card_count <= 1) ? list_melds : null;
    }

    // list melds has at least 2 meld
    bool has_same_cards = false;
    // Overlap is judged by Value, and any shared card rejects the whole arrangement.
    for (int i = 0; i < list_melds.Count - 1; i++) {
      for (int j = i+1; j < list_melds.Count; j++) {
        if (checkTwoMeldHasSameCard(list_melds[i], list_melds[j])) {
          has_same_cards = true;
          break;
        }
      }
    }
    if (!has_same_cards) {
      bool is_finish = true;
      List<CCard> knock_cards = new List<CCard>();
      foreach(List<CCard> meld in list_melds) {
        List<CCard> cloned_meld = meld;
        foreach(CCard card in cloned_meld) {
          knock_cards.Add(card);
        }

        // Each meld may carry at most one killed card; e.g. killed A and B in separate melds pass,
        // but both in one meld fail.
        int killed_card_count = 0;
        foreach(CCard killed_card in killed_cards) {
          if (getCardByValue(meld, killed_card.Value) != null) {
            killed_card_count++;
          }
        }

        if (killed_card_count > 1) {
          is_finish = false;
        }
      }

      // Every killed card must also appear somewhere in the chosen melds.
      foreach(CCard killed_card in killed_cards) {
        if (getCardByValue(knock_cards, killed_card.Value) == null) {
          is_finish = false;
          break;
        }
      }

      return is_finish ? list_melds : null;
    }

    return null;
  }

  /// <summary>
  /// Adds into cards1 itself each card of cards2 whose Value it lacks, then returns that same list.
  /// </summary>
  private static List<CCard> mergeCards(List<CCard> cards1, List<CCard> cards2) {
    List<CCard> result = cards1;
    foreach(CCard card in cards2) {
      if (getCardByValue(result, card.Value) != null) continue;
      result.Add(card);
    }
    return result;
  }

  private static bool checkTwoMeldHasSameCard(List<CCard> cards1, List<CCard> cards2) {
    foreach(CCard card1 in cards1) {
      foreach(CCard card2 in cards2) {
        if (card1.Value == card2.Value) {
          return true;
        }
      }
    }
    return false;
  }

  // get sum of cards
  private static int getCardsSum(List<CCard> cards) {
    // A null list scores -1; otherwise ranks 0, 1 and 2, for example, give 1+2+3=6.
    if (cards == null) return -1;

    int sum = 0;
    foreach(CCard card in cards) {
      sum += (int)card.Rank + 1;
    }
    return sum;
  }

  // get list cards that can make meld
  private static List<CCard> getAllCardsCanMakeMeld(List<CCard> cards) {
    // sort cards
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);
    
    // list meld which has 2 card
    List<List<CCard>> small_melds = new List<List<CCard>>();
    // A pair counts when ranks match, or when suits match and ranks differ by at most two, e.g.
    // rank values 4 and 6.
    for (int i = 0; i < cards.Count - 1; i++) {
      for (int j = i+1; j < cards.Count; j++) {
        if (cards[i].Rank == cards[j].Rank || (cards[i].Suit == cards[j].Suit && Mathf.Abs((int)cards[i].Rank - (int)cards[j].Rank) <= 2)) {
          List<CCard> meld = new List<CCard>();
          meld.Add(cards[i]);
          meld.Add(cards[j]);
          small_melds.Add(meld);
        }
      }
    }

    List<CCard> result = new List<CCard>();
    int index = 0;
    // When a pair shares a card with a later pair, both are added and removed; index stays put
    // because the list shifts into that slot.
    while (index < small_melds.Count) {
      bool has_same_cards = false;
      List<CCard> meld1 = small_melds[index];
      for (int i = index+1; i < small_melds.Count; i++) {
        List<CCard> meld2 = small_melds[i];
        if (checkTwoMeldHasSameCard(meld1, meld2)) {
          foreach(CCard card in meld1) {
            if (getCardByValue(result, card.Value) == null) {
              result.Add(card);
            }
          }
          foreach(CCard card in meld2) {
            if (getCardByValue(result, card.Value) == null) {
              result.Add(card);
            }
          }
          small_melds.Remove(meld1);
          small_melds.Remove(meld2);
          has_same_cards = true;
          break;
        }
      }
      if (!has_same_cards) index++;
    }
    // Remaining pairs are added too, so the result is every paired card, with chained pairs first
    // and no Value repeated.
    foreach(List<CCard> meld in small_melds) {
      foreach(CCard card in meld) {
        if (getCardByValue(result, card.Value) == null) {
          result.Add(card);
        }
      }
    }
    return result;
  }

  public static bool canGambleCard(CCard selected_card, List<CCard> cards, List<CCard> killed_cards) {
    // sort cards by value
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);

    // clone cards
    List<CCard> cloned_cards = cloneCards(cards);

    // With killed cards, a killed card cannot be gambled, and the hand without the chosen card
    // must still form melds holding every killed card, at most one per meld.
    if (killed_cards.Count > 0) {
      // killed cards can not be gambled
      if (getCardByValue(killed_cards, selected_card.Value) != null) {
        return false;
      }

      // remove selected card
      removeCardByValue(cloned_cards, selected_card.Value);

      // check hand has meld after gambled
      return checkHasMeld(cloned_cards, killed_cards);
    }
    return true;
  }

  /// <summary>
  /// The card joins copies of both the hand and the killed list, so the enlarged hand must form
  /// melds holding every killed card and this one, at most one per meld.
  /// </summary>
  public static bool canKillCard(CCard selected_card, List<CCard> cards, List<CCard> killed_cards) {
    // sort cards by value
    Utils.Sort<int, CCard>(ref cards, (CCard card) => card.Value, Utils.Dir.ASCENDING);

    // clone cards
    List<CCard> cloned_cards = cloneCards(cards);
    List<CCard> cloned_killed_cards = cloneCards(killed_cards);

    // add killed card to hand cards
    cloned_cards.Add(selected_card);
    cloned_killed_cards.Add(selected_card);

    // check hand has meld after kill card
    return checkHasMeld(cloned_cards, cloned_killed_cards);
  }

  /// <summary>
  /// True only for a non-empty hand in which no two cards pair under the rule used by
  /// getAllCardsCanMakeMeld.
  /// </summary>
  public static bool checkKnockEmpty(List<CCard> cards) {
    if (cards == null || cards.Count == 0) return false;

    for (int i = 0; i < cards.Count - 1; i++) {
      for (int j = i+1; j < cards.Count; j++) {
        if (cards[i].Rank == cards[j].Rank || (cards[i].Suit == cards[j].Suit && Mathf.Abs((int)cards[i].Rank - (int)cards[j].Rank) <= 2)) {
          return false;
        }
      }
    }
    return true;
  }

  public static PhomKnockType getKnockType(List<CCard> cards, List<CCard> killed_cards) {
    List<List<CCard>> melds = getBestMelds(cards, killed_cards);
    if (melds == null || melds.Count == 0) return PhomKnockType.NONE;

    int meld_cards_count = 0;
    foreach(List<CCard> meld in melds) {
      foreach(CCard card in meld) {
        meld_cards_count++;
      }
    }

    // FULL when every card is in the best melds, NORMAL when exactly one is left over, e.g. nine
    // of ten cards; otherwise NONE.
    if (meld_cards_count == cards.Count) {
      return PhomKnockType.FULL;
    } else if (meld_cards_count == cards.Count - 1) {
      return PhomKnockType.NORMAL;
    }
    return PhomKnockType.NONE;
  }

  // get sum of cards
  public static int getRemainCardsSum(List<CCard> remain_cards) {
    int sum = 0;
    foreach(CCard card in remain_cards) {
      sum += (int)card.Rank + 1;
    }
    return sum;
  }

  /// <summary>
  /// True only when the best arrangement, with no killed cards, is one meld that uses every card;
  /// four cards of one rank pass, but two runs of three fail.
  /// </summary>
  public static bool checkCardsIsMeld(List<CCard> cards) {
    List<List<CCard>> melds = getBestMelds(cards, new List<CCard>());
    if (melds != null && melds.Count == 1) {
      int sum = 0;
      foreach(List<CCard> meld in melds) {
        sum += meld.Count;
      }
      if (sum == cards.Count) {
        return true;
      }
    }
    return false;
  }

}
