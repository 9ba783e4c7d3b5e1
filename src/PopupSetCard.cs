/*
 * Popup for choosing which cards each player at the current board is dealt. OnEnable fills the
 * user, rank and suit lists from GameController.CurrentBoard and clears earlier choices. OnClickOk
 * turns a choice into the game's card number and rejects a card already given to anyone or a hand
 * already full. It then records the card twice: as a number in ListDetail, which sendData sends to
 * the server, and as text in a DetailItem row. ScheduleAddedCard keeps each added card's user in
 * order, so OnClickDelete can undo the latest one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PopupSetCard : MonoBehaviour
{
    private BaseBoardController CurrentBoard;
    public GameObject DetailItem;
    public UIPopupList PopupListUser;
    public UIPopupList PopupListCard;
    public UIPopupList PopupListSuit;
    public List<DetailItem> ListItems;
    public UIScrollView Sroll;
    public UIGrid Grid;
    public List<DetailCard> ListDetail;
    /// <summary>
    /// Holds user names in the order cards were added, one entry per card; OnClickDelete pops the
    /// last one.
    /// </summary>
    public List<string> ScheduleAddedCard { get; set; }

    void Start()
    {
        ListItems = new List<DetailItem>();
        ListDetail = new List<DetailCard>();
    }

    /// <summary>
    /// Everything here depends on a current board; without one the popup keeps its previous state.
    /// </summary>
    void OnEnable()
    {
        if (GameController.CurrentBoard != null)
        {
            CurrentBoard = GameController.CurrentBoard;
            showUserName();
            showListCard();
            showListSuit();
            clearAllChooseCard();

            ScheduleAddedCard = new List<string>();
        }
    }

    public void showUserName()
    {
        PopupListUser.Clear();
        List<string> ListUser = CurrentBoard.ListPlayers.Where(x => x.DisplayName != null).Select(x => x.DisplayName).ToList();
        // With no named players the list stays empty, and the poker "CardBoard" entry is not added
        // either.
        if (ListUser.Count <= 0)
        {
            return;
        }
        else
        {
            foreach (string item in ListUser)
            {
                PopupListUser.AddItem(item);
            }

            // In poker an extra "CardBoard" entry is listed. CheckNumberCard lets it hold up to
            // getMaxCard cards (5) instead of the two allowed for a player.
            if (CurrentBoard.GameId == GameCode.POKER)
            {
                PopupListUser.AddItem("CardBoard");
            }
        }
    }

    public void showListCard()
    {
        PopupListCard.Clear();
        // Ranks 1 to 13 are added as strings; OnClickOk parses the chosen one back into an int and
        // casts it to CardRank.
        for (int i = 0; i < 13; i++)
        {
            PopupListCard.AddItem((i+1).ToString());
        }
    }

    public void showListSuit()
    {
        PopupListSuit.Clear();
        string[] ListSuit = new string[] { "Bich", "Chuon", "Ro", "Co" };
        foreach (string item in ListSuit)
        {
            PopupListSuit.AddItem(item);
        }
    }

    /// <summary>
    /// When is_created is set, a new row is added for the user first. The card is then appended as
    /// the rank number plus the suit name, with no leading comma for a new row; for example, rank
    /// 12 of hearts gives "12Co".
    /// </summary>
    public void showListChoose(string user_name, CardRank rank, CardSuit suit, bool is_created = false)
    {
        if (is_created)
        {
            GameObject obj = NGUITools.AddChild(Grid.gameObject, DetailItem);
            DetailItem item = obj.GetComponent<DetailItem>();
            item.UserName = user_name;
            item.setName(user_name);
            ListItems.Add(item);
            Grid.Reposition();
            Sroll.ResetPosition();
        }

        DetailItem found_item = ListItems.FirstOrDefault(x => x.UserName.Equals(user_name));
        if (found_item == null)
            return;
        string text_card = string.Empty;
        switch (suit)
        {
            case CardSuit.SPADE:
                text_card = "Bich";
                break;
            case CardSuit.CLUB:
                text_card = "Chuon";
                break;
            case CardSuit.DIAMOND:
                text_card = "Ro";
                break;
            case CardSuit.HEART:
                text_card = "Co";
                break;
            default:
                break;
        }
        found_item.addCardName((((int)rank) + "" + text_card), is_created);
    }

    /// <summary>
    /// OnEnable calls this, and Unity runs OnEnable before Start on the first enable, hence the
    /// null checks. It also destroys every row object under the grid.
    /// </summary>
    public void clearAllChooseCard()
    {
        if (ListDetail != null)
        {
            ListDetail.Clear();
        }
        if (ListItems != null)
        {
            ListItems.Clear();
        }
        Utils.cleanAllChilds(Grid.gameObject);
    }

    /// <summary>
    /// Undoes the latest added card by removing the last card from that user's ListDetail entry and
    /// the last text item from that user's row. The name is popped before the lookups, so a failed
    /// lookup still consumes it.
    /// </summary>
    public void OnClickDelete()
    {
        if (ScheduleAddedCard.Count <= 0)
        {
            return;
        }

        string last_user = ScheduleAddedCard[ScheduleAddedCard.Count - 1];
        ScheduleAddedCard.RemoveAt(ScheduleAddedCard.Count - 1);

        DetailCard found_detail = ListDetail.FirstOrDefault(x => x.UserName.Equals(last_user));
        if (found_detail == null)
        {
            PopupToast.Show(Localization.Get("cannot_act"));
            return;
        }
        found_detail.removeOneCard();

        DetailItem found_item = ListItems.FirstOrDefault(x => x.UserName.Equals(last_user));
        if (found_item == null)
        {
            PopupToast.Show(Localization.Get("cannot_act"));
            return;
        }
        found_item.deleteOneCard();
    }

    /// <summary>
    /// Clears the card data and the undo list but keeps the rows, only emptying their card text.
    /// </summary>
    public void OnClickDeleteAll()
    {
        ListDetail.Clear();
        ScheduleAddedCard.Clear();
        foreach (DetailItem item in ListItems)
        {
            item.deleteAllCard();
        }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A rank that fails to parse leaves card_index at -1, so nothing is added. An unknown suit
    /// text falls back to spade.
    /// </summary>
    public void OnClickOk()
    {
        string user_name = PopupListUser.value;
        CardRank rank;
        int temp;
        int card_index = Int32.TryParse(PopupListCard.value, out temp) ? temp : -1;
        rank = (CardRank)card_index;
        CardSuit suit;
        switch (PopupListSuit.value)
        {
            case "Bich":
                suit = CardSuit.SPADE;
                break;
            case "Chuon":
                suit = CardSuit.CLUB;
                break;
            case "Ro":
                suit = CardSuit.DIAMOND;
                break;
            case "Co":
                suit = CardSuit.HEART;
                break;
            default:
                suit = CardSuit.SPADE;
                break;
        }
   	 	if (card_index != -1)
        {
            int data = convetCard2Number(CurrentBoard.GameId, rank, suit);
            //Check trùng quân bài
            if (CheckExitsCard(user_name, rank, suit))
            {
                PopupToast.Show(Localization.Get("card_seleted"));
                return;
            }

            //Check đủ số quân bài
            bool is_completed = CheckNumberCard(CurrentBoard.GameId, user_name);
            if (!is_completed)
            {
                PopupToast.Show(Localization.Get("overflow_card"));
                return;
            }

            DetailCard found_detail = ListDetail.FirstOrDefault(x => x.UserName.Equals(user_name));
            // found_detail being null means this is the user's first card, so the data entry is
            // created; the row is created when none is shown for the user.
            SaveChooseCard(user_name, data, found_detail == null);
            // Row presence is checked apart from found_detail, because OnClickDeleteAll clears the
            // data but keeps the rows.
            showListChoose(user_name, rank, suit, ListItems.FirstOrDefault(x => x.UserName.Equals(user_name)) == null);
            // The name is recorded only after both checks pass, so each entry matches one card
            // that OnClickDelete can remove.
            ScheduleAddedCard.Add(user_name);
        }
    }

    /// <summary>
    /// When is_created is false, an entry for user_name must already exist in ListDetail.
    /// </summary>
    public void SaveChooseCard(string user_name, int data, bool is_created = false)
    {
        if (is_created)
        {
            DetailCard new_detail = new DetailCard(user_name);
            new_detail.addCardToList(data);
            ListDetail.Add(new_detail);
        }
        else
        {
            ListDetail.Find(x => x.UserName.Equals(user_name)).addCardToList(data);
        }
    }

    /// <summary>
    /// Compares the card's number against the cards of every user, not only user_name, so a card
    /// can go to at most one player.
    /// </summary>
    public bool CheckExitsCard(string user_name, CardRank rank, CardSuit suit)
    {
        if (ListDetail == null || ListDetail.Count <= 0)
        {
            return false;
        }

        foreach (DetailCard item in ListDetail)
        {
            if (item.ListCard.Exists(x => x == convetCard2Number(CurrentBoard.GameId, rank, suit)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A user with no entry yet always passes. In poker, a player other than "CardBoard" may hold
    /// two cards; every other case uses getMaxCard. For example, Phom allows 9, so an entry holding
    /// 8 passes and one holding 9 fails.
    /// </summary>
    public bool CheckNumberCard(GameCode game_id, string user_name)
    {
        if (!ListDetail.Exists(x => x.UserName.Equals(user_name)))
        {
            return true;
        }

        DetailCard found_detail = ListDetail.FirstOrDefault(x => x.UserName.Equals(user_name));
        if (CurrentBoard.GameId == GameCode.POKER && user_name != "CardBoard")
        {
            if (found_detail.ListCard.Count < 2)
            {
                return true;
            }
            return false;
        }
        else
        {
            if (found_detail.ListCard.Count < getMaxCard(game_id))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Holds the card numbers chosen for one user; sendData serializes the whole list of these to
    /// JSON.
    /// </summary>
    public class DetailCard
    {
        public DetailCard(string user_name)
        {
            UserName = user_name;
            ListCard = new List<int>();
        }
        public string UserName { get; set; }
        public List<int> ListCard { get; set; }

        public void addCardToList(int data_card)
        {
            ListCard.Add(data_card);
        }

        /// <summary>
        /// Drops the last card, so the list must not be empty.
        /// </summary>
        public void removeOneCard()
        {
            ListCard.RemoveAt(ListCard.Count - 1);
        }

        public void removeAll()
        {
            ListCard.Clear();
        }

        public string convertList2String()
        {
            return LitJson.JsonMapper.ToJson(ListCard);
        }
    }

    /// <summary>
    /// Key 1 carries the JSON of every user's choices and key 2 the current game id; both go out
    /// with M_SET_DEAL_CARD.
    /// </summary>
    public void sendData()
    {
        Debug.Log("List card " + LitJson.JsonMapper.ToJson(ListDetail));
        Dictionary<byte, object> send_param = new Dictionary<byte, object>();
        send_param[(byte)1] = LitJson.JsonMapper.ToJson(ListDetail);
        send_param[(byte)2] = GameController.CurrentGameId;
        NetworkController.sendMessage(MessageTag.M_SET_DEAL_CARD, send_param);
    }

    /// <summary>
    /// Sends only key 2 with the UP_DOWN game code and no card data.
    /// </summary>
    public void sendDataUpdown()
    {
        Dictionary<byte, object> send_param = new Dictionary<byte, object>();
        send_param[(byte)2] = GameCode.UP_DOWN;
        NetworkController.sendMessage(MessageTag.M_SET_DEAL_CARD, send_param);
    }

    /// <summary>
    /// Maps a rank of 1 to 13 plus a suit to the card number each game uses; game codes not listed
    /// here give 0.
    /// </summary>
    public int convetCard2Number(GameCode game_id, CardRank value, CardSuit suit)
    {
        if(game_id == GameCode.BA_CAY)
        {
            // Rank r gives block*9 + r, the blocks in Ba Cay's order: spade, club, heart, diamond.
            int block = suit == CardSuit.DIAMOND ? 3 : suit == CardSuit.HEART ? 2 : (int)suit;
            return block * 9 + (int)value;
        }
        if (game_id == GameCode.TIEN_LEN_MIEN_NAM)
        {
            // Here 3 is lowest and 2 highest. Rank 3 gives 0*4, king 40, ace (1) 44 and two 48,
            // each plus the suit value.
            if ((int)value <= 2)
            {
                return ((((int)value) - 1 + 13 - 2) * 4 + (int)suit);
            }
            else
            {
                return ((((int)value) - 1 - 2) * 4 + (int)suit);
            }
        }
        // SAM uses the same numbering as TIEN_LEN_MIEN_NAM.
        if (game_id == GameCode.SAM)
        {
            if ((int)value <= 2)
            {
                return ((((int)value) - 1 + 13 - 2) * 4 + (int)suit);
            }
            else
            {
                return ((((int)value) - 1 - 2) * 4 + (int)suit);
            }
        }
        if(game_id == GameCode.PHOM)
        {
            // Ace is lowest: rank 1 gives 0 and king 48, each plus the suit.
            return (((int)value -1)*4 + (int)suit);
        }
        if(game_id == GameCode.POKER)
        {
            // Two is lowest and ace highest. Rank 2 gives (13 % 13)*4 = 0, king (24 % 13)*4 = 44
            // and ace 12*4 = 48, each plus the suit.
            return (((int)value + 11) % 13*4 + (int)suit);
        }
        if(game_id == GameCode.MAU_BINH)
        {
            // MAU_BINH shares the poker numbering.
            return (((int)value + 11) % 13*4 + (int)suit);
        }
        return 0;
    }

    /// <summary>
    /// Gives the hand-size limit used by CheckNumberCard; unknown game codes give 0.
    /// </summary>
    public int getMaxCard(GameCode game_id)
    {
        int max_card = 0;
        switch(game_id)
        {
            case GameCode.BA_CAY:
                max_card = 3;
                break;
            case GameCode.TIEN_LEN_MIEN_NAM:
                max_card = 13;
                break;
            case GameCode.SAM:
                max_card = 10;
                break;
            case GameCode.PHOM:
                max_card = 9;
                break;
            case GameCode.POKER:
                max_card = 5;
                break;
             case GameCode.MAU_BINH:
                max_card = 13;
                break;
        }
        return max_card;
    }
}
