/*
 * Holds a player's id, name, balance and win and loss counts.
 */
using UnityEngine;

public class CPlayerData
{
    public int Id { get; set; }
    public string Name { get; set; }
    public int Balance { get; set; }
    public int WinTime { get; set; }
    public int LoseTime { get; set; }
}
