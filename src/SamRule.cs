/*
 * Implements the Sam hand rules: it classifies a set of cards, decides whether one set beats the
 * set on the board, suggests a playable set from a hand and detects hands that win outright.
 * getCardsByType pulls the first combination of a type from a sorted hand. getCardsType and the
 * suggestion methods build on it, and canGambleCards gives the final verdict on a suggestion. The
 * suggestion methods search copies made by cloneCards and remove each rejected combination before
 * searching again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SamRule
{
	/// <summary>
	/// When all is true the cards sort by Value. Otherwise the hand sorts by Rank if it holds a two
	/// together with an ace or a three, and by Value in any other case.
	/// </summary>
	public static void sortCards (ref List<CCard> cards, bool all = true, Utils.Dir direction = Utils.Dir.ASCENDING)
	{
		if (all) {
			Utils.Sort (ref cards, card => card.Value, direction);
		} else {
			CCard ace = cards.FirstOrDefault (card => card.Rank == CardRank.ACE);
			CCard two = cards.FirstOrDefault (card => card.Rank == CardRank.TWO);
			CCard three = cards.FirstOrDefault (card => card.Rank == CardRank.THREE);
			if ((ace != null && two != null) || (three != null && two != null)) {
				Utils.Sort (ref cards, card => card.Rank, direction);
			} else {
				Utils.Sort (ref cards, card => card.Value, direction);
			}
		}
	}

	/// <summary>
	/// Works on the hand after sorting by Value, so cards of equal rank sit side by side. The
	/// straight types return null when no run exists. Four, three and pair return an empty list in
	/// that case, as does an unhandled type, so callers test for both.
	/// </summary>
	public static List<CCard> getCardsByType (SamCardType type, List<CCard> cards)
	{
		
		sortCards (ref cards);

		List<CCard> type_cards = new List<CCard> ();

		if (type == SamCardType.DOUBLE_FOUR_OF_KIND) {
			int count_true = 0;
			if (cards.Count < 7) {
				return null;
			}

			for (int i = 0; i < cards.Count - 3; i++) {
				// In sorted order, cards i and i+3 share a rank only if all four cards from i to
				// i+3 do.
				if (cards [i].Rank == cards [i + 3].Rank) {
					type_cards.Add (cards [i]);
					type_cards.Add (cards [i + 1]);
					type_cards.Add (cards [i + 2]);
					type_cards.Add (cards [i + 3]);
					count_true++;
					if (count_true == 2) {
						return type_cards;
					}
				}
			}

		} else if (type == SamCardType.FOUR_OF_KIND) {
			for (int i = 0; i < cards.Count - 3; i++) {
				if (cards [i].Rank == cards [i + 3].Rank) {
					type_cards.Add (cards [i]);
					type_cards.Add (cards [i + 1]);
					type_cards.Add (cards [i + 2]);
					type_cards.Add (cards [i + 3]);
					return type_cards;
				}
			}
	
		} else if (type == SamCardType.STRAIGHT) {
			// Builds a greedy run from each start card. A card one rank higher extends the run,
			// and an ace may follow a king. A two joins only when the run began at an ace. A card
			// of the current rank replaces the run's last card; for example, ranks 3,4,4,5 end
			// with the second 4. The first run of three or more cards is returned.
			for (int i = 0; i < cards.Count - 2; i++) {
				type_cards = new List<CCard> ();
				type_cards.Add (cards [i]);
				CardRank index_rank = cards [i].Rank;
				bool from_ace = (index_rank == CardRank.ACE);
				for (int j = i + 1; j < cards.Count; j++) {
					CCard card = cards [j];
					if (card.Rank == index_rank + 1 || (index_rank == CardRank.KING && card.Rank == CardRank.ACE)) {
						if (!from_ace && card.Rank == CardRank.TWO) {
							continue;
						} else {
							type_cards.Add (card);
							index_rank = card.Rank;
						}
					} else if (card.Rank == index_rank) {
						type_cards [type_cards.Count - 1] = card;
					}
				}

				if (type_cards.Count >= 3) {
					return type_cards;
				}
			}

			return null;
		} else if (type == SamCardType.STRAIGHT_2) {
			// Re-sorts by Rank, so a two extends a run like any other next rank, and there is no
			// king-to-ace step.
			Utils.Sort (ref cards, card => card.Rank);
			
			for (int i = 0; i < cards.Count - 2; i++) {
				type_cards = new List<CCard> ();
				type_cards.Add (cards [i]);
				CardRank index_rank = cards [i].Rank;

				for (int j = i + 1; j < cards.Count; j++) {
					CCard card = cards [j];
					if (card.Rank == index_rank + 1) {
						type_cards.Add (card);
						index_rank = card.Rank;
					} else if (card.Rank == index_rank) {
						type_cards [type_cards.Count - 1] = card;
					}
				}
				
				if (type_cards.Count >= 3) {
					return type_cards;
				}
			}
			
			return null;
		} else if (type == SamCardType.THREE_OF_KIND) {
			for (int i = 0; i < cards.Count - 2; i++) {
				if (cards [i].Rank == cards [i + 2].Rank) {
					type_cards.Add (cards [i]);
					type_cards.Add (cards [i + 1]);
					type_cards.Add (cards [i + 2]);
					return type_cards;
				}
			}
		} else if (type == SamCardType.PAIR) {
			for (int i = 0; i < cards.Count - 1; i++) {
				if (cards [i].Rank == cards [i + 1].Rank) {
					type_cards.Add (cards [i]);
					type_cards.Add (cards [i + 1]);
					return type_cards;
				}
			}
		} else if (type == SamCardType.ONE_CARD) {
			type_cards.Add (cards [0]);
			return type_cards;
		}

		return type_cards;
	}

	/// <summary>
	/// Expects a sorted set, so its first and last cards bound each same-rank group. Eight cards
	/// form a double four when cards 0–3 and cards 4–7 each share a rank. Any other set counts as a
	/// straight only if the extracted run uses every card.
	/// </summary>
	public static SamCardType getCardsType (List<CCard> cards)
	{
		int count = cards.Count;

		if (cards == null || count == 0) {
			return SamCardType.NONE;
		}

		if (count == 1) {
			return SamCardType.ONE_CARD;
		}
		if (count == 2 && cards [0].Rank == cards [1].Rank) {
			return SamCardType.PAIR;
		}
		if (count == 3 && cards [0].Rank == cards [2].Rank) {
			return SamCardType.THREE_OF_KIND;
		}
		if (count == 4 && cards [0].Rank == cards [3].Rank) {
			return SamCardType.FOUR_OF_KIND;
		}
		if (count == 8 && cards [0].Rank == cards [3].Rank && cards [4].Rank == cards [7].Rank) {
			return SamCardType.DOUBLE_FOUR_OF_KIND;
		}
		List<CCard> ace_card = getCardsByType (SamCardType.STRAIGHT, cards);
		if (ace_card != null && ace_card.Count == count) {
			return SamCardType.STRAIGHT;
		}

		List<CCard> two_card = getCardsByType (SamCardType.STRAIGHT_2, cards);
		if (two_card != null && two_card.Count == count) {
			return SamCardType.STRAIGHT_2;
		}

		return SamCardType.NONE;
	}

	/// <summary>
	/// The copies keep Value and Index, so a search can remove cards without touching the caller's
	/// list.
	/// </summary>
	static List<CCard> cloneCards (List<CCard> cards)
	{
		List<CCard> clone_cards = new List<CCard> ();
		foreach (CCard card in cards) {
			CCard clone_card = new CCard (GameCode.SAM, card.Value, card.Index);
			clone_cards.Add (clone_card);
		}
		return clone_cards;
	}

	/// <summary>
	/// Sorts both lists with all set to false before classifying them. A null or empty board
	/// accepts any recognised type.
	/// </summary>
	public static bool canGambleCards (List<CCard> board_cards, List<CCard> player_cards)
	{
		if (board_cards != null && board_cards.Count > 0) {
			sortCards (ref board_cards, false);
		}
		sortCards (ref player_cards, false);

		SamCardType player_cards_type = getCardsType (player_cards);

		if (board_cards == null || board_cards.Count == 0) {
			return player_cards_type != SamCardType.NONE;
		}

		SamCardType board_cards_type = getCardsType (board_cards);

		if (player_cards_type == SamCardType.NONE) {
			return false;
		}

		int board_num = board_cards.Count;
		int player_num = player_cards.Count;
		CCard player_card = player_cards [player_num - 1];
		CCard board_card = board_cards [board_num - 1];

		// The types must match, with the two straight kinds treated as interchangeable, and the
		// counts must be equal. Then the player's top card needs an equal or higher Value and a
		// different Rank. For example, a pair of sevens beats a pair of fives, but a single card
		// never beats a single of its own rank.
		if (player_cards_type == board_cards_type ||
			(player_cards_type == SamCardType.STRAIGHT && board_cards_type == SamCardType.STRAIGHT_2) ||
			(player_cards_type == SamCardType.STRAIGHT_2 && board_cards_type == SamCardType.STRAIGHT)) {
			if (player_num == board_num) {
				return player_card.Value >= board_card.Value && player_card.Rank != board_card.Rank;
			}
		}

		// Reached when the type or the count differs. Here a single two yields only to four of a
		// kind, and a pair of twos only to a double four.
		if (board_cards_type == SamCardType.ONE_CARD && board_card.Rank == CardRank.TWO) {
			return player_cards_type == SamCardType.FOUR_OF_KIND;
		}

		if (board_cards_type == SamCardType.PAIR && board_card.Rank == CardRank.TWO) {
			return player_cards_type == SamCardType.DOUBLE_FOUR_OF_KIND;
		}

		return false;
	}

	/// <summary>
	/// Suggests hand cards that can be played on board_cards. When selected_card is given, the set
	/// must hold a card of its rank, and that exact card is swapped in. The board's type decides
	/// which types to try. For each type, combinations come from a copy of the hand one by one
	/// until one passes or the copy runs out. Returns null when nothing fits.
	/// </summary>
	public static List<CCard> getCardsCanGamble (List<CCard> board_cards, List<CCard> player_cards, CCard selected_card = null)
	{
		if (board_cards != null && board_cards.Count > 0) {
			sortCards (ref board_cards, false);
		}
		sortCards (ref player_cards);

		List<SamCardType> types = new List<SamCardType> ();
		SamCardType board_cards_type = SamCardType.NONE;
		CCard board_card = null;
		// Single cards are not on this list, so an empty board never yields a lone-card
		// suggestion.
		if (board_cards == null || board_cards.Count == 0) {
			types.Add (SamCardType.FOUR_OF_KIND);
			types.Add (SamCardType.STRAIGHT);
			types.Add (SamCardType.STRAIGHT_2);
			types.Add (SamCardType.THREE_OF_KIND);
			types.Add (SamCardType.PAIR);
			types.Add (SamCardType.DOUBLE_FOUR_OF_KIND);
		} else {
			board_cards_type = getCardsType (board_cards);
			board_card = board_cards [board_cards.Count - 1];
		}

		if (board_cards_type == SamCardType.FOUR_OF_KIND) {
			types.Add (SamCardType.FOUR_OF_KIND);
		} else if (board_cards_type == SamCardType.DOUBLE_FOUR_OF_KIND) {
			types.Add (SamCardType.DOUBLE_FOUR_OF_KIND);
		} else if (board_cards_type == SamCardType.PAIR && board_card.Rank == CardRank.TWO) {
			types.Add (SamCardType.DOUBLE_FOUR_OF_KIND);
		} else if (board_cards_type == SamCardType.ONE_CARD && board_card.Rank == CardRank.TWO) {
			types.Add (SamCardType.FOUR_OF_KIND);
			types.Add (SamCardType.ONE_CARD);
		} else if (board_cards_type == SamCardType.STRAIGHT) {
			types.Add (SamCardType.STRAIGHT);
			types.Add (SamCardType.STRAIGHT_2);
		} else if (board_cards_type == SamCardType.STRAIGHT_2) {
			types.Add (SamCardType.STRAIGHT);
			types.Add (SamCardType.STRAIGHT_2);
		} else if (board_cards_type == SamCardType.THREE_OF_KIND) {
			types.Add (SamCardType.THREE_OF_KIND);
		} else if (board_cards_type == SamCardType.PAIR) {
			types.Add (SamCardType.PAIR);
		} else if (board_cards_type == SamCardType.ONE_CARD) {
			types.Add (SamCardType.ONE_CARD);
		}

		foreach (SamCardType type in types) {
			bool not_found = false;
			List<CCard> player_cards_clone = cloneCards (player_cards);
			while (!not_found) {
				List<CCard> type_cards = getCardsByType (type, player_cards_clone);
				if (type_cards == null || type_cards.Count == 0) {
					not_found = true;
					break;
				}
				#region normal
				if (type == SamCardType.DOUBLE_FOUR_OF_KIND || type == SamCardType.FOUR_OF_KIND || type == SamCardType.THREE_OF_KIND || type == SamCardType.PAIR || type == SamCardType.ONE_CARD) {
					if (canGambleCards (board_cards, type_cards)) {
						if (selected_card == null) {
							return type_cards;
						} else {
							// The set counts only if it holds a card of the selected rank. If that
							// card is not the selected card, the selected card from the copy takes
							// its place.
							CCard card = type_cards.FirstOrDefault (c => c.Rank == selected_card.Rank);

							int depth = type_cards.IndexOf (card);
							if (card != null) {
								CCard exactly_card = type_cards.FirstOrDefault (c => c.Value == selected_card.Value);
								if (exactly_card == null) {
									CCard exactly_card2 = player_cards_clone.FirstOrDefault (c => c.Value == selected_card.Value);
									type_cards [depth] = exactly_card2;
								}
								return type_cards;
							}
						}
					}
				} else if (type == SamCardType.STRAIGHT || type == SamCardType.STRAIGHT_2) {
					if (selected_card == null) {
						if (board_cards != null && board_cards.Count > 0) {
							// The run is ascending, so dropping cards from the front keeps its
							// highest cards at the board's length.
							while (type_cards.Count > board_cards.Count) {
								type_cards.RemoveAt (0);
							}
						}
						if (canGambleCards (board_cards, type_cards)) {
							return type_cards;
						}
					} else {
						if (board_cards == null || board_cards.Count == 0) {
							// chua co cai nao
							for (int i = 0; i < type_cards.Count; i++) {
								if (type_cards [i].Rank == selected_card.Rank) {
									if (type_cards [i].Value != selected_card.Value) {
										CCard exactly_card2 = player_cards_clone.FirstOrDefault (c => c.Value == selected_card.Value);
										type_cards [i] = exactly_card2;
									}
									return type_cards;
								}
							}
						} else {
							if (type_cards.Count >= board_cards.Count) {
								int ind = -1;
								for (int i = 0; i < type_cards.Count; i++) {
									if (type_cards [i].Rank == selected_card.Rank) {
										ind = i;
										if (type_cards [i].Value != selected_card.Value) {
											CCard exactly_card2 = player_cards_clone.FirstOrDefault (c => c.Value == selected_card.Value);
											type_cards [i] = exactly_card2;
										}
										break;
									}
								}
								if (ind >= 0) {
									int firstDepth = ind;
									List<CCard> tempCards = new List<CCard> ();
									// Fills a window of board length from the selected card
									// upward, then from just below it. For example, a run of 4–8
									// against a three-card board with 7 selected gives 7, 8, then
									// 6, sorted to 6,7,8.
									for (; (firstDepth < type_cards.Count && tempCards.Count < board_cards.Count); firstDepth++) {
										tempCards.Add (type_cards [firstDepth]);
									}
									firstDepth = ind - 1;
									for (; (firstDepth >= 0 && tempCards.Count < board_cards.Count); firstDepth--) {
										tempCards.Add (type_cards [firstDepth]);
									}
									Utils.Sort (ref tempCards, card => card.Value);
									
									if (canGambleCards (board_cards, tempCards)) {
										return tempCards;
									}
								}
							}
						}
					}
				}
				#endregion

				// Removes the rejected set from the copy by Value, so the next extraction finds a
				// different combination.
				foreach (CCard card in type_cards) {
					CCard c = player_cards_clone.FirstOrDefault (cc => cc.Value == card.Value);
					player_cards_clone.Remove (c);
				}
				if (player_cards_clone == null || player_cards_clone.Count == 0) {
					not_found = true;
					break;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Suggests a full set on an empty board from two or more selected cards. Up to four selected
	/// cards of one rank try four, three and pair, and each selected card must be in the set
	/// exactly. Four cards of one rank plus more selections try a double four. Mixed ranks try
	/// straights: each selected rank, including last_selected_card's, must appear, with the exact
	/// cards swapped in.
	/// </summary>
	public static List<CCard> getCardsCanGamble2 (List<CCard> player_cards, List<CCard> selected_cards, CCard last_selected_card)
	{
		sortCards (ref player_cards);

		List<SamCardType> types = new List<SamCardType> ();

		bool same_rank = true;
		int notDoubleFour = 0;

		for (int i = 1; i < selected_cards.Count; i++) {
			if (selected_cards [i].Rank != selected_cards [0].Rank || i > 3) {
				same_rank = false;
				if (i > 3) {
					notDoubleFour = 1;
				}
				break;
			}
		}

		if (same_rank) {
			types.Add (SamCardType.FOUR_OF_KIND);
			types.Add (SamCardType.THREE_OF_KIND);
			types.Add (SamCardType.PAIR);
		} else if (notDoubleFour == 1) {
			types.Add (SamCardType.DOUBLE_FOUR_OF_KIND);
		} else {
			types.Add (SamCardType.STRAIGHT);
			types.Add (SamCardType.STRAIGHT_2);
		}
				
		foreach (SamCardType type in types) {
			bool not_found = false;
			List<CCard> player_cards_clone = cloneCards (player_cards);
			while (!not_found) {
				List<CCard> type_cards = getCardsByType (type, player_cards_clone);
				if (type_cards == null || type_cards.Count == 0) {
					not_found = true;
					break;
				}
				if (!not_found) {
					// can canGambleCards
					if (!canGambleCards (null, type_cards)) {
						return null;
					}
					bool can_ganble_2 = true;
					foreach (CCard selected_card in selected_cards) {
						if (same_rank) {
							CCard card = type_cards.FirstOrDefault (c => c.Value == selected_card.Value);
							if (card == null) {
								can_ganble_2 = false;
							}
						} else {
							CCard card = type_cards.FirstOrDefault (c => c.Rank == selected_card.Rank);
							if (card == null) {
								can_ganble_2 = false;
							} else {
								CCard exactly_card = type_cards.FirstOrDefault (c => c.Value == selected_card.Value);
								if (exactly_card == null) {
									int depth = type_cards.IndexOf (card);
									CCard exactly_card2 = player_cards_clone.FirstOrDefault (c => c.Value == selected_card.Value);
									type_cards [depth] = exactly_card2;
								}
							}
						}
					}

					if (!same_rank) {
						CCard card = type_cards.FirstOrDefault (c => c.Rank == last_selected_card.Rank);
						if (card == null) {
							can_ganble_2 = false;
						} else {
							CCard exactly_card = type_cards.FirstOrDefault (c => c.Value == last_selected_card.Value);
							if (exactly_card == null) {
								int depth = type_cards.IndexOf (card);
								CCard exactly_card2 = player_cards_clone.FirstOrDefault (c => c.Value == last_selected_card.Value);
								type_cards [depth] = exactly_card2;
							}
						}
					}

					if (can_ganble_2) {
						return type_cards;
					} else {
						foreach (CCard card in type_cards) {
							CCard c = player_cards_clone.FirstOrDefault (cc => cc.Value == card.Value);
							player_cards_clone.Remove (c);
						}
					}
				}
			}
		}

		return null;
	}


	/// <summary>
	/// Checks for an outright win in this order: four twos; ten cards of one colour (clubs with
	/// spades, or diamonds with hearts); a hand with no repeated rank; and five pairs.
	/// </summary>
	public static SamKnockType getKnockType (List<CCard> cards)
	{
		sortCards (ref cards);
		int num = cards.Count;
		int count2 = 0;
		foreach (CCard card in cards) {
			if (card.Rank == CardRank.TWO) {
				count2++;
			}
		}
		#region sam() 4 con tu quy
		if (count2 == 4) {
			return SamKnockType.FOUR_OF_TWO;
		}
		#endregion
		#region 10 con thuoc 1 chat
		int count0 = 0;
		int count3 = 0;
		foreach (CCard card in cards) {
			if (card.Suit == CardSuit.CLUB || card.Suit == CardSuit.SPADE) {
				count3++;
			} else if (card.Suit == CardSuit.DIAMOND || card.Suit == CardSuit.HEART) {
				count0++;
			}
		}
		if (count0 == 10 || count3 == 10) {
			return SamKnockType.ALL_SAME_COLOR;
		}
		#endregion
		#region sanh rong
		List<CCard> temp = cloneCards (cards);
		for (int i = 0; i < temp.Count; i++) {
			for (int j = i + 1; j < temp.Count;) {
				if (temp [j].Rank == temp [i].Rank) {
					temp.RemoveAt (j);
				} else {
					j++;
				}
			}
		}
		// A hand with no repeated rank counts as a dragon straight when its ranks also run.
		if (temp.Count == cards.Count && getCardsType (cards) != SamCardType.NONE) {
			return SamKnockType.DRAGON_STRAIGHT;
		}
		#endregion
		#region 5 doi thong
		// Keeps one card of each rank held at least twice and drops ranks held once. For example,
		// 3,3,5,5,7,7,9,9,J,J leaves five cards. A rank held three times still counts as one pair.
		temp = cloneCards (cards);
		for (int i = 0; i < temp.Count;) {
			bool has_dup = false;
			for (int j = i + 1; j < temp.Count;) {
				if (temp [j].Rank == temp [i].Rank) {
					temp.RemoveAt (j);
					has_dup = true;
				} else {
					j++;
				}
			}
			if (has_dup) {
				i++;
			} else {
				temp.RemoveAt (i);
			}
		}
		if (temp.Count == 5) {
			return SamKnockType.FIVE_PAIR;
		}
		#endregion
		return SamKnockType.NONE;
	}


}
