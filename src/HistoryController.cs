using SimpleJSON;
using UnityEngine;

/// <summary>
/// The Xoc Dia results of the last rounds: each result is the number of red faces, shown as even
/// (chan) or odd (le).
/// </summary>
public class HistoryController : MonoBehaviour {
    public UIGrid Grid;
    public GameObject ItemPrefab;

    public void ClearHistory() {
        Utils.cleanAllChildsImmediate(Grid.gameObject);
    }

    public void SetHistory(JSONArray history) {
        ClearHistory();
        for (int i = 0; i < history.Count; i++) {
            GameObject item = NGUITools.AddChild(Grid.gameObject, ItemPrefab);
            item.GetComponent<UISprite>().spriteName = history[i].AsInt % 2 == 0 ? "chan" : "le";
        }
        Grid.Reposition();
    }
}
