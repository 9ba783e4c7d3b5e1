/*
 * Holds a player's id, display name and two balances.
 */
using UnityEngine;

public class CPlayer
{
    public int Id { get; set; }
    public string DisplayName { get; set; }
    public long Balance { get; set; }
    public long BalanceGold { get; set; }
}
