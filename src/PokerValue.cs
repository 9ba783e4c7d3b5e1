/*
 * Holds an evaluated hand: its type, NONE until set, and the cards forming it, starting as an
 * empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokerValue {

	public PokerValue () {
		this.Type = PokerCardType.NONE;
		BestCards = new List<CCard>();
	}

	public PokerCardType Type {get;set;}
	public List<CCard> BestCards {get;set;}
}
