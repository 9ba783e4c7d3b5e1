using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Chua danh sach cac line tren ban choi
/// </summary>
public class SlotLineData {
    /// <summary>
    /// Each entry is the row chosen on each reel, read by Slot_LineItem as lines[reel].
    /// </summary>
    public List<int> lines;

    public SlotLineData() {
    }
}
