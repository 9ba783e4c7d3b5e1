using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The row of the last Tai Xiu sessions; a tap on one shows its detail.
/// </summary>
public class PhiensManager : MonoBehaviour
{
    public static PhiensManager Instance;
    public UIGrid Grid;
    public GameObject itemPrefab;
    public List<itemResultPhien> listResultPhien = new List<itemResultPhien>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Each row is [phien id, die 1, die 2, die 3], the oldest first.</summary>
    public void SetResults(object[][] rows)
    {
        Utils.cleanAllChildsImmediate(Grid.gameObject);
        listResultPhien.Clear();
        for (int i = 0; i < rows.Length; i++)
        {
            itemResultPhien item = NGUITools.AddChild(Grid.gameObject, itemPrefab).GetComponent<itemResultPhien>();
            item.index = i;
            item.idPhien = (long)rows[i][0];
            item.xucXac1 = (int)rows[i][1];
            item.xucXac2 = (int)rows[i][2];
            item.xucXac3 = (int)rows[i][3];
            item.GetComponent<UISprite>().spriteName = item.xucXac1 + item.xucXac2 + item.xucXac3 > 10 ? "tai" : "xiu";
            listResultPhien.Add(item);
        }
        Grid.Reposition();
    }
}
