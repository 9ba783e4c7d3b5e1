/*
 * Lets the player choose players to invite, using tabs whose list position matches an
 * InviteToPlayType. show() opens on tab 0, which clears that tab and requests its player list;
 * show(type, players) fills a tab with one item per player. ListInviteIds holds the chosen ids,
 * ListPlayerIds every listed id, and ListInviteItems the items in the same order, and
 * onInviteClick sends the chosen ids. The popup closes itself whenever the general board is
 * inactive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupInviteToPlay : PopupBase
{
    public static PopupInviteToPlay instance;
    public List<TabHeader> ListTabHeaders;
    public List<GameObject> ListTabContents;
    public GameObject btnCheckAll;
    public GameObject btnUncheckAll;

    /// <summary>
    /// Ids currently selected; each is added or removed by onInviteItemClick and the check-all
    /// buttons.
    /// </summary>
    private List<int> ListInviteIds { get; set; }

    private List<int> ListPlayerIds { get; set; }

    private List<InviteToPlayItem> ListInviteItems { get; set; }

    #region static data & method

    public static bool isActiveSelf
    {
        get
        {
            if (instance == null)
                return false;

            return instance.gameObject.activeSelf;
        }
    }
        

    static void Create()
    {
        if (instance == null)
        {
            GameObject go = GameController.CreatePopup("PopupInviteToPlay");
            instance = go.GetComponent<PopupInviteToPlay>();
        }
    }

    public static void show()
    {
        Create();
        instance.gameObject.SetActive(true);

        foreach (TabHeader header in instance.ListTabHeaders)
        {
            // A header's list position is its tab number, which picks both the content object and
            // the InviteToPlayType requested.
            int index = instance.ListTabHeaders.IndexOf(header);
            // index is declared per iteration, so each closure keeps its own tab number.
            header.init(() => instance.onTabHeaderClick(index));
        }
        instance.ListInviteIds = new List<int>();
        instance.onTabHeaderClick(0);
    }

    public static void show(InviteToPlayType invite_type, List<CPlayer> list_players)
    {
        Create();

        // The enum value cast to int picks the content object, so ListTabContents has to follow
        // the order of InviteToPlayType.
        GameObject container = instance.ListTabContents[(int)invite_type];
        Utils.cleanAllChilds(container);

        instance.ListPlayerIds = new List<int>();
        instance.ListInviteItems = new List<InviteToPlayItem>();

        foreach (CPlayer player in list_players)
        {
            GameObject go = Utils.createGO(ResourceControllers.prefabInviteToPlayItem, container, Vector3.one, Vector3.zero);
            InviteToPlayItem item = go.GetComponent<InviteToPlayItem>();
            int index = list_players.IndexOf(player);
            int player_id = player.Id;
            item.show(player, () => instance.onInviteItemClick(index, player_id));

            instance.ListPlayerIds.Add(player_id);
            instance.ListInviteItems.Add(item);
            // Each item is toggled once as it is added; with ListInviteIds emptied by the tab
            // click, every listed player starts selected.
            instance.onInviteItemClick(index, player_id);
        }

        container.GetComponent<UIGrid>().Reposition();
    }
    #endregion

    #region Event_handler
    /// <summary>
    /// Deselects all headers, shows only the chosen content after clearing its children, resets the
    /// selection and the check-all buttons, then requests players for that tab's type.
    /// </summary>
    private void onTabHeaderClick(int index)
    {
        foreach(TabHeader header in ListTabHeaders)
        {
            header.onSelect(false);
        }

        for(int i = 0; i < ListTabContents.Count; i++)
        {
            if (i == index)
            {
                ListTabContents[i].SetActive(true);
                Utils.cleanAllChilds(ListTabContents[i]);
            }
            else
                ListTabContents[i].SetActive(false);
        }

        ListTabHeaders[index].onSelect(true);
        ListInviteIds = new List<int>();
        btnCheckAll.SetActive(true);
        btnUncheckAll.SetActive(false);
        MessageSender.MGetPlayerToInvite((InviteToPlayType)index);
    }

    /// <summary>
    /// Toggle: an id already chosen is removed and its item unhighlighted; otherwise it is added
    /// and highlighted.
    /// </summary>
    private void onInviteItemClick(int index,int player_id)
    {
        if (ListInviteIds.IndexOf(player_id) >= 0)
        {
            ListInviteItems[index].onSelect(false);
            ListInviteIds.Remove(player_id);
        }
        else
        {
            ListInviteItems[index].onSelect(true);
            ListInviteIds.Add(player_id);
        }
    }

    public void onCloseClick()
    {
        this.gameObject.SetActive(false);
    }

    public void onCheckAllClick()
    {
        if (ListPlayerIds == null||ListPlayerIds.Count==0)
            return;
        
        // A copy, so later removals from the selection leave ListPlayerIds unchanged.
        ListInviteIds = new List<int>(ListPlayerIds);
        foreach (InviteToPlayItem item in ListInviteItems)
        {
            item.onSelect(true);
        }
        btnCheckAll.SetActive(false);
        btnUncheckAll.SetActive(true);
    }

    public void onUncheckAllClick()
    {
        if (ListPlayerIds == null || ListPlayerIds.Count == 0)
            return;
        
        ListInviteIds.Clear();
        foreach (InviteToPlayItem item in ListInviteItems)
        {
            item.onSelect(false);
        }
        btnCheckAll.SetActive(true);
        btnUncheckAll.SetActive(false);
    }

    protected override void Update()
    {
        base.Update();
        // Checked every frame, so the popup closes as soon as the general board is hidden.
        if (!GameController.Instance.GeneralBoardController.gameObject.activeSelf)
            this.gameObject.SetActive(false);
    }

    public void onInviteClick()
    {
        // With nothing chosen the click does nothing and the popup stays open.
        if (ListInviteIds.Count == 0)
            return;

        // The invite is sent, with a loading popup, only while the board is shown; otherwise the
        // popup just closes.
        if (GameController.Instance.GeneralBoardController.gameObject.activeSelf)
        {
            MessageSender.MInviteToPlay(ListInviteIds.ToArray());
            PopupLoading.Show();
        }

        this.gameObject.SetActive(false);
    }
    #endregion
}
