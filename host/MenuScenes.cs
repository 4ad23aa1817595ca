/*
 * Builds the loading, main menu, level select and sub-level scenes in code, one public method per
 * scene, each creating its cameras, NGUI roots, sprites, labels and dialogs and then filling the
 * inspector fields of that scene's scripts. Buttons are wired by handing Scene.Button a receiver
 * object and a message name. Every receiver therefore has to exist before the buttons that point
 * at it, and a message name only does something if a script on that receiver has a method of that
 * name. Panels and labels that several scripts use are created once and handed to each script's
 * fields, so those scripts work on the same objects.
 */
using UnityEngine;

// The menu scenes as their scene files would hold them: named objects, inspector fields and button wiring.
public static class MenuScenes
{
    // The NGUI root: a child at local (0, 0) sits at the screen centre.
    static GameObject Root(string name = "UI Root", int layer = Scene.UILayer)
    {
        GameObject root = new GameObject(name);
        root.layer = layer;
        // Half the screen size on x and y: on a 480 by 800 screen the root sits at (240, 400), so
        // every child offset below is measured from the centre, while z stays 0.
        root.transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        return root;
    }

    /// <summary>
    /// A clip with only its name set; the scripts get it through their fields, and the name is what
    /// tells the clips apart.
    /// </summary>
    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    /// <summary>
    /// The loading scene: a UI camera, a full background, a caption 300 below the centre, and
    /// LoadingController on its own object outside the UI root.
    /// </summary>
    public static void Loading()
    {
        Scene.Camera("Camera", Scene.UILayer);
        GameObject root = Root();
        Scene.Sprite("Sprite-LoadingBg", root, "loading_bg");
        Scene.Label("Label-Loading", root, "Loading...", 0, -300);
        Scene.Obj("LoadingController").AddComponent<LoadingController>();
    }

    public static void LevelMain()
    {
        // The second camera draws layer 9, the layer later given to the 3D UI root that holds the
        // big buttons; the plain camera draws the UI layer.
        Scene.Camera("Camera-NGUI3D", 9);
        Scene.Camera("Camera", Scene.UILayer);
        GameObject light = Scene.Obj("Light-Menu", null, 240, 700, -200);
        light.AddComponent<Light>();
        light.AddComponent<LightAnimationEffectController>();

        // Made before the check boxes, so that its Start sets their saved state before theirs tell it back.
        GameObject ctl = Scene.Obj("MainMenuControllerRoot");
        // Kept in a local because its mainButtonGroup and miniButtonGropu fields can only be
        // filled once those groups exist, near the end of this method.
        MainMenuController menu = ctl.AddComponent<MainMenuController>();
        AudioSource music = Scene.Audio(ctl);
        music.clip = Clip("menu_music");

        GameObject root = Root();
        UISprite bg = Scene.Sprite("Sprite-Background", root, "menu_bg");
        // Sits on the background sprite's object, whose component type, UISprite, is also written
        // into gameObjectClassName as a string.
        EffectByBinkMyColor blink = bg.gameObject.AddComponent<EffectByBinkMyColor>();
        blink.gameObjectClassName = "UISprite";
        blink.blinkWithLoad = true;
        Scene.Sprite("Sprite-Title", root, "menu_title", 0, 300);
        // Both labels start empty and carry FpsNGUI and NowTimeUILabel, at y 385 from the centre,
        // 200 left and 180 right of it.
        Scene.Label("Label-FPS", root, "", -200, 385).gameObject.AddComponent<FpsNGUI>();
        Scene.Label("Label-Time", root, "", 180, 385).gameObject.AddComponent<NowTimeUILabel>();
        GameObject bubbles = Scene.Obj("Group-Bubbles", root, 0, 220);
        bubbles.AddComponent<BubbleAutoDestroyScript>();
        // i = 0, 1, 2 gives bubbles at x -80, 0 and 80 inside the group at (0, 220); each bubble
        // carries AutoDelayDestroy, and the group carries BubbleAutoDestroyScript.
        for (int i = 0; i < 3; i++)
            Scene.Sprite("Bubble", bubbles, "bubble", -80 + 80 * i, 0).gameObject.AddComponent<AutoDelayDestroy>();

        // Dialogs wait off screen until a button plays their clip.
        GameObject daily = Scene.Dialog("Panel-CoinDailyTip", root, -10);
        daily.AddComponent<DialogDailyRewardScript>();
        Scene.Label("Label-DailyTitle", daily, "Daily reward", 0, 80);
        Scene.Label("CoinNumber", daily, "0", 0, 0);
        // Null receiver and message: this close button only plays HideDialogs on the daily dialog.
        Scene.PlayAnim(Scene.Button("Button-DailyClose", daily, null, null, 0, -100), daily, "HideDialogs");

        GameObject board = Scene.Dialog("Panel-Leaderboard", root, -10);
        // Kept in a local so that the record grid and the row template can be written into its
        // fields below.
        PanelLeaderboardController leader = board.AddComponent<PanelLeaderboardController>();
        Scene.Label("Label-SubTitle", board, "", 0, 330);
        string[] tabs = { "Classic", "TimeAttack", "Nightmare" };
        for (int i = 0; i < 3; i++)
            Scene.Button("Button-Leaderboard-" + tabs[i], board, board, "ButtonClickBy" + tabs[i], -150 + 150 * i, 270, 140, 50)
                .AddComponent<UISprite>().spriteName = "tab";
        leader.recordListRoot = Scene.Obj("Grid-Records", board, 0, 200);
        // Made with no parent and its layer set by hand. Once its four labels are added,
        // Scene.Prefab turns it into the template stored in prefabByItem.
        GameObject row = new GameObject("RecordItem");
        row.layer = Scene.UILayer;
        row.AddComponent<RecordItemController>();
        // Columns left to right at x -200, -120, 40 and 160: number, name, score and level, date.
        Scene.Label("Label-Item-No", row, "", -200);
        Scene.Label("Label-Item-Name", row, "", -120);
        Scene.Label("Label-Item-ScoreLevel", row, "", 40);
        Scene.Label("Label-Item-Date", row, "", 160);
        leader.prefabByItem = Scene.Prefab("RecordItem", row);
        // Unlike the tabs, this close button sends its message to the menu controller object, and
        // on the next line it also plays HideDialogs on the board.
        GameObject closeBoard = Scene.Button("Button-Leaderboard-CloseX", board, ctl, "LeaderboardPanelMsgCloseX", 200, 340, 50, 50);
        Scene.PlayAnim(closeBoard, board, "HideDialogs");

        GameObject exit = Scene.Dialog("Panel-ExitGame", root, -10);
        Scene.Label("Label-ExitGame", exit, "Exit the game?", 0, 60);
        // Yes only sends ExitGamePanelMsgGotoYes and plays no clip; No and the close X also play
        // HideDialogs on this dialog.
        Scene.Button("Button-ExitYes", exit, ctl, "ExitGamePanelMsgGotoYes", -80, -40);
        Scene.PlayAnim(Scene.Button("Button-ExitNo", exit, ctl, "ExitGamePanelMsgGotoNo", 80, -40), exit, "HideDialogs");
        Scene.PlayAnim(Scene.Button("Button-ExitCloseX", exit, ctl, "ExitGamePanelMsgCloseX", 170, 100, 50, 50), exit, "HideDialogs");

        GameObject cont = Scene.Dialog("Panel-Continue", root, -10);
        Scene.Label("Label-Continue", cont, "Continue the last game?", 0, 60);
        // Yes and No only send their messages; only the close X also plays HideDialogs on this
        // dialog.
        Scene.Button("Button-ContinueYes", cont, ctl, "ContinuePanelMsgGotoYes", -80, -40);
        Scene.Button("Button-ContinueNo", cont, ctl, "ContinuePanelMsgGotoNO", 80, -40);
        Scene.PlayAnim(Scene.Button("Button-ContinueCloseX", cont, ctl, "ContinuePanelMsgGotoCloseX", 170, 100, 50, 50), cont, "HideDialogs");

        // The big buttons are drawn by the NGUI 3D camera, the small row and the panels by the 2D one.
        GameObject main = Scene.Obj("Group-MainButtons", Root("UI Root (3D)", 9), 0, 0);
        menu.mainButtonGroup = main;
        // Five buttons of 240 by 70, stacked 80 apart from y 150 down to -170, each sending its
        // message to the controller object.
        Scene.Button("ButtonPlay", main, ctl, "MsgGotoPlayClassic", 0, 150, 240, 70);
        Scene.Button("ButtonTimeAttack", main, ctl, "MsgGotoPlayTimeAttack", 0, 70, 240, 70);
        Scene.Button("ButtonNightmare", main, ctl, "MsgGotoPlayNightmare", 0, -10, 240, 70);
        // ButtonContinue has no message and only shows the continue dialog; ButtonLeaderboard both
        // sends MsgGotoLeaderboard and shows the board.
        Scene.PlayAnim(Scene.Button("ButtonContinue", main, null, null, 0, -90, 240, 70), cont, "ShowDialogs");
        Scene.PlayAnim(Scene.Button("ButtonLeaderboard", main, ctl, "MsgGotoLeaderboard", 0, -170, 240, 70), board, "ShowDialogs");

        // A row 320 below the centre. Seven 50 by 50 buttons sit 60 apart from x -200 to 160, then
        // the 40-wide help button at 210, and two check boxes 60 lower at x -60 and 60.
        GameObject mini = Scene.Obj("Group-MiniButtons", root, 0, -320);
        menu.miniButtonGropu = mini;
        // The exit button both sends ShowExitGamePanel to the controller and plays ShowDialogs on
        // the exit dialog.
        Scene.PlayAnim(Scene.Button("ButtonExit", mini, ctl, "ShowExitGamePanel", -200, 0, 50, 50), exit, "ShowDialogs");
        Scene.Button("ButtonFeedback", mini, ctl, "MsgGotoFeedback", -140, 0, 50, 50);
        Scene.Button("ButtonRate", mini, ctl, "OnOpenRate", -80, 0, 50, 50);
        Scene.Button("ButtonSignIn", mini, ctl, "OnOpenGPlus", -20, 0, 50, 50);
        Scene.Button("ButtonRank", mini, ctl, "OnOpenGPlusRank", 40, 0, 50, 50);
        Scene.Button("ButtonMoreGame", mini, ctl, "MsgGotoMoreGame", 100, 0, 50, 50);
        Scene.Button("ButtonOffers", mini, ctl, "showDodingPackage", 160, 0, 50, 50);
        Scene.Button("ButtonHelp", mini, ctl, "MsgGotoHelp", 210, 0, 40, 50);
        Checkbox("Checkbox-Music", mini, ctl, "OnMuteActivateMusic", -60, -60);
        Checkbox("Checkbox-Sound", mini, ctl, "OnMuteActivateSound", 60, -60);
    }

    /// <summary>
    /// A toggle with a 100 by 50 collider to receive taps, unchecked at first. Through UICheckbox's
    /// eventReceiver and functionName it calls function on receiver when toggled, and its check
    /// mark is a child sprite named Checkmark.
    /// </summary>
    static void Checkbox(string name, GameObject parent, GameObject receiver, string function, float x, float y)
    {
        GameObject go = Scene.Obj(name, parent, x, y);
        go.AddComponent<BoxCollider>().size = new Vector3(100, 50, 1);
        UICheckbox box = go.AddComponent<UICheckbox>();
        box.startsChecked = false;
        box.eventReceiver = receiver;
        box.functionName = function;
        box.checkSprite = Scene.Sprite("Checkmark", go, "check_mute");
    }

    /// <summary>
    /// The level select scene. The shop and buy dialogs come first because the level, coin and tool
    /// buttons below name them as receivers; the dialog scripts' fields are filled at the end, once
    /// every label and panel they point at exists.
    /// </summary>
    public static void Levels()
    {
        Scene.Camera("Camera", Scene.UILayer);
        GameObject root = Root();
        Scene.Sprite("Sprite-Background", root, "gate_bg");

        GameObject ctl = Scene.Obj("LevelsScript", root);
        // global:: is needed because inside this class the name Levels means this method, which
        // hides the Levels script type.
        global::Levels levels = ctl.AddComponent<global::Levels>();
        Scene.Audio(ctl).clip = Clip("levels_music");

        // The shop is not kept from this call; it is looked up by the name Panel-Shop under root a
        // few lines down, so both spellings must stay the same.
        Scene.Dialog("Panel-Shop", root, -20);
        GameObject buyBomb = Scene.Dialog("Panel-BuyBomb", root, -30);
        GameObject buyCoins = Scene.Dialog("Panel-BuyCoins", root, -40);
        GameObject buyItem = Scene.Dialog("Panel-BuyItem", root, -30);
        GameObject shop = root.transform.Find("Panel-Shop").gameObject;
        BuyCoinDialog coinDialog = buyCoins.AddComponent<BuyCoinDialog>();
        BuyItemDialog itemDialog = buyItem.AddComponent<BuyItemDialog>();

        GameObject top = Scene.Obj("Group-Top", root, 0, 370);
        Scene.Sprite("image_star", top, "gate_star", -180, 0);
        Scene.Label("label_star", top, "", -120, 0);
        Scene.Sprite("image_coin", top, "gate_coin", 60, 0);
        UILabel coinLabel = Scene.Label("label_coin_number", top, "", 120, 0);
        levels.TotalCoinBar = coinLabel.gameObject;
        // The + beside the coin count sends OnBuyCoin to the coin dialog and plays its
        // ShowDialogBuycoins clip, a clip name used only here.
        GameObject addCoin = Scene.Button("Button-AddCoin", top, buyCoins, "OnBuyCoin", 200, 0, 50, 50);
        Scene.PlayAnim(addCoin, buyCoins, "ShowDialogBuycoins");

        GameObject grid = Scene.Obj("Group-Levels", root);
        for (int i = 1; i <= 20; i++)
        {
            // Twenty buttons in four columns. Column (i - 1) % 4 gives x -165, -55, 55 or 165, and
            // row (i - 1) / 4 gives y 300 down to -60 in steps of 90; for i = 6 that is column 1,
            // row 1, at (-55, 210). Every level button sends MsgGotoShop to the shop panel.
            GameObject b = Scene.Button("level_btn_" + i, grid, shop, "MsgGotoShop", -165 + 110 * ((i - 1) % 4), 300 - 90 * ((i - 1) / 4), 80, 80);
            Scene.Sprite("image_level_bg", b, "gate_level_bg_0");
            Scene.Label("Label", b, i.ToString());
            Scene.Sprite("image_star_left", b, "gate_level_star1_no", -25, -30);
            Scene.Sprite("image_star_center", b, "gate_level_star2_no", 0, -30);
            Scene.Sprite("image_star_right", b, "gate_level_star3_no", 25, -30);
            // Only the first level button is stored in goBtn.
            if (i == 1) levels.goBtn = b;
        }
        GameObject pages = Scene.Obj("Group-Pages", root, 0, -120);
        // Six page dots, 120 below the centre, at x -75 to 175 in steps of 50.
        for (int i = 1; i <= 6; i++)
            Scene.Sprite("level_page" + i, pages, "gate_page_no", -125 + 50 * i, 0);

        // The item shop opens from the tool bar, each + button naming its tool.
        GameObject items = Scene.Obj("Group-Items", root, 0, -180);
        string[] itemSprites = { "bomb_move", "cross_move", "colour_red", "push_move" };
        for (int i = 1; i <= 4; i++)
        {
            // i runs from 1 to 4, so x is -125, -25, 75 and 175, and itemSprites[i - 1] picks the
            // icon. Every + sends OnBuyItemOpen to the buy item dialog and shows it.
            GameObject add = Scene.Button("Button_Add" + i, items, buyItem, "OnBuyItemOpen", -225 + 100 * i, 0, 80, 50);
            Scene.Sprite("image_item", add, itemSprites[i - 1]);
            Scene.PlayAnim(add, buyItem, "ShowDialogs");
        }

        // Tool slots: a tool button fills its slot, a slot button empties it.
        GameObject tools = Scene.Obj("Group-Tools", root, 0, -250);
        string[] toolNames = { "x2", "x3", "bomb", "cross", "color", "push" };
        string[] toolSprites = { "score_2", "step_3", "bomb_move", "cross_move", "colour_red", "push_move" };
        for (int i = 0; i < 6; i++)
        {
            // Six tool buttons 70 apart from x -175 to 175, with toolNames and toolSprites read at
            // the same index. All of them, like the slot buttons below, send MsgGotoToolBuy to the
            // Levels object.
            GameObject b = Scene.Button("btn_coin_" + toolNames[i], tools, ctl, "MsgGotoToolBuy", -175 + 70 * i, 0, 60, 60);
            Scene.Sprite("image_" + toolNames[i], b, toolSprites[i]);
        }
        for (int i = 1; i <= 3; i++)
        {
            // Three slot buttons 60 lower, at x -70, 0 and 70, each starting with a disabled
            // sprite that has no name.
            GameObject b = Scene.Button("set_coin_" + i, tools, ctl, "MsgGotoToolBuy", -140 + 70 * i, -60, 60, 60);
            Scene.Sprite("image_set_" + i, b, "").enabled = false;
        }
        Scene.Button("btn_back", root, ctl, "MsgGotoMain", -200, -370, 60, 50);

        // The shade starts disabled and is only handed to DialogShop as its shadeBackGround.
        UISprite shade = Scene.Sprite("Sprite-Shade", root, "shade", 0, 0);
        shade.enabled = false;

        // The booster shop opened by a level button.
        DialogShop dialogShop = shop.AddComponent<DialogShop>();
        // panelShop is the same object that the DialogShop sits on.
        dialogShop.panelShop = shop;
        dialogShop.panelBuyCoins = buyCoins;
        dialogShop.panelBuyBomb = buyBomb;
        dialogShop.shadeBackGround = shade;
        Scene.Label("Label-ShopTitle", shop, "Boosters", 0, 250);
        // This coin label is shared: BuyCoinDialog gets it as TotalCoin further down, next to the
        // top bar's label as TotalCoinBar.
        dialogShop.TotalCoin = Scene.Label("Label-ShopCoin", shop, "", 0, 190);
        dialogShop.spScore = Booster(shop, "Score", "OnBuyScore", "score_2", -120, 100);
        dialogShop.spStep = Booster(shop, "Step", "OnBuyStep", "step_3", 0, 100);
        // The bomb button has no check mark, so DialogShop has no field for it; its OnBuyBomb
        // still goes to the shop panel.
        Scene.Sprite("icon_bomb", Scene.Button("Button-Bomb", shop, shop, "OnBuyBomb", 120, 100, 100, 100), "bomb_move");
        dialogShop.spCross = Booster(shop, "Cross", "OnBuyCross", "cross_move", -120, -20);
        dialogShop.spColor = Booster(shop, "Color", "OnBuyColor", "colour_red", 0, -20);
        dialogShop.spPush = Booster(shop, "Push", "OnBuyPush", "push_move", 120, -20);
        Scene.Button("Button-ShopPlay", shop, shop, "MsgGotoPlayGame", 0, -160, 160, 60);
        Scene.PlayAnim(Scene.Button("Button-ShopClose", shop, null, null, 170, 250, 50, 50), shop, "HideDialogs");

        // Not enough coins: offers the big pack or the coin dialog.
        Scene.Label("Label-BuyBomb", buyBomb, "Not enough coins", 0, 60);
        // Both buttons of this panel talk to the coin dialog. Pay sends BuyCoins3, the same
        // message as the third coin button, and the close X sends BuyBombClose to BuyCoinDialog
        // rather than to this panel.
        Scene.Button("Button-BuyBombPay", buyBomb, buyCoins, "BuyCoins3", 0, -20, 160, 60);
        Scene.Button("Button-BuyBombClose", buyBomb, buyCoins, "BuyBombClose", 170, 100, 50, 50);

        // The coin dialog is given all three purchase panels and both coin labels.
        coinDialog.panelBuyCoin = buyCoins;
        coinDialog.panelBuyItem = buyItem;
        coinDialog.panelBuyBomb = buyBomb;
        coinDialog.TotalCoin = dialogShop.TotalCoin;
        coinDialog.TotalCoinBar = coinLabel;
        Scene.Label("Label-BuyCoinsTitle", buyCoins, "Buy coins", 0, 150);
        coinDialog.SopBuyTotalCoin = Scene.Label("Label-BuyCoinTotal", buyCoins, "", 0, 100);
        Scene.Button("Button-BuyCoin1", buyCoins, buyCoins, "BuyCoins1", 0, 30, 200, 50);
        Scene.Button("Button-BuyCoin2", buyCoins, buyCoins, "BuyCoins2", 0, -30, 200, 50);
        Scene.Button("Button-BuyCoin3", buyCoins, buyCoins, "BuyCoins3", 0, -90, 200, 50);
        Scene.Button("Button-BuyCoinClose", buyCoins, buyCoins, "BuyCoinClose", 170, 150, 50, 50);

        Scene.Label("Label-BuyItemTitle", buyItem, "Buy a tool", 0, 150);
        itemDialog.TotalCoin = Scene.Label("Label-ItemCoin", buyItem, "", 0, 100);
        // Item is a sliced sprite with an empty sprite name; Price is the label under it.
        itemDialog.Item = Scene.Sliced("Sprite-Item", buyItem, "", 0, 20);
        itemDialog.Price = Scene.Label("Label-ItemPrice", buyItem, "", 0, -40);
        Scene.Button("Button-BuyItem", buyItem, buyItem, "BuyItem", 0, -110, 160, 60);
        Scene.PlayAnim(Scene.Button("Button-BuyItemClose", buyItem, null, null, 170, 150, 50, 50), buyItem, "HideDialogs");
    }

    // A booster button of the shop with its icon and the check mark that shows it is chosen.
    static UISlicedSprite Booster(GameObject shop, string name, string method, string sprite, float x, float y)
    {
        // The button sends method to the shop panel itself. The icon is named icon_ plus the
        // lower-cased name, so Score gives icon_score, and the returned check mark sits at (30,
        // -30), towards the lower right of the 100 by 100 button.
        GameObject b = Scene.Button("Button-" + name, shop, shop, method, x, y, 100, 100);
        Scene.Sprite("icon_" + name.ToLower(), b, sprite);
        return Scene.Sliced("Check-" + name, b, "shop_check", 30, -30);
    }

    /// <summary>
    /// The sub-level scene has no NGUI hierarchy: LevelManager gets a camera, its music, a button
    /// clip, two skins, and every texture field filled by Scene.Tex with a name and a pixel size.
    /// </summary>
    public static void SubLevels()
    {
        Scene.Camera("Camera", Scene.UILayer);
        GameObject go = Scene.Obj("LevelManager");
        LevelManager m = go.AddComponent<LevelManager>();
        Scene.Audio(go).clip = Clip("sublevels_music");
        m.audioClipButton = Clip("button");
        m.skin = new GUISkin();
        m.skin480 = new GUISkin();
        m.backgrounds = new[] { Scene.Tex("sublevel_bg", 480, 800) };
        m.shopBabkground = Scene.Tex("shop_shade", 400, 534);
        m.coinBarBackground = Scene.Tex("coinbar_bg", 480, 60);
        m.coinBarXTxture = Scene.Tex("coinbar_x", 20, 20);
        m.coinBarCoin = Scene.Tex("coinbar_coin", 50, 50);
        m.shopBackground = Scene.Tex("shop_bg", 400, 560);
        m.shopTitle = Scene.Tex("shop_title", 240, 60);
        m.shopCoin = Scene.Tex("shop_coin", 30, 30);
        m.shopSure = Scene.Tex("shop_sure", 160, 60);
        m.shopCart = Scene.Tex("shop_cart", 100, 100);
        m.shopArrow = Scene.Tex("shop_arrow", 50, 50);
        m.itemBomb = Scene.Tex("item_bomb", 200, 200);
        m.itemCross = Scene.Tex("item_cross", 200, 200);
        m.itemDouble = Scene.Tex("item_double", 200, 200);
        m.itemBalloon = Scene.Tex("item_balloon", 200, 200);
        m.itemStep = Scene.Tex("item_step", 200, 200);
        m.itemBulldozer = Scene.Tex("item_bulldozer", 200, 200);
        m.integralButton = Scene.Tex("shop_free_coins", 120, 50);
        m.levelIcons = new Texture2D[11];
        // Digits go at indexes 0 to 9, so each digit's value is its index; index 10 holds the
        // slash.
        for (int i = 0; i < 10; i++) m.levelIcons[i] = Scene.Tex("digit_" + i, 30, 40);
        m.levelIcons[10] = Scene.Tex("digit_slash", 30, 40);
        m.starIcons = new[] { Scene.Tex("star_yes", 40, 40), Scene.Tex("star_no", 40, 40) };
        m.sublevelIcons = new[] { Scene.Tex("sublevel_locked", 100, 100), Scene.Tex("sublevel_open", 100, 100) };
        m.pageIcons = new[] { Scene.Tex("page_no", 40, 16), Scene.Tex("page_yes", 40, 16) };
        m.BackButton = Scene.Tex("back_button", 80, 80);
        m.BigStar = Scene.Tex("big_star", 50, 50);
        m.BuyCoinsBackGround = Scene.Tex("buycoins_bg", 400, 400);
        m.BuyCoinsTitle = Scene.Tex("buycoins_title", 240, 60);
        m.BuyCoinsBuyButton1 = Scene.Tex("buycoins_100", 140, 60);
        m.BuyCoinsBuyButton2 = Scene.Tex("buycoins_500", 140, 60);
        m.BuyCoinsBuyButton3 = Scene.Tex("buycoins_1000", 140, 60);
        m.BuyCoinsCloseButton = Scene.Tex("buycoins_close", 50, 50);
        m.BuyDiscount1 = Scene.Tex("buycoins_discount1", 60, 40);
        m.BuyDiscount2 = Scene.Tex("buycoins_discount2", 60, 40);
    }
}
