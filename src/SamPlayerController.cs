/*
 * Drives one player's hand in the Sam card game UI. It lays out and sorts the card sprites,
 * toggles card selection with optional guided auto-selection, shows end-of-round labels and shows
 * the knock icons. In guided selection, onSelectCards asks SamRule for a playable set and marks it
 * through doSelectGambleCards. The logical hand (ListCards) and its sprites (ListCardItems,
 * indexed by card Index) hold selection state separately, so the selection paths update both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SamPlayerController : BasePlayerController
{
	public GameObject iconRegisterKnock0;
	public GameObject iconRegisterKnock1;

	public bool StraightSorted
	{
		get;
		set;
	}

	public int CardsUsedCount
	{
		get;
		set;
	}

	int remainCard;

	public int RemainCard
	{
		get
		{
			return remainCard;
		}
		set
		{
			remainCard = value;
		}
	}

	/// <summary>
	/// True only when RemainCard is exactly zero.
	/// </summary>
	public bool EmptyCards
	{
		get
		{
			return RemainCard == 0;
		}
	}

	public override void setStatus (PlayerStatus status)
	{
		base.setStatus (status);
	}

	/// <summary>
	/// Sorts the hand by Value, clears each card's Selected flag and slides each sprite to its new
	/// slot over 0.25 s. A card's position after sorting sets both its draw depth and its offset
	/// from CardsArea, so the third card lands at from_pos + 2 × CardOnHandOffset.
	/// </summary>
	public void onSortCards (bool change_sort_type)
	{
		SamRule.sortCards (ref ListCards);
		Vector3 from_pos = CardsArea.transform.position;
		foreach (CCard card in ListCards) {
			card.Selected = false;
			CardItemController cic = ListCardItems [card.Index];
			int depth = ListCards.IndexOf (card);
			cic.setDepth (depth);
			cic.onMoveCard (cic.gameObject.transform.position, from_pos + (float)depth * GameConfigs.CardOnHandOffset, 0.25f);
		}
	}

	/// <summary>
	/// Opened sprites ignore clicks. With guide set on an unselected card, the click becomes a full
	/// playable set. On an empty board, once two or more cards are selected, getCardsCanGamble2
	/// must find a set holding them. With cards on the board, getCardsCanGamble must find a set
	/// that beats them and contains this card. If no set is found, every selection is cleared and
	/// only the clicked card stays selected.
	/// </summary>
	public void onSelectCards (int card_index, bool guide = false)
	{
		CardItemController cic = ListCardItems [card_index];
		if (cic.Opened) {
			return;
		}

		SoundController.play (SoundController.Instance.ClickCard);
		CCard card = ListCards.FirstOrDefault (c => c.Index == card_index);
		SamBoardController game_board = (SamBoardController)GameController.CurrentBoard;
		if (guide && !card.Selected) {
			if (game_board.BoardCards == null || game_board.BoardCards.Count == 0) {
				card.Selected = !card.Selected;
				cic.onSelectCard (card.Selected);
				List<CCard> selected_cards = new List<CCard> ();
				foreach (CCard c in ListCards) {
					if (!c.Selected) {
						continue;
					}
					selected_cards.Add (c);
				}
				if (selected_cards.Count > 1) {
					List<CCard> can_gambles = SamRule.getCardsCanGamble2 (ListCards, selected_cards, card);
					if (can_gambles != null) {
						doSelectGambleCards (can_gambles);
						return;
					} else {
						// Clearing also deselects the clicked card, so the toggle after it leaves
						// that card as the only selection.
						doUnSelectAllCards ();
						card.Selected = !card.Selected;
						cic.onSelectCard (card.Selected);
					}
				}
			} else {
				List<CCard> can_gambles = SamRule.getCardsCanGamble (game_board.BoardCards, ListCards, card);
				if (can_gambles != null) {
					doSelectGambleCards (can_gambles);
					return;
				} else {
					doUnSelectAllCards ();
					card.Selected = !card.Selected;
					cic.onSelectCard (card.Selected);
				}
			}
		} else {
			card.Selected = !card.Selected;
			cic.onSelectCard (card.Selected);
		}

	}

	/// <summary>
	/// Cards in unless are matched by Value rather than by reference, because SamRule returns new
	/// CCard objects made by cloneCards.
	/// </summary>
	void doUnSelectAllCards (List<CCard> unless = null)
	{
		foreach (CCard card in ListCards) {
			if (unless != null) {
				CCard can_gameble_card = unless.FirstOrDefault (c => c.Value == card.Value);
				if (can_gameble_card != null) {
					continue;
				}
			}
			card.Selected = false;
			CardItemController cic = ListCardItems [card.Index];
			cic.onSelectCard (false);
		}
	}

	void doSelectGambleCards (List<CCard> can_gamble_cards)
	{
		doUnSelectAllCards (can_gamble_cards);

		foreach (CCard can_gameble_card in can_gamble_cards) {
			CCard card = ListCards.FirstOrDefault (c => c.Value == can_gameble_card.Value);
			card.Selected = true;
			CardItemController cic = ListCardItems [card.Index];
			cic.onSelectCard (true);
		}
	}

	/// <summary>
	/// A win of 0 leaves the effect untouched. A win of -1 picks its label from status_lose: -1, 0
	/// and any other value each choose a different key. Any win value other than 0, 1 or -1 shows
	/// the effect with its previous text.
	/// </summary>
	public void setRankInBoard (int win, int status_lose)
	{
		if (win == 0) {
			return;
		}
		EndGameEffect.SetActive (true);
		if (win == 1) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_NHAT");
		} else if (win == -1) {
			if (status_lose != -1) {
				EndGameEffect.GetComponentInChildren<UILabel> ().text = ((status_lose == 0) ? Config.GetText ("SAM_DEN_LANG") : Config.GetText ("SAM_THOI_2"));
			} else {
				EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_BET");
			}
		}
	}

	public void setResultKnock (bool knock)
	{
		EndGameEffect.SetActive (true);
		if (knock) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_CHAT_SAM");
		} else {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_BET");
		}
	}

	public void setResultGambleAllCards (bool win)
	{
		EndGameEffect.SetActive (true);
		if (win) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_TOI_TRANG");
		} else {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_CONG");
		}

		TweenScale ts = EndGameEffect.GetComponent<TweenScale> ();
		ts.ResetToBeginning ();
		ts.PlayForward ();
	}

	public void setResultRemainCard (RemainCardType type)
	{
		EndGameEffect.gameObject.SetActive (true);
		// NONE turns the effect on but leaves whatever label text was set before.
		if (type == RemainCardType.NONE) {
		
		} else if (type == RemainCardType.TWO) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_THOI_2");
		} else if (type == RemainCardType.FOUR_OF_KIND) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_THOI_TU_QUY");
		} else if (type == RemainCardType.STRAIGHT_PAIR) {
			EndGameEffect.GetComponentInChildren<UILabel> ().text = Config.GetText ("SAM_THOI_DOI_THONG");
		}
	}

	/// <summary>
	/// Reveals a hand face up on the next unused sprites, and CardsUsedCount advances once per
	/// card. Position 1 starts a full row width left of CardsArea. Position 2 centres the row on
	/// CardsArea2; for example, five cards start 5/2 = 2 offsets to the left. Other positions start
	/// at CardsArea, and z always comes from CardsArea.
	/// </summary>
	public void onOpenAllCards (int[] card_values, int client_position)
	{
		int depth = 0;
		Vector3 from_pos = CardsArea.transform.position;
		Vector3 offset = GameConfigs.CardOnBoardOffset2;

		if (client_position == 1) {
			Vector3 from_pos0 = CardsArea.transform.position;
			from_pos = new Vector3 (from_pos0.x - (offset.x * card_values.Length), from_pos0.y, from_pos.z);
		} else if (client_position == 2) {
			Vector3 from_pos0 = CardsArea2.transform.position;
			int space_count = card_values.Length / 2;
			from_pos = new Vector3 (from_pos0.x - (offset.x * space_count), from_pos0.y, from_pos.z);
		}

		for (int i = 0; i < card_values.Length; i++) {
			CCard card = new CCard (GameId, card_values [i], i);
						
			CardItemController cic = ListCardItems [CardsUsedCount++];
			cic.show (card.SpriteName, true);
			cic.onMoveCard (cic.gameObject.transform.position, from_pos, 0.25f);
			from_pos = from_pos + offset;
			cic.setDepth (depth++);
		}
	}

	/// <summary>
	/// Runs as a coroutine. When effect is true, icon 0 shows for one second. In either case icon
	/// 1, placed by ClientPosition, appears 0.1 s later.
	/// </summary>
	public IEnumerator onRegisterKnock (bool effect)
	{
		iconRegisterKnock1.transform.localPosition = GameConfigs.ListIconRegisterKnockPositions [ClientPosition];

		if (effect) {
			iconRegisterKnock0.SetActive (true);
			yield return new WaitForSeconds (1f);
			iconRegisterKnock0.SetActive (false);
		}

		yield return new WaitForSeconds (0.1f);
		iconRegisterKnock1.SetActive (true);
	}
}
