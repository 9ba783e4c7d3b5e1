/*
 * Jackpot history list with Zen and Gold tabs. Enabling the popup selects the Zen tab; each tab
 * shows the loading popup and sends a history request for its money type, scoped to Game unless
 * Game is MENU_GAME. showData then fills rows from the reply, reusing pooled JPItem rows, and
 * hides the loading popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupJPHistory : PopupBase
{
    #region variables
    private static PopupJPHistory _instance;
    /// <summary>
    /// Only the pool's starting capacity; longer replies still add more rows.
    /// </summary>
    private const int MAX_JACKPOT_ITEMS = 20;

    public UIToggle TabZen;
    public UIToggle TabGold;
    public GameObject JPItemPrefab;
	public UIGrid Grid;
    public UIScrollView ScrollView;
    public GameCode Game;
    private List<JPItem> JPItems = new List<JPItem>(MAX_JACKPOT_ITEMS);

    /// <summary>
    /// Creates the popup on first read, so this never skips the null check.
    /// </summary>
    public static PopupJPHistory instance
    {
        get
        {
            Create();
            return _instance;
        }
    }
    #endregion

    #region unity_lifecircle
    protected override void OnEnable()
    {
        base.OnEnable();
        TabZenClick();
    }
    #endregion

    #region class_method
    public void TabZenClick()
    {
        this.onTabHeaderClick(TypeMoney.Zen);
    }

    public void TabGoldClick()
    {
        this.onTabHeaderClick(TypeMoney.Gold);
    }

    private void onTabHeaderClick(TypeMoney type_money)
    {
        PopupLoading.Show(false);
        if (Game == GameCode.MENU_GAME)
            MessageSender.MJPHistory(type_money);
        else
            MessageSender.MJPHistory(type_money, Game);
    }
    #endregion

    #region Event_Handler
	public void onCloseClick()
	{
		this.gameObject.SetActive(false);
    }
    #endregion

    #region static_method

    static void Create()
    {
        if (_instance == null)
        {
			GameObject obj = GameController.CreatePopup("PopupJPHistory");
			_instance = obj.GetComponent<PopupJPHistory>();
        }
    }

    public static void showData(string[] arr_user_name, long[] arr_balance)
    {
        Create();
        instance.gameObject.SetActive(true);
        instance.Show(arr_user_name, arr_balance);
    }
    #endregion

    #region class_method
    /// <summary>
    /// Hides every pooled row, then reuses rows by position and instantiates only past the pool's
    /// end; the rank is position plus one, so the first name is rank 1. arr_balance is read at the
    /// same index, so it needs at least as many entries as arr_user_name.
    /// </summary>
    private void Show(string[] arr_user_name, long[] arr_balance)
    {
        ClearList();
        for(int i=0;i<arr_user_name.Length;i++)
        {
            if (JPItems.Count > i)
            {
                JPItem item = JPItems[i];
                item.gameObject.SetActive(true);
                item.SetContent(i + 1, arr_user_name[i], arr_balance[i]);
            }
            else
            {
                GameObject go = NGUITools.AddChild(Grid.gameObject, JPItemPrefab);
                JPItem item = go.GetComponent<JPItem>();
                item.SetContent(i + 1, arr_user_name[i], arr_balance[i]);
                JPItems.Add(item);
            }
        }
        Grid.Reposition();
        ScrollView.ResetPosition();
        PopupLoading.Hide();
    }

    public void ClearList()
    {
        foreach(JPItem item in JPItems)
        {
            item.gameObject.SetActive(false);
        }
    }
    #endregion
}
