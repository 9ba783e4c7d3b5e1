/*
 * Loads the prefabs that screens build their items and seats from, once per run, out of the
 * Prefabs folder under Resources, and keeps each in a static field that callers instantiate.
 */
using UnityEngine;

/// <summary>
/// The prefabs that the screens create their items and seats from, loaded from Resources.
/// </summary>
public class ResourceControllers
{
    /// <summary>
    /// The type initializer sets every field, so the loads run before a field is first read rather
    /// than when a screen opens; a prefab that is not found leaves its field null.
    /// </summary>
    public static GameObject prefabAdItem = Load("AdItem");
    public static GameObject prefabBacayPlayer = Load("BacayPlayer");
    public static GameObject prefabBoardItem = Load("BoardItem");
    public static GameObject prefabCardItem = Load("CardItem");
    public static GameObject prefabEmoticonItem = Load("EmoticonItem");
    public static GameObject prefabGameItem = Load("GameItem");
    public static GameObject prefabGMiniInBoard = Load("GMiniInBoard");
    public static GameObject prefabInviteToPlayItem = Load("InviteToPlayItem");
    public static GameObject prefabItemHistory = Load("ItemHistory");
    public static GameObject prefabMauBinhPlayer = Load("MauBinhPlayer");
    public static GameObject prefabMbCardItem = Load("MbCardItem");
    public static GameObject prefabPhomPlayer = Load("PhomPlayer");
    public static GameObject prefabPokerPlayer = Load("PokerPlayer");
    public static GameObject prefabQuanco = Load("Quanco");
    public static GameObject prefabSamPlayer = Load("SamPlayer");
    public static GameObject prefabTlmnPlayer = Load("TlmnPlayer");
    public static GameObject prefabXocDiaPlayer = Load("XocDiaPlayer");

    private static GameObject Load(string name)
    {
        // The path is relative to a Resources folder; for example "AdItem" loads "Prefabs/AdItem".
        // An asset that is not a GameObject comes back null through the as cast.
        return Resources.Load("Prefabs/" + name) as GameObject;
    }
}
