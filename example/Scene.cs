// The start: does the engine's part and no more. The scene builder creates the scene's root
// objects, one per root script, as the scene file would hold them; Main loads the scene and runs
// frames until Application.Quit() is called or the time limit passes.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scene
{
    public const string Name = "Main";

    /// <summary>
    /// The root scripts of the scene, in the order the scene holds them (and updates them: the back
    /// key's KeyBackAndroid reads Escape before the popups under GameController close themselves).
    /// </summary>
    public static readonly System.Type[] RootScripts =
    {
        typeof(PopupManager), typeof(SoundController), typeof(MainApplication), typeof(NetworkManager), typeof(NetworkController),
        typeof(MiniGameManager), typeof(KeyBackAndroid), typeof(GameController), typeof(CotuongBoardController),
    };

    /// <summary>Registers the scene with the engine; loading it builds the root objects.</summary>
    public static void Register()
    {
        SceneManager.Register(Name, Build);
    }

    public static void Load()
    {
        Register();
        SceneManager.LoadScene(Name);
    }

    static void Build()
    {
        ArrangePrefabs();
        foreach (System.Type script in RootScripts)
        {
            GameObject root = Engine.Placeholder(script.Name);
            // The root starts inactive so that the scene's layout is in place before its Awake.
            root.SetActive(false);
            Component c = root.AddComponent(script);
            if (c is GameController gc)
            {
                Arrange(gc);
                // The in-board screen wakes with the scene (its instance also serves the lobby's mini
                // games) before GameController's Awake hides the in-board container's screens.
                Transform board = gc.GeneralBoardController.transform, container = board.parent;
                board.SetParent(null, false);
                board.SetParent(container, false);
            }
            if (c is MiniGameManager mgm)
                Arrange(mgm);
            root.SetActive(true);
        }
        Engine.Frame();
    }

    /// <summary>
    /// The scene's layout under GameController: the screens in the out-of-board container, the
    /// boards (hidden until a board is joined) and the board screen in the in-board container.
    /// </summary>
    static void Arrange(GameController gc)
    {
        foreach (var field in typeof(GameController).GetFields())
        {
            var c = field.GetValue(gc) as MonoBehaviour;
            if (c == null || c.transform.parent != gc.transform)
                continue;
            if (c is BaseBoardController || c is GeneralBoardController)
            {
                c.transform.SetParent(gc.inBoardContainer.transform, false);
                c.gameObject.SetActive(c is GeneralBoardController);
            }
            else if (c.GetType().Name.StartsWith("Panel"))
                c.transform.SetParent(gc.outBoardContainer.transform, false);
        }
        // The test deal's popup starts hidden, as popups do.
        gc.GeneralBoardController.PopupSetCard.gameObject.SetActive(false);
        // The labels of Mau Binh's three rows.
        for (int i = 0; i < 3; i++)
            gc.MauBinhBoardController.ListCurrentType.Add(Child(gc.MauBinhBoardController.gameObject, "Row" + i).AddComponent<UILabel>());
        // Xoc Dia's six bet slots (even, odd, and the four face counts), its five chip buttons and the dish's four chips.
        XocDiaController xocDia = gc.XocDiaController;
        xocDia.BatDia.Chips = Enumerable.Range(0, 4).Select(i => Child(xocDia.BatDia.gameObject, "Chip" + i).AddComponent<UISprite>()).ToArray();
        xocDia.BetSlots = new BetSlot[6];
        for (int i = 0; i < 6; i++)
        {
            xocDia.BetSlots[i] = Child(xocDia.gameObject, "BetSlot" + i).AddComponent<BetSlot>();
            xocDia.BetSlots[i].SlotId = i;
        }
        xocDia.CoinBtn = new CoinController[5];
        for (int i = 0; i < 5; i++)
        {
            xocDia.CoinBtn[i] = Child(xocDia.gameObject, "Coin" + i).AddComponent<CoinController>();
            xocDia.CoinBtn[i].Index = i;
            xocDia.CoinBtn[i].SetValue(xocDia.CoinValue[i]);
            xocDia.CoinBtn[i].Selected.SetActive(false);
        }
        // The in-board tutorials' steps and tips, hidden until they play; Ba Cay's sixth step is about the bet slider.
        GameObject[] Steps(Component tutorial, int count) { return Enumerable.Range(0, count).Select(i => Child(tutorial.gameObject, "Step" + i)).ToArray(); }
        BaCayTutorial baCayTutorial = gc.BaCayBoardController.tutorial;
        PokerTutorial pokerTutorial = gc.PokerBoardController.tutorial;
        baCayTutorial.Tutorials = Steps(baCayTutorial, 6);
        baCayTutorial.Slider = gc.GeneralBoardController.popupSlider.GetComponent<UISprite>();
        pokerTutorial.Tutorials = Steps(pokerTutorial, 3);
        foreach (GameObject tip in baCayTutorial.Tutorials.Concat(pokerTutorial.Tutorials).Concat(new[] { baCayTutorial.InviteTutorial, baCayTutorial.CancelTut,
            pokerTutorial.TutorialBtAutoPlayCard, pokerTutorial.TutorialBtPlayCard, pokerTutorial.TutorialPlayerCard, pokerTutorial.TutorialBoardCard,
            pokerTutorial.TutorialInvitePlayer, pokerTutorial.CancelTut }))
            tip.SetActive(false);
        // The five places of Poker's board cards.
        for (int i = 0; i < 5; i++)
            gc.PokerBoardController.BoardCardItems.Add(Child(gc.PokerBoardController.gameObject, "BoardCard" + i).AddComponent<CardItemController>());
    }
    /// <summary>The mini games' prefabs and the script each holds.</summary>
    static void Arrange(MiniGameManager mgm)
    {
        mgm.SlotMachinePrefab.AddComponent<SlotMachineController>();
        // The slot machine's view and its five reels.
        var slots = mgm.SlotMachinePrefab.AddComponent<SlotMachineManager>();
        for (int i = 0; i < 5; i++)
        {
            var column = Child(mgm.SlotMachinePrefab, "Column" + i).AddComponent<Slot_Column>();
            column.speed = 1300f;
            slots.columns.Add(column);
        }
        // The bonus wheel's items, and the pay table row's three lines (five, four and three stars).
        for (int i = 0; i < 8; i++)
            Child(slots.PanelMiniGame.gameObject, "Item" + i).AddComponent<Slot_MiniItem>();
        var payRow = slots.PanelGameRole.RoleRewardItemPref.AddComponent<Slot_RoleRewardItem>();
        for (int i = 0; i < 3; i++)
            payRow.InfosList.Add(Child(payRow.gameObject, "Info" + i).AddComponent<Slot_RoleRewardItemInfo>());
        // Tom Cua Ca: six cells, four chips and three boards on their radio buttons, two currency marks.
        var tcc = mgm.TomCuaCaPrefabs.AddComponent<TccBoardController>();
        for (int i = 0; i < 6; i++)
            tcc.Cells.Add(Child(mgm.TomCuaCaPrefabs, "Cell" + i).AddComponent<TccCell>());
        for (int i = 0; i < 4; i++)
            tcc.rbAmountBet.GameObjects.Add(Child(tcc.rbAmountBet.gameObject, i.ToString()));
        for (int i = 0; i < 3; i++)
            tcc.rbBoards.GameObjects.Add(Child(tcc.rbBoards.gameObject, i.ToString()));
        tcc.BowlDisk.Dices = Enumerable.Range(0, 3).Select(i => Child(tcc.BowlDisk.gameObject, "Dice" + i).AddComponent<UISprite>()).ToArray();
        tcc.sprStateMoney = new[] { Child(mgm.TomCuaCaPrefabs, "Gold"), Child(mgm.TomCuaCaPrefabs, "Zen") };
        mgm.TaiXiuPrefab.AddComponent<TaiXiuBoardController>();
        // Mini Poker's history row holds its five result cards.
        var historyRow = mgm.MiniPokerPrefab.AddComponent<MiniPokerController>().history.itemHistory.AddComponent<itemHistoryMiniPoker>();
        for (int i = 0; i < 5; i++)
            historyRow.listSprResult.Add(Child(historyRow.gameObject, "Result" + i).AddComponent<UISprite>());
        // Mini Poker's view: three bet buttons with their labels, five reels of three cards.
        var miniPoker = mgm.MiniPokerPrefab.AddComponent<MiniPokerManager>();
        miniPoker.listBtSelectMoney = new UIButton[3];
        miniPoker.listLableValueMoney = new UILabel[3];
        for (int i = 0; i < 3; i++)
        {
            miniPoker.listBtSelectMoney[i] = Child(mgm.MiniPokerPrefab, "Bet" + i).AddComponent<UIButton>();
            miniPoker.listLableValueMoney[i] = miniPoker.listBtSelectMoney[i].gameObject.AddComponent<UILabel>();
        }
        UISprite[] Reel(int reel) { return Enumerable.Range(0, 3).Select(i => Child(mgm.MiniPokerPrefab, "Reel" + reel + "_" + i).AddComponent<UISprite>()).ToArray(); }
        miniPoker.listCardView1 = Reel(1);
        miniPoker.listCardView2 = Reel(2);
        miniPoker.listCardView3 = Reel(3);
        miniPoker.listCardView4 = Reel(4);
        miniPoker.listCardView5 = Reel(5);
        mgm.UpDownPrefab.AddComponent<UpDownBoard>();
    }

    static bool prefabsArranged;

    /// <summary>
    /// What the seat prefabs hold: each game's player script, with its card areas and its two chat
    /// bubbles (left and right, each a background and a label).
    /// </summary>
    static void ArrangePrefabs()
    {
        if (prefabsArranged)
            return;
        prefabsArranged = true;
        Seat<BaCayPlayerController>(ResourceControllers.prefabBacayPlayer);
        Seat<TlmnPlayerController>(ResourceControllers.prefabTlmnPlayer);
        Seat<SamPlayerController>(ResourceControllers.prefabSamPlayer);
        Seat<PhomPlayerController>(ResourceControllers.prefabPhomPlayer);
        Seat<PokerPlayerController>(ResourceControllers.prefabPokerPlayer);
        Seat<XocDiaPlayerController>(ResourceControllers.prefabXocDiaPlayer);
        Seat<MauBinhPlayerController>(ResourceControllers.prefabMauBinhPlayer);

        // The invite popup's two tabs, each a header and a grid of players.
        var invite = ((GameObject)Resources.Load("Popups/PopupInviteToPlay")).AddComponent<PopupInviteToPlay>();
        for (int i = 0; i < 2; i++)
        {
            invite.ListTabHeaders.Add(Child(invite.gameObject, "Tab" + i).AddComponent<TabHeader>());
            invite.ListTabContents.Add(Child(invite.gameObject, "Content" + i));
            invite.ListTabContents[i].AddComponent<UIGrid>();
        }

        // The top-up popup's three carrier buttons.
        var charge = ((GameObject)Resources.Load("Popups/PopupChargeCard")).AddComponent<PopupChargeCard>();
        for (int i = 0; i < 3; i++)
            charge.PhoneCardList.Add(Child(charge.gameObject, "Card" + i).AddComponent<PhoneCardItem>());
        // The jackpot history popup is saved hidden, as popups are; its opening sets the game first.
        ((GameObject)Resources.Load("Popups/PopupJPHistory")).SetActive(false);
        // The event popup's open-gift sprite shows only during the opening effect.
        ((GameObject)Resources.Load("Popups/PopupEvent")).AddComponent<PopupEvent>().GiftOpen.gameObject.SetActive(false);

        // The tutorial popup's pages, one per game, in its grid.
        var tutorial = ((GameObject)Resources.Load("Popups/PopupTutorial")).AddComponent<PopupTutorial>();
        foreach (string game in new[] { "BaCay", "TienLenMienNam", "Phom", "Sam", "Poker", "XocDia" })
            tutorial.ListItems.Add(Child(tutorial.Grid.gameObject, game));
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = Engine.Placeholder(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static void Seat<T>(GameObject prefab) where T : BasePlayerController
    {
        T seat = prefab.AddComponent<T>();
        // Only Phom's seat has a third card area, and Xoc Dia's none but the first.
        if (!(seat is PhomPlayerController))
            seat.CardsArea3 = null;
        if (seat is XocDiaPlayerController)
            seat.CardsArea2 = null;
        // Ba Cay's three cards and Poker's two are part of the seat.
        int cards = seat is BaCayPlayerController ? 3 : seat is PokerPlayerController ? 2 : 0;
        for (int i = 0; i < cards; i++)
            seat.ListCardItems.Add(Child(prefab, "Card" + i).AddComponent<CardItemController>());
        seat.PanelChat = new GameObject[2];
        seat.BackgroundChat = new UISprite[2];
        seat.lblChat = new UILabel[2];
        for (int i = 0; i < 2; i++)
        {
            seat.PanelChat[i] = Child(prefab, "PanelChat" + i);
            seat.BackgroundChat[i] = seat.PanelChat[i].AddComponent<UISprite>();
            seat.lblChat[i] = seat.PanelChat[i].AddComponent<UILabel>();
        }
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 10f;
        Scene.Load();
        Debug.Log("Screen: " + GameController.CurrentScreen);
        while (!Application.isQuitting && Time.time < seconds)
            Engine.Frame();
        Debug.Log(string.Format("Stopped after {0:F1} s of game time", Time.time));
        return 0;
    }
}
