/*
 * Static holders for the slot symbol sprite names and the 5-, 4- and 3-star reward tables. The
 * controller overwrites them from server responses.
 */
using UnityEngine;

public class SlotMachineConfig : MonoBehaviour {
    public static string[] itemsName = { "item-1", "item-2", "item-3", "item-4", "item-6", "item-7", "item-8", "item-9" };
    /// <summary>
    /// Null until the game-role response arrives. Each table then holds reward types at index 0 and
    /// amounts at index 1.
    /// </summary>
    public static object[] rewards5Star = null;
    public static object[] rewards4Star = null;
    public static object[] rewards3Star = null;
	public static string GetItemName(int index) {
		return itemsName[index];
	}
}
