/*
 * Runs the level-selection scene: a paged grid of sub-level buttons, a coin bar, a tool shop shown
 * when an unlocked level is picked, and a coin-purchase dialog reached from the shop. Start builds
 * every shop and dialog view once, scaled from a 480-pixel reference width. OnGUI then redraws the
 * grid and whichever overlay the flags isShowingBox and isBuyCoinsBox select. Update drives page
 * scrolling and the Escape key. OnButtonClickHandle is the single click handler for every shop and
 * dialog button. It moves tool icons into and out of per-row cart slots and reserves their price
 * in LoadingController.currentCoinBuyUse until the confirm button buys the tools and loads the
 * game scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Reference screen width in pixels that the textures are sized for; PublicParamStart divides
    /// the real screen width by it to get realScale.
    /// </summary>
    public float orginalTargetDeviceWidth = 480;
    /// <summary>
    /// Multiplier applied to every texture size when building views. It is 1 until PublicParamStart
    /// runs, so it must be set before ShopParamStart and ShopCoin create their views.
    /// </summary>
    private float realScale = 1;

    public GUISkin skin;
    public GUISkin skin480;

    public Texture2D[] backgrounds;

    /// <summary>
    /// Which selection screen is active. Only the ChooseLevel.SubLevel value makes OnDraw draw the
    /// grid and coin bar and makes Update read swipe input. LoadSubLevel sets it.
    /// </summary>
    public static ChooseLevel currentChoose;
    /// <summary>
    /// Zero-based index of the sub-level whose button was last pressed; the confirm button passes
    /// it to StartGame.
    /// </summary>
    private int levelIndex;

    // print shop
    public Texture2D shopBabkground;
    public Texture2D coinBarBackground;
    public Texture2D coinBarXTxture;
    public Texture2D coinBarCoin;
    public Texture2D shopBackground;
    public Texture2D shopTitle;
    public Texture2D shopCoin;
    public Texture2D shopSure;
    public Texture2D shopCart;
    public Texture2D shopArrow;

    public Texture2D itemBomb;
    public Texture2D itemCross;
    public Texture2D itemDouble;
    public Texture2D itemBalloon;
    public Texture2D itemStep;
    public Texture2D itemBulldozer;
    public Texture2D integralButton;

    private GuiLinearLayout shopPrice1;
    private GuiLinearLayout shopPrice2;
    private GuiLinearLayout shopPrice3;
    private GuiLinearLayout shopPrice4;
    private GuiLinearLayout shopPrice5;
    private GuiLinearLayout shopPrice6;
    /// <summary>
    /// Coin total drawn inside the shop under the bottom row of carts, built by CreateCoinBars with
    /// the stored coin count.
    /// </summary>
    private GuiLinearLayout shopCoinTotal;

    private GuiView shopBg;
    private GuiView coinBar;

    private GuiView shopBgView;
    private GuiView shopTitleView;
    private GuiView chart7;
    private GuiButton shopSureButton;
    /// <summary>
    /// Coin total drawn at the top of the sub-level screen over coinBar, horizontally centered by
    /// CreateCoinBar.
    /// </summary>
    private GuiLinearLayout totalCoinBar;
    /// <summary>
    /// Three shop rows, each laid out left to right as two item carts and a target cart. The second
    /// row places an arrow view between its item carts and its target cart, and rows one and three
    /// pad their target cart by the arrow width so all three target carts line up.
    /// </summary>
    private GuiLinearLayout chartLayout1;
    private GuiLinearLayout chartLayout2;
    private GuiLinearLayout chartLayout3;

    private GuiButton shopItemBomb;
    private GuiButton shopItemCross;
    private GuiButton shopItemDouble;
    private GuiButton shopItemBalloon;
    private GuiButton shopItemStep;
    private GuiButton shopItemBulldozer;
    private GuiButton freeButton;

    public Texture2D[] levelIcons;
    public Texture2D[] starIcons;

    private Rect shopBackgroundRect = new Rect();
    private Rect shopTitleRect = new Rect();
    private Rect shopSureRect = new Rect();
    private Rect shopArrowRect = new Rect();
    /// <summary>
    /// Price reserved for the tool currently in each row's target cart, indexed by row (0 =
    /// double/step, 1 = bomb/thunder, 2 = balloon/bulldozer); 0 when the cart is empty.
    /// </summary>
    private int[] cartPrice = new int[3];
    /// <summary>
    /// The product button currently sitting in each row's target cart, same indexing as cartPrice,
    /// or null. The confirm button buys one of each non-null entry.
    /// </summary>
    private GuiButton[] chartsArray = new GuiButton[3];

    private float top = 20;

    /// <summary>
    /// Star count per sub-level in play order, filled by LoadSubLevel from the comma-separated
    /// "Star_Number" preference; totalStar holds their sum.
    /// </summary>
    public static List<int> starNumbers = new List<int>();
    /// <summary>
    /// Number of unlocked sub-levels for each of the three parent levels. LoadSubLevel only ever
    /// raises these values from the stored list, never lowers them.
    /// </summary>
    public static int[] subLevelsUnlocked = new int[3];
    public static int[] maxSubLevels = new int[3] { 180, 180, 180 };

    /// <summary>
    /// Grid geometry: 4 columns by 5 rows gives 20 sub-level buttons per page, the divisor used for
    /// page counts and page jumps.
    /// </summary>
    public static int numberItemPerRow = 4;
    public static int numberRowPerPage = 5;
    /// <summary>
    /// Number of sub-level buttons in the grid; LoadSubLevel replaces it with maxSubLevels of the
    /// chosen parent level.
    /// </summary>
    public static int numberSubLevelItems = 280;
    private float startLeft;

    //Is showing Layout
    private bool isShowingBox = false;

    /// <summary>
    /// Index of the parent level whose unlocked count decides which buttons show a number;
    /// GotoPlayGame passes it on as LoadingController.paramInt.
    /// </summary>
    public static int clickedLevel = 0;
    private float touchTime = 0;

    /// <summary>
    /// Zero-based indices of unlocked sub-levels for the current parent; DrawSubLevelButtons treats
    /// any index in it as unlocked.
    /// </summary>
    public static List<int> tmpUnlockedSubLevel = new List<int>();
    public static int totalStar = 0;

    /// <summary>
    /// Set once the startup scroll to the last played page has happened, so Update does it only
    /// once.
    /// </summary>
    private bool isDefaultScrolled = false;

    /// <summary>
    /// Guards against repeated starts and exits: once set, StartGame and the back button's
    /// coroutine are not started again and the matching click sound is not replayed.
    /// </summary>
    private Boolean isNewGameStart = false;
    private Boolean isBackGame = false;

    /// <summary>
    /// When false, Update skips swipe and arrow input, so the grid cannot scroll while the shop is
    /// open. Closing a box with Escape or the close button sets it back to true.
    /// </summary>
    private bool isTouch = true;

    private String TAG_SHOP_SURE = "sure";
    private String TAG_SHOP_INTEGRAL = "integral";
    /// <summary>
    /// These tags are the CoinDbo tool keys themselves, so a product button's Tag can be handed
    /// straight to CoinDbo.BuyTool on confirm.
    /// </summary>
    private String TAG_SHOP_DOUBLE = CoinDbo.KEY_TOOL_DOUBLE;
    private String TAG_SHOP_ADD_STEP = CoinDbo.KEY_TOOL_STEP;
    private String TAG_SHOP_BOMB = CoinDbo.KEY_TOOL_BOMB;
    private String TAG_SHOP_THUNDER = CoinDbo.KEY_TOOL_THUNDER;
    private String TAG_SHOP_BALLOON = CoinDbo.KEY_TOOL_BALLOON;
    private String TAG_SHOP_BULLDOZER = CoinDbo.KEY_TOOL_BULLDOZER;

    /// <summary>
    /// When true, the coin-purchase dialog is drawn in place of the shop and grid clicks are
    /// ignored.
    /// </summary>
    private Boolean isBuyCoinsBox = false;
    private GuiView BuyCoinBgView;
    private GuiView BuyCoinTitleView;
    private GuiLinearLayout shopCoinLayout1;
    private GuiLinearLayout shopCoinLayout2;
    private GuiLinearLayout shopCoinLayout3;
    private GuiButton buyButton1;
    private GuiButton buyButton2;
    private GuiButton buyButton3;
    private GuiButton buyCloseButton;
    public Texture2D BuyCoinsBackGround;
    public Texture2D BuyCoinsTitle;
    public Texture2D BuyCoinsBuyButton1;
    public Texture2D BuyCoinsBuyButton2;
    public Texture2D BuyCoinsBuyButton3;
    public Texture2D BuyCoinsCloseButton;
    private GuiView BuyDiscountView1;
    private GuiView BuyDiscountView2;
    public Texture2D BuyDiscount1;
    public Texture2D BuyDiscount2;

    /// <summary>
    /// Tags that route the coin dialog's buttons inside OnButtonClickHandle.
    /// </summary>
    private string TAG_BUYCOIN1 = "buy_button1";
    private string TAG_BUYCOIN2 = "buy_button2";
    private string TAG_BUYCOIN3 = "buy_button3";
    private string TAG_BUYCLOSE = "buy_closebutton";

    /// <summary>
    /// Names of the Android activity methods that getIntegral invokes for the three coin packages.
    /// </summary>
    private String INTEGRAL1 = "payMode1";
    private String INTEGRAL2 = "payMode2";
    private String INTEGRAL3 = "payMode3";

    /// <summary>
    /// The order matters: PublicParamStart must compute realScale before the shop views are sized.
    /// ShopParamStart must create coinBar before ShopCoin, because CreateCoinBars reads
    /// coinBar.Height for its vertical margins.
    /// </summary>
    void Start()
    {
        // Clears the coins reserved by the shop carts, since no tool is in a cart when the scene
        // opens.
        LoadingController.currentCoinBuyUse = 0;
        getPurchase(string.Empty);
        SoundMusicStart();
        PublicParamStart();
        ShopParamStart();
        ShopCoin();
    }

    /// <summary>
    /// Runs for every GUI event. The skin is chosen each time, so named styles such as
    /// "trans_button" and "label_number" come from the skin that fits the current screen width.
    /// </summary>
    void OnGUI()
    {
        OnGUISkinChoose();
        OnDraw ();
    }

    public Texture2D[] sublevelIcons;
    public Texture2D[] pageIcons;
    public Texture2D BackButton;
    public Texture2D BigStar;

    /// <summary>
    /// Static layout and scroll state for the sub-level pages, computed by LoadSubLevel and
    /// advanced by ScrollPage. currentSubLevelLeft is the x of page 0's first column, and each
    /// further page sits one screen width to its right.
    /// </summary>
    public static float subLevelButtonWidth;
    public static float currentSubLevelLeft;
    public static float startSubLevelLeft;
    public static int numberSubLevelPages;
    /// <summary>
    /// Zero-based page now targeted, clamped to 0..numberSubLevelPages-1 by MoveSubLevelButtons.
    /// </summary>
    public static int currentSubLevelPage = 0;
    /// <summary>
    /// True while currentSubLevelLeft is still easing toward nextSubLevelLeft; ScrollPage clears it
    /// when the gap is at most 0.5 pixels.
    /// </summary>
    public static bool isMovingSubLevel = false;
    public static float nextSubLevelLeft;
    public static float dY;
    public static float dX;

    private float touchBeginX;
    private float touchEndX;

    /// <summary>
    /// Runs every frame. It handles the one-time jump to the last played page, then page input
    /// while the grid is shown and not blocked, then the Escape key.
    /// </summary>
    void Update()
    {
        if (!isDefaultScrolled)
        {
            try
            {
                // If the stored "lastplay" text does not parse, the exception is swallowed and
                // isDefaultScrolled stays false, so the parse is tried again on the next frame.
                int lastplay = int.Parse(PlayerPrefs.GetString("lastplay", "0"));
                // The quotient is passed as a direction, and MoveSubLevelButtons adds it to the
                // current page. For example, lastplay 45 gives 45 / 20 = 2, which moves two pages
                // forward from page 0.
                ScrollPage(lastplay / 20);
                isDefaultScrolled = true;
            }
            catch (Exception)
            {

            }
        }
        // Besides reading swipes, this call runs ScrollPage every frame, which is what animates a
        // page change to completion.
        if (currentChoose == ChooseLevel.SubLevel && isTouch)
        {
            InputHandleInSubLevels();
        }
        // Escape first closes any open shop or coin dialog and restores input. Only when neither
        // is open does it leave to the "Loading" scene with "LevelMain" as the target.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isShowingBox && !isBuyCoinsBox)
            {
                LoadingController.targetSceneName = "LevelMain";
                Application.LoadLevel("Loading");
            }
            else
            {
                isTouch = true;
                isShowingBox = false;
                isBuyCoinsBox = false;
            }
        }
    }

    public AudioClip audioClipButton;

    /// <summary>
    /// Plays the scene's audio source when the stored "isMutedBg" value is exactly 1; any other
    /// value, including the default 0 when the key is absent, pauses it.
    /// </summary>
    private void SoundMusicStart()
    {
        if (PlayerPrefs.GetInt("isMutedBg") == 1)
        {
            audio.Play();
        }
        else
        {
            audio.Pause();
        }
    }

    private void PublicParamStart()
    {
        // For example, a 720-pixel-wide screen gives 720 / 480 = 1.5, so every shop texture is
        // drawn 1.5 times its pixel size.
        realScale = Screen.width / orginalTargetDeviceWidth;
    }

    /// <summary>
    /// Builds the shop overlay. A centered panel holds a title and three rows of carts, each row
    /// with two tool buttons starting in their own carts, a price under each tool, and an empty
    /// target cart. Below the rows are the coin total and a button that opens the coin dialog.
    /// GetIntegral calls this again to rebuild every shop view after coins are added.
    /// </summary>
    private void ShopParamStart()
    {

        // Backdrop drawn under the shop panel, stretched 1.2 times wide and 1.5 times tall
        // relative to its scaled texture.
        shopBg = new GuiView(shopBabkground.width * realScale * 1.2f, shopBabkground.height * realScale * 1.5f);
        shopBg.Background = shopBabkground;

        coinBar = new GuiView(coinBarBackground.width * realScale, coinBarBackground.height * realScale * 0.8f);
        coinBar.Background = coinBarBackground;
        // The coin bar strip sits at the top-left corner; its height (0.8 of the scaled texture)
        // also sets the vertical margins of every coin-bar digit.
        coinBar.ReDraw(0, 0);

        CoinDbo coinDbo = new CoinDbo();
        // Reads the stored coin count once; this bar keeps that value until GetIntegral rebuilds
        // it.
        totalCoinBar = CreateCoinBar(0, 0, coinDbo.CoinNum());

        shopBgView = new GuiView(shopBackground.width * realScale, shopBackground.height * realScale * 1.15f);
        shopBgView.Background = shopBackground;
        // Centers the panel on screen; every other shop position is derived from this panel's
        // edges.
        shopBgView.ReDraw((Screen.width - shopBgView.Width) / 2, (Screen.height - shopBgView.Height) / 2);

        shopTitleView = new GuiView(shopTitle.width * realScale, shopTitle.height * realScale);
        shopTitleView.Background = shopTitle;
        shopTitleView.ReDraw(shopBgView.Left + (shopBgView.Width - shopTitleView.Width) / 2, shopBgView.Top + (shopTitleView.Height / 2));

        shopSureButton = new GuiButton(shopSure.width * realScale, shopSure.height * realScale);
        // The confirm button is centered horizontally, and its bottom edge extends 2% of the
        // screen height below the panel bottom.
        shopSureButton.ReDraw(shopBgView.Left + (shopBgView.Width - shopSureButton.Width) / 2, shopBgView.Bottom - shopSureButton.Height + Screen.height * 0.02f);
        shopSureButton.Background = shopSure;
        shopSureButton.Tag = TAG_SHOP_SURE;
        shopSureButton.OnClick += OnButtonClickHandle;

        // Left edge that centers three carts plus one arrow in the panel. For example, a 100-pixel
        // cart, 40-pixel arrow and realScale 1 in a 400-pixel panel at x 40 gives 40 + (400 - 340)
        // / 2 = 70.
        float cartLeft = shopBgView.Left + (shopBgView.Width - (shopCart.width * 3 + shopArrow.width) * realScale) / 2;
        float cartTop = shopTitleView.Bottom;

        // Rows start directly under the title; each later row is lower by one cart height plus one
        // price-coin height, which leaves room for the price line under the carts.
        chartLayout1 = new GuiLinearLayout(cartLeft, cartTop );
        chartLayout1.addView(CreateChartView("cart1"));
        chartLayout1.addView(CreateChartView("cart2"));
        GuiView cartv3 = CreateChartView("cart3");
        // Shifts the target cart right by the arrow's width so it lines up with row two's target
        // cart, which follows an arrow.
        cartv3.Margin = new Rect(shopArrow.width * realScale, 0, 0, 0);
        chartLayout1.addView(cartv3);
        GuiView cart1 = chartLayout1.findViewByTag("cart1");
        GuiView cart2 = chartLayout1.findViewByTag("cart2");
        
        shopItemDouble = CreateProductView(itemDouble);
        shopItemDouble.Tag = TAG_SHOP_DOUBLE;
        // A tool button's home position is the center of its cart. The handler compares centers to
        // tell whether the tool is home or in the target cart, so carts and tools must be placed
        // before any click.
        shopItemDouble.ReDrawByCenter(cart1.ViewRect.center);

        shopItemStep = CreateProductView(itemStep);
        shopItemStep.ReDrawByCenter(cart2.ViewRect.center);
        shopItemStep.Tag = TAG_SHOP_ADD_STEP;

        // Prices shown here must match the costs charged in OnButtonClickHandle (50 and 100 for
        // row one).
        shopPrice1 = CreatePriceView(cart1.Left, cart1.Bottom, 50);
        shopPrice2 = CreatePriceView(cart2.Left, cart2.Bottom, 100);

        chartLayout2 = new GuiLinearLayout(cartLeft, cartTop + shopCart.height * realScale + shopCoin.height * realScale );
        chartLayout2.addView(CreateChartView("cart4"));
        chartLayout2.addView(CreateChartView("cart5"));
        GuiView arrow = new GuiView(shopArrow.width * realScale, shopArrow.height * realScale);
        arrow.Background = shopArrow;
        arrow.Tag = "arrow";
        GuiView cart6 = CreateChartView("cart6");
        // Top margin that vertically centers the arrow against the cart it points to.
        arrow.Margin = new Rect(0, (cart6.Height - arrow.Height)/2 , 0, 0);
        chartLayout2.addView(arrow);
        chartLayout2.addView(cart6);
        GuiView cart4 = chartLayout2.findViewByTag("cart4");
        GuiView cart5 = chartLayout2.findViewByTag("cart5");
        shopItemBomb = CreateProductView(itemBomb);
        shopItemBomb.Tag = TAG_SHOP_BOMB;
        shopItemBomb.ReDrawByCenter(cart4.ViewRect.center);

        shopItemCross = CreateProductView(itemCross);
        shopItemCross.ReDrawByCenter(cart5.ViewRect.center);
        shopItemCross.Tag = TAG_SHOP_THUNDER;

        shopPrice3 = CreatePriceView(cart4.Left, cart4.Bottom, 100);
        shopPrice4 = CreatePriceView(cart5.Left, cart5.Bottom, 150);

        // Third row, two cart-plus-price heights below the first.
        chartLayout3 = new GuiLinearLayout(cartLeft, cartTop + 2 * shopCart.height * realScale + 2 * shopCoin.height * realScale);
        chartLayout3.addView(CreateChartView("cart7"));
        chartLayout3.addView(CreateChartView("cart8"));
        GuiView cart9 = CreateChartView("cart9");
        cart9.Margin = new Rect(shopArrow.width * realScale, 0, 0, 0);
        chartLayout3.addView(cart9);
        GuiView cart7 = chartLayout3.findViewByTag("cart7");
        GuiView cart8 = chartLayout3.findViewByTag("cart8");
        GuiView lastCart = chartLayout3.findViewByTag("cart9");
        shopItemBalloon = CreateProductView(itemBalloon);
        shopItemBalloon.ReDrawByCenter(cart7.ViewRect.center);
        shopItemBalloon.Tag = TAG_SHOP_BALLOON;

        shopItemBulldozer = CreateProductView(itemBulldozer);
        shopItemBulldozer.ReDrawByCenter(cart8.ViewRect.center);
        shopItemBulldozer.Tag = TAG_SHOP_BULLDOZER;

        shopPrice5 = CreatePriceView(cart7.Left, cart7.Bottom, 200);
        shopPrice6 = CreatePriceView(cart8.Left, cart8.Bottom, 200);

        // Coin total under the bottom-left cart, 4% of screen height lower, drawn with the
        // unscaled-position variant CreateCoinBars.
        shopCoinTotal = CreateCoinBars(cart7.Left, cart7.Bottom + Screen.height * 0.04f, coinDbo.CoinNum());

        freeButton = new GuiButton(integralButton.width * realScale, integralButton.height * realScale);
        // The button that opens the coin dialog is right-aligned with the third row's target cart
        // and sits 2% of the screen height below the carts.
        freeButton.ReDraw(lastCart.Right - freeButton.Width, cart7.Bottom + Screen.height * 0.02f);
        freeButton.Background = integralButton;
        freeButton.Tag = TAG_SHOP_INTEGRAL;
        freeButton.OnClick += OnButtonClickHandle;

    }

    /// <summary>
    /// Builds the coin-purchase dialog: a centered panel with a title, a close button on its
    /// top-right corner, three rows each pairing a coin amount (100, 500, 1000) with a buy button,
    /// and discount badges beside the second and third buy buttons.
    /// </summary>
    private void ShopCoin()
    {
        shopBg = new GuiView(shopBabkground.width * realScale * 1.2f, shopBabkground.height * realScale * 1.5f);
        shopBg.Background = shopBabkground;

        BuyCoinBgView = new GuiView(BuyCoinsBackGround.width * realScale, BuyCoinsBackGround.height * realScale);
        BuyCoinBgView.Background = BuyCoinsBackGround;
        BuyCoinBgView.ReDraw((Screen.width - BuyCoinBgView.Width) / 2, (Screen.height - BuyCoinBgView.Height) / 2);

        BuyCoinTitleView = new GuiView(BuyCoinsTitle.width * realScale, BuyCoinsTitle.height * realScale);
        BuyCoinTitleView.Background = BuyCoinsTitle;
        BuyCoinTitleView.ReDraw(BuyCoinBgView.Left + (BuyCoinBgView.Width - BuyCoinTitleView.Width) / 2, BuyCoinBgView.Top + BuyCoinTitleView.Height);

        buyCloseButton = new GuiButton(BuyCoinsCloseButton.width * realScale, BuyCoinsCloseButton.height * realScale);
        // Pushes the close button 1% of the screen width past the panel's right and top edges, so
        // it overlaps the corner.
        buyCloseButton.ReDraw(BuyCoinBgView.Right - buyCloseButton.Width + Screen.width * 0.01f, BuyCoinBgView.Top - Screen.width * 0.01f);
        buyCloseButton.Background = BuyCoinsCloseButton;
        buyCloseButton.Tag = TAG_BUYCLOSE;
        buyCloseButton.OnClick += OnButtonClickHandle;

        // Each coin amount starts 10% of the screen width inside the panel's left edge, level with
        // its buy button, which sits 10% inside the right edge.
        shopCoinLayout1 = CreateCoinBars(BuyCoinBgView.Left + Screen.width * 0.1f, BuyCoinTitleView.Bottom + Screen.height * 0.02f, 100);
        buyButton1 = new GuiButton(BuyCoinsBuyButton1.width * realScale, BuyCoinsBuyButton1.height * realScale);
        buyButton1.ReDraw(BuyCoinBgView.Right - buyButton1.Width - Screen.width * 0.1f, BuyCoinTitleView.Bottom + Screen.height * 0.02f);
        buyButton1.Background = BuyCoinsBuyButton1;
        buyButton1.Tag = TAG_BUYCOIN1;
        buyButton1.OnClick += OnButtonClickHandle;
        
        // Rows two and three start just under the previous buy button (0.5% of screen height gap),
        // so each row's height follows its button texture.
        shopCoinLayout2 = CreateCoinBars(BuyCoinBgView.Left + Screen.width * 0.1f, buyButton1.Bottom + Screen.height * 0.005f, 500);
        buyButton2 = new GuiButton(BuyCoinsBuyButton2.width * realScale, BuyCoinsBuyButton2.height * realScale);
        buyButton2.ReDraw(BuyCoinBgView.Right - buyButton2.Width - Screen.width * 0.1f, buyButton1.Bottom + Screen.height * 0.005f);
        buyButton2.Background = BuyCoinsBuyButton2;
        buyButton2.Tag = TAG_BUYCOIN2;
        buyButton2.OnClick += OnButtonClickHandle;

        shopCoinLayout3 = CreateCoinBars(BuyCoinBgView.Left + Screen.width * 0.1f, buyButton2.Bottom + Screen.height * 0.005f, 1000);
        buyButton3 = new GuiButton(BuyCoinsBuyButton3.width * realScale, BuyCoinsBuyButton3.height * realScale);
        buyButton3.ReDraw(BuyCoinBgView.Right - buyButton3.Width - Screen.width * 0.1f, buyButton2.Bottom + Screen.height * 0.005f);
        buyButton3.Background = BuyCoinsBuyButton3;
        buyButton3.Tag = TAG_BUYCOIN3;
        buyButton3.OnClick += OnButtonClickHandle;

        // Badges sit immediately left of their buy buttons, raised so their bottom edge is 3% of
        // screen height above the button's bottom.
        BuyDiscountView1 = new GuiView(BuyDiscount1.width * realScale, BuyDiscount1.height * realScale);
        BuyDiscountView1.Background = BuyDiscount1;
        BuyDiscountView1.ReDraw(buyButton2.Left - BuyDiscountView1.Width, buyButton2.Bottom - Screen.height * 0.03f);

        BuyDiscountView2 = new GuiView(BuyDiscount2.width * realScale, BuyDiscount2.height * realScale);
        BuyDiscountView2.Background = BuyDiscount2;
        BuyDiscountView2.ReDraw(buyButton3.Left - BuyDiscountView2.Width, buyButton3.Bottom - Screen.height * 0.03f);
    }

    /// <summary>
    /// Screens 480 pixels wide or narrower use skin480; wider screens use the default skin.
    /// </summary>
    private void OnGUISkinChoose()
    {
        if (Screen.width <= 480)
        {
            GUI.skin = skin480;
        }
        else
        {
            GUI.skin = skin;
        }
    }

    /// <summary>
    /// The grid and coin bar draw first; an overlay drawn after them appears on top. The shop is
    /// suppressed while the coin dialog is showing, so only one overlay shows even if both flags
    /// are set.
    /// </summary>
    void OnDraw()
    {
        if (currentChoose == ChooseLevel.SubLevel)
        {
            DrawSubLevelButtons();
            DrawCoinBar();
        }

        // The two flags are switched together by OnButtonClickHandle, Update and GetIntegral.
        if (isShowingBox && !isBuyCoinsBox)
        {
            DrawShop();
        }
        if (isBuyCoinsBox)
        {
            DrawBuyCoin();
        }
    }

    /// <summary>
    /// Draws the shop in back-to-front order, so the carts and prices are drawn before the tool
    /// buttons that sit on top of them.
    /// </summary>
    private void DrawShop()
    {
        int depth = GUI.depth;
        // Lowers GUI.depth for the overlay and restores the previous value afterward, so later GUI
        // calls keep their own depth.
        GUI.depth = -2;

        shopBg.OnDraw();
        shopBgView.OnDraw();
        shopTitleView.OnDraw();
        shopSureButton.OnDraw();
        chartLayout1.OnDraw();
        shopPrice1.OnDraw();
        shopPrice2.OnDraw();
        shopItemDouble.OnDraw();
        shopItemStep.OnDraw();
        chartLayout2.OnDraw();
        shopPrice3.OnDraw();
        shopPrice4.OnDraw();
        shopItemBomb.OnDraw();
        shopItemCross.OnDraw();
        chartLayout3.OnDraw();
        shopPrice5.OnDraw();
        shopPrice6.OnDraw();
        shopItemBalloon.OnDraw();
        shopItemBulldozer.OnDraw();
        shopCoinTotal.OnDraw();
        freeButton.OnDraw();
        GUI.depth = depth;
    }

    /// <summary>
    /// Same depth handling as DrawShop; shopBg is reused as the dialog's backdrop.
    /// </summary>
    private void DrawBuyCoin()
    {
        int depth = GUI.depth;
        GUI.depth = -2;

        shopBg.OnDraw();
        BuyCoinBgView.OnDraw();
        BuyCoinTitleView.OnDraw();
        buyCloseButton.OnDraw();
        shopCoinLayout1.OnDraw();
        buyButton1.OnDraw();
        shopCoinLayout2.OnDraw();
        buyButton2.OnDraw();
        shopCoinLayout3.OnDraw();
        buyButton3.OnDraw();
        BuyDiscountView1.OnDraw();
        BuyDiscountView2.OnDraw();

        GUI.depth = depth;
    }

    /// <summary>
    /// Dispatches by tag. Tool tags toggle a tool between its home cart and its row's target cart,
    /// keeping cartPrice, chartsArray and LoadingController.currentCoinBuyUse in step. The confirm
    /// tag buys the carted tools and starts the game, and the remaining tags switch dialogs or
    /// start an Android purchase. The method calls itself to empty a target cart before filling it
    /// again.
    /// </summary>
    public void OnButtonClickHandle(GuiButton v, string tag)
    {
        CoinDbo coinDbo = new CoinDbo();
        int total = coinDbo.CoinNum();
        int currentCost = 0;
        // Buttons without a tag, or with only whitespace, are ignored.
        if (tag == null || tag.Trim().Equals(string.Empty))
        {
            return;
        }
        // StartGame only starts a coroutine that waits before loading, so the purchases below run
        // in this same call, before the scene changes.
        if (tag.Equals(TAG_SHOP_SURE))
        {
            StartButtonSound();
            StartGame(levelIndex);
            for (int i = 0; i < chartsArray.Length; i++)
            {
                if (chartsArray[i] != null)
                {
                    coinDbo.BuyTool(chartsArray[i].Tag, 1);
                }
            }
        }
        else if (tag.Equals(TAG_SHOP_DOUBLE) || tag.Equals(TAG_SHOP_ADD_STEP))
        {
            // A tool whose center matches the target cart is currently carted. Clicking it sends
            // it back to its home cart and releases its reserved price.
            if (v.ViewRect.center == chartLayout1.findViewByTag("cart3").ViewRect.center)
            {
                if (tag.Equals(TAG_SHOP_DOUBLE))
                {
                    v.ReDrawByCenter(chartLayout1.findViewByTag("cart1").ViewRect.center);
                }
                else
                {
                    v.ReDrawByCenter(chartLayout1.findViewByTag("cart2").ViewRect.center);
                }
                // Refunds the exact price recorded when the tool was carted, using cartPrice[0]
                // rather than recomputing it from the tag.
                LoadingController.currentCoinBuyUse -= cartPrice[0];
                chartsArray[0] = null;
                cartPrice[0] = 0;
            }
            else
            {
                // The row holds one tool at a time. Re-entering the handler with the carted tool
                // takes the carted branch above, which returns that tool home and refunds its
                // price before the new one is priced. Clicking step while double (50) is carted
                // therefore first drops the reserve by 50.
                if (chartsArray[0] != null)
                {
                    OnButtonClickHandle(chartsArray[0], chartsArray[0].Tag);
                }
                
                if (tag.Equals(TAG_SHOP_DOUBLE))
                {
                    currentCost = 50;
                }else{
                    currentCost = 100;
                }

                // A tool is carted only if strictly more coins remain than its cost. With 120
                // coins and nothing reserved, step (100) fits: 120 - 0 - 100 = 20 > 0. With
                // exactly 100 coins it does not, and any tool already removed above stays at home.
                if (total - LoadingController.currentCoinBuyUse - currentCost > 0)
                {
                    v.ReDrawByCenter(chartLayout1.findViewByTag("cart3").ViewRect.center);
                    chartsArray[0] = v;
                    cartPrice[0] = currentCost;
                    LoadingController.currentCoinBuyUse += currentCost;
                    currentCost = 0;
                }
            }

        }
        else if (tag.Equals(TAG_SHOP_BOMB) || tag.Equals(TAG_SHOP_THUNDER))
        {
            // Same toggle as row one, for the bomb (100) and thunder (150) tools in chartLayout2
            // and slot 1.
            if (v.ViewRect.center == chartLayout2.findViewByTag("cart6").ViewRect.center)
            {
                if (tag.Equals(TAG_SHOP_BOMB))
                {
                    v.ReDrawByCenter(chartLayout2.findViewByTag("cart4").ViewRect.center);
                }else{
                    v.ReDrawByCenter(chartLayout2.findViewByTag("cart5").ViewRect.center);
                }
                
                chartsArray[1] = null;
                LoadingController.currentCoinBuyUse -= cartPrice[1];
                cartPrice[1] = 0;
            }
            else
            {
                if (chartsArray[1] != null)
                {
                    OnButtonClickHandle(chartsArray[1], chartsArray[1].Tag);
                }
                
                if (tag.Equals(TAG_SHOP_BOMB))
                {
                    currentCost = 100;
                }
                else
                {
                    currentCost = 150;
                }

                if (total - LoadingController.currentCoinBuyUse - currentCost > 0)
                {
                    v.ReDrawByCenter(chartLayout2.findViewByTag("cart6").ViewRect.center);
                    chartsArray[1] = v;
                    cartPrice[1] = currentCost;
                    LoadingController.currentCoinBuyUse += currentCost;
                    currentCost = 0;
                }
            }
        }
        else if (tag.Equals(TAG_SHOP_BALLOON) || tag.Equals(TAG_SHOP_BULLDOZER))
        {
            // Same toggle for the balloon and bulldozer tools in chartLayout3 and slot 2; both
            // cost 200.
            if (v.ViewRect.center == chartLayout3.findViewByTag("cart9").ViewRect.center)
            {
                if ( tag.Equals(TAG_SHOP_BALLOON) ) {
                    v.ReDrawByCenter(chartLayout3.findViewByTag("cart7").ViewRect.center);
                }else{
                    v.ReDrawByCenter(chartLayout3.findViewByTag("cart8").ViewRect.center);
                }
                
                chartsArray[2] = null;
                LoadingController.currentCoinBuyUse -= cartPrice[2];
                cartPrice[2] = 0;
            }
            else
            {
                if (chartsArray[2] != null)
                {
                    OnButtonClickHandle(chartsArray[2], chartsArray[2].Tag);
                }

                if (tag.Equals(TAG_SHOP_BALLOON))
                {
                    currentCost = 200;
                }
                else
                {
                    currentCost = 200;
                }

                if (total - LoadingController.currentCoinBuyUse - currentCost> 0)
                {
                    v.ReDrawByCenter(chartLayout3.findViewByTag("cart9").ViewRect.center);
                    chartsArray[2] = v;
                    cartPrice[2] = currentCost;
                    LoadingController.currentCoinBuyUse += currentCost;
                    currentCost = 0;
                }
            }
        }
        else if (tag.Equals(TAG_SHOP_INTEGRAL))
        {
            // Opening the coin dialog hides the shop. isTouch is left false, so grid input stays
            // blocked.
            isShowingBox = false;
            isBuyCoinsBox = true;
        }else if(tag.Equals(TAG_BUYCLOSE)){
            // Closing the coin dialog does not reopen the shop; it returns to the grid with input
            // re-enabled.
            isBuyCoinsBox = false;
            isTouch = true;
        }
        else if (tag.Equals(TAG_BUYCOIN1))
        {
            // Each buy button asks the Android activity to run its matching payment method by
            // name.
            getIntegral(INTEGRAL1);
        }else if (tag.Equals(TAG_BUYCOIN2))
        {
            getIntegral(INTEGRAL2);
        }
        else if (tag.Equals(TAG_BUYCOIN3))
        {
            getIntegral(INTEGRAL3);
        }
    }

    /// <summary>
    /// Tool button drawn at 40% of its scaled texture size and wired to the shared click handler.
    /// Its position and tag are set by the caller.
    /// </summary>
    public GuiButton CreateProductView(Texture2D texture)
    {
        GuiButton guibtn = new GuiButton(texture.width * realScale * 0.4f, texture.height * realScale * 0.4f);
        guibtn.Background = texture;
        guibtn.OnClick += OnButtonClickHandle;
        return guibtn;
    }
     
    /// <summary>
    /// Square button sized from the cart texture (80% of its width on both sides), scaled by the
    /// realScale argument instead of the field.
    /// </summary>
    public GuiButton CreateProductView(Texture2D texture, float realScale)
    {
        GuiButton guibtn = new GuiButton(shopCart.width * realScale * 0.8f, shopCart.width * realScale * 0.8f);
        guibtn.Background = texture;
        guibtn.OnClick += OnButtonClickHandle;
        return guibtn;
    }

    /// <summary>
    /// Builds a horizontal price label at (l, t): a coin icon followed by one digit icon per digit
    /// of price, taken from levelIcons, where index n is digit n. Leading zeros are dropped, and at
    /// most three digits are drawn.
    /// </summary>
    public GuiLinearLayout CreatePriceView(float l, float t, int price)
    {

        GuiLinearLayout guiLayout = new GuiLinearLayout(l, t);

        GuiView v = new GuiView(shopCoin.width * realScale, shopCoin.height * realScale);
        v.Background = shopCoin;
        // Indents the coin icon by 5 scaled pixels from the layout's left edge.
        v.Margin = new Rect(5 * realScale, 0, 0, 0);
        guiLayout.addView(v);

        // Digits are 70% of the coin's height, and their width keeps the aspect ratio of
        // levelIcons[0]. The top margin below centers them vertically against the coin.
        float levelH = 0.7f * v.Height;
        float levelW = 0.7f * (v.Height / levelIcons[0].height) * levelIcons[0].width;

        Rect r = new Rect(0, ( v.Height - levelH)/2, 0, 0 );

        // Splits the price into digits. For example, 150 gives ones 0, tens 15 % 10 = 5 and
        // hundreds 1, so the icons drawn are 1, 5, 0. For 50, the hundreds digit is 0, so only 5
        // and 0 are drawn.
        int onesDigit = (price % 100) % 10;
        int tensDigit = Mathf.FloorToInt(price / 10) % 10;
        int hundredsDigit = Mathf.FloorToInt(price / 100);

        if (hundredsDigit > 0)
        {
            GuiView v1 = new GuiView(levelW, levelH);
            v1.Background = levelIcons[hundredsDigit];
            v1.Margin = r;
            guiLayout.addView(v1);
        }
        // The tens digit is drawn whenever a hundreds digit exists, so a zero in the middle of a
        // number such as 105 still appears.
        if (hundredsDigit != 0 || tensDigit != 0)
        {
            GuiView v1 = new GuiView(levelW, levelH);
            v1.Background = levelIcons[tensDigit];
            v1.Margin = r;
            guiLayout.addView(v1);
        }

        GuiView v2 = new GuiView(levelW, levelH);
        v2.Background = levelIcons[onesDigit];
        v2.Margin = r;
        guiLayout.addView(v2);

        return guiLayout;
    }


    /// <summary>
    /// Builds a coin icon followed by the digits of total, each taken from levelIcons by its
    /// character. The whole bar is centered horizontally on the screen at height t. For example,
    /// 230 adds icons 2, 3 and 0.
    /// </summary>
    public GuiLinearLayout CreateCoinBar(float l, float t, int total)
    {
        
        string currentCoin = string.Empty + total;
        GuiView coinView = new GuiView(coinBarCoin.width * realScale * 0.6f, coinBarCoin.height * realScale * 0.6f);
        coinView.Background = coinBarCoin;
        // Vertical margins use coinBar.Height, so coinBar must exist before this runs;
        // ShopParamStart creates it first.
        coinView.Margin = new Rect(5 * realScale, (coinBar.Height - coinView.Height) / 2, 0, 0);

        float levelH = 0.8f * coinView.Height;
        float levelW = 0.8f * (coinView.Height / levelIcons[0].height) * levelIcons[0].width;

        char[] digits = currentCoin.ToCharArray();
        // Estimated bar width (coin plus unshrunk digit widths), used only to center the layout
        // horizontally.
        float barWidth = coinView.Width + digits.Length * levelW;
        
        GuiLinearLayout lLayout = new GuiLinearLayout((Screen.width - barWidth) / 2, t);
        lLayout.addView(coinView);
        for (int i = 0; i < digits.Length; i++)
        {
            GuiView levelView = new GuiView(levelW * 0.85f, levelH * 0.85f);
            // Each character is parsed back to its digit value to pick the matching icon.
            levelView.Background = levelIcons[int.Parse(string.Empty + digits[i])];
            levelView.Margin = new Rect(0, (coinBar.Height - levelView.Height) / 2, 0, 0);
            lLayout.addView(levelView);
        }

        return lLayout;
    }

    /// <summary>
    /// Same coin-and-digits bar as CreateCoinBar, but placed with its left edge at l instead of
    /// centered.
    /// </summary>
    public GuiLinearLayout CreateCoinBars(float l, float t, int total)
    {

        string currentCoin = string.Empty + total;
        GuiView coinView = new GuiView(coinBarCoin.width * realScale * 0.6f, coinBarCoin.height * realScale * 0.6f);
        coinView.Background = coinBarCoin;
        coinView.Margin = new Rect(5 * realScale, (coinBar.Height - coinView.Height) / 2, 0, 0);

        float levelH = 0.8f * coinView.Height;
        float levelW = 0.8f * (coinView.Height / levelIcons[0].height) * levelIcons[0].width;

        char[] digits = currentCoin.ToCharArray();
        float barWidth = coinView.Width + digits.Length * levelW;

        GuiLinearLayout lLayout = new GuiLinearLayout(l, t);
        lLayout.addView(coinView);
        for (int i = 0; i < digits.Length; i++)
        {
            GuiView levelView = new GuiView(levelW * 0.85f, levelH * 0.85f);
            levelView.Background = levelIcons[int.Parse(string.Empty + digits[i])];
            levelView.Margin = new Rect(0, (coinBar.Height - levelView.Height) / 2, 0, 0);
            lLayout.addView(levelView);
        }

        return lLayout;
    }

    /// <summary>
    /// One shop cart box at the scaled cart texture size, tagged so a row can later find it with
    /// findViewByTag.
    /// </summary>
    public GuiView CreateChartView(string tag)
    {
        return new GuiView(shopCart.width * realScale, shopCart.height * realScale) { Background = shopCart, Tag = tag };
    }


    /// <summary>
    /// Draws the top coin strip and then the digits over it; totalCoinBar reflects the count read
    /// when it was last built.
    /// </summary>
    public void DrawCoinBar()
    {
        coinBar.OnDraw();
        totalCoinBar.OnDraw();
    }


    /// <summary>
    /// Prepares the grid for parent level parentLevel. It merges stored unlock progress, reloads
    /// the star list, and builds the unlocked-index list. It then sizes the buttons from the
    /// screen, resets scrolling to page 0, and starts a scroll toward the page holding curLevel.
    /// </summary>
    public static void LoadSubLevel(int parentLevel, int curLevel)
    {
        // "Sublevel_Unlocked" holds one unlocked count per parent level, comma separated. Each
        // entry raises subLevelsUnlocked at the same index and never lowers it.
        if (PlayerPrefs.GetString("Sublevel_Unlocked") != string.Empty)
        {
            string[] unlockedSubLevels = PlayerPrefs.GetString("Sublevel_Unlocked").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int childLevel = 0; childLevel < unlockedSubLevels.Length; childLevel++)
            {
                int maxLevelPerRow = int.Parse(unlockedSubLevels[childLevel]);
                if (maxLevelPerRow > subLevelsUnlocked[childLevel])
                {
                    subLevelsUnlocked[childLevel] = maxLevelPerRow;
                }
            }
        }

        // The star list is rebuilt only when the stored string is non-empty. Otherwise the
        // previous starNumbers and totalStar are kept.
        string starsString = PlayerPrefs.GetString("Star_Number");
        if (starsString != string.Empty)
        {
            starNumbers.Clear();
            totalStar = 0;
            string[] stars = starsString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < stars.Length; i++)
            {
                int starCount = int.Parse(stars[i]);
                starNumbers.Add(starCount);
                totalStar += starCount;
            }
        }

        // Unlocked indices are 0 through the unlocked count minus 1. An unlocked count of 3 marks
        // the first three buttons as playable.
        tmpUnlockedSubLevel.Clear();
        for (int childLevel = 0; childLevel < subLevelsUnlocked[parentLevel]; childLevel++)
        {
            tmpUnlockedSubLevel.Add(childLevel);
        }

        currentChoose = ChooseLevel.SubLevel;
        numberSubLevelItems = maxSubLevels[parentLevel];
        // With 180 items and 20 per page, this gives 180 / 20 = 9 pages.
        numberSubLevelPages = Mathf.CeilToInt(numberSubLevelItems / (numberItemPerRow * numberRowPerPage));
        // Screen width is divided into 4 buttons plus gaps. At 480 pixels, 480 / (4 × 1.15 + 0.2)
        // = 480 / 4.8 = 100 pixels per square button.
        subLevelButtonWidth = (float)Screen.width / (numberItemPerRow * 1.15f + 0.2f);

        // Vertical and horizontal gaps between buttons. With a 480×800 screen and 100-pixel
        // buttons, dY = (800 - 500) / 15 = 20 and dX = (480 - 400) / 6.5 ≈ 12.3.
        dY = (Screen.height - numberRowPerPage * subLevelButtonWidth) / (numberRowPerPage + 10);
        dX = (Screen.width - numberItemPerRow * subLevelButtonWidth) / (numberItemPerRow + 2.5f);

        // Page 0's first column starts a quarter button width from the left edge, which is 25
        // pixels for 100-pixel buttons.
        startSubLevelLeft = subLevelButtonWidth * 0.25f;

        currentSubLevelLeft = startSubLevelLeft;
        nextSubLevelLeft = currentSubLevelLeft;
        currentSubLevelPage = 0;

        // Page index of curLevel, for example 45 / 20 = 2. Because ScrollPage adds it to page 0,
        // the grid eases to page 2.
        int nextPage = Mathf.CeilToInt(curLevel / (numberItemPerRow * numberRowPerPage ) );

        ScrollPage(nextPage);
    }

    /// <summary>
    /// Turns a horizontal swipe on Android or iOS, or an arrow key elsewhere, into a page step of
    /// +1 or -1. It then calls ScrollPage every frame, even with no input, so an ongoing scroll
    /// keeps easing.
    /// </summary>
    private void InputHandleInSubLevels()
    {
        int direct = 0;
        // Only the first touch is read. Its x is stored when it begins and compared when it ends.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    touchBeginX = Input.touches[0].position.x;
                }
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    touchEndX = Input.touches[0].position.x;
                    // A swipe must travel more than 30 pixels. Moving the finger left (start x
                    // greater than end x) goes to the next page, and moving it right goes back.
                    if (touchBeginX - touchEndX > 30)
                    {
                        direct = 1;
                    }
                    else if (touchEndX - touchBeginX > 30)
                    {
                        direct = -1;
                    }
                }
            }
        }
        else
        {
            // If both arrows are pressed in the same frame, the left arrow wins because it is
            // checked last.
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                direct = 1;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                direct = -1;
            }
        }

        ScrollPage(direct);
       }

    /// <summary>
    /// A non-zero direct picks a new target page. Every call, including ones with 0, then moves
    /// currentSubLevelLeft part of the way toward the target while isMovingSubLevel is set.
    /// </summary>
    public static void ScrollPage(int direct)
    {
        if (direct != 0)
        {
            // MoveSubLevelButtons also sets isMovingSubLevel, so the easing below starts on this
            // same call.
            nextSubLevelLeft = MoveSubLevelButtons(direct);
            direct = 0;
        }

        if (isMovingSubLevel)
        {
            // Moves 3 × deltaTime of the remaining gap each call. At 60 frames per second that is
            // 5% per frame, so the motion slows as it approaches the target.
            currentSubLevelLeft = Mathf.Lerp(currentSubLevelLeft, nextSubLevelLeft, 3.0f * Time.deltaTime);
            if (Mathf.Abs(nextSubLevelLeft - currentSubLevelLeft) <= 0.5f)
            {
                isMovingSubLevel = false;
            }
        }
    }

    /// <summary>
    /// Adds direct to the current page, clamps the result to the valid page range, and returns the
    /// left offset that brings that page on screen.
    /// </summary>
    public static float MoveSubLevelButtons(int direct)
    {
        isMovingSubLevel = true;
        currentSubLevelPage = currentSubLevelPage + direct;

        // lock
        if (currentSubLevelPage < 0)
        {
            currentSubLevelPage = 0;
        }

        // Clamps to the last page, so stepping past the end stays on the final page.
        if (currentSubLevelPage > numberSubLevelPages - 1)
        {
            currentSubLevelPage = numberSubLevelPages - 1;
        }

        // Each page is one screen width to the right of the previous one. For example, page 2 on a
        // 480-pixel screen with a 25-pixel start gives 25 - 2 × 480 = -935.
        return startSubLevelLeft - currentSubLevelPage * Screen.width;
    }

    bool Contains<T>(T[] ts, T t)
    {
        foreach (T item in ts)
        {
            if (t.Equals(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Draws the full-screen background and every visible sub-level button. Each button shows its
    /// lock state, level number and stars, and pressing an unlocked one opens the shop. The method
    /// then draws the page indicators, the back button and the total star count.
    /// </summary>
    private void DrawSubLevelButtons()
    {
        // Stretches the first background texture over the whole screen, under everything else.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), backgrounds[0], ScaleMode.StretchToFill);

        float wFootX = 20.0f;
        float wFootUtil = 20.0f;
        // The vertical layout below repeatedly uses Screen.height × 0.04 + 5 × (dY + button width)
        // + dY, which is the y just below the fifth row of buttons. The page indicators, back
        // button and star total all sit relative to it.
        float wFootTotal = (Screen.width / 2) - ((numberSubLevelPages / 2) * wFootX * 1.5f);
        int star = 0;
        int levelNumber = 0;
        for (int page = 0; page < numberSubLevelPages; page++)
        {
            // A page's left edge is the scroll offset plus one screen width per page index.
            float subLevelLeft = currentSubLevelLeft + page * Screen.width;

            // Pages more than one screen away on either side are skipped. Their buttons cannot be
            // on screen.
            if (subLevelLeft > -Screen.width && subLevelLeft < Screen.width * 2)
            {
                for (int i = 0; i < numberRowPerPage; i++)
                {
                    for (int j = 0; j < numberItemPerRow; j++)
                    {

                        // Converts page, row and column to a zero-based sub-level index. For
                        // example, page 1, row 2, column 3 gives 20 + 8 + 3 = 31.
                        int subLevelItem = page * (numberItemPerRow * numberRowPerPage) + i * numberItemPerRow + j;
                        if (subLevelItem < numberSubLevelItems)
                        {
                            Texture2D subLevelIcon = sublevelIcons[0];
                            bool isLocked = true;
                            // sublevelIcons[0] is the locked look and sublevelIcons[1] the
                            // unlocked look.
                            if (tmpUnlockedSubLevel.Contains(subLevelItem))
                            {
                                isLocked = false;
                                subLevelIcon = sublevelIcons[1];
                            }

                            // Content Position
                            Rect subLevelRect = new Rect();
                            subLevelRect.width = subLevelButtonWidth;
                            subLevelRect.height = subLevelRect.width;

                            // The first row starts 6% of screen height plus one dY down, and each
                            // further row adds one button height plus dY.
                            subLevelRect.y = Screen.height * 0.06f + (dY + subLevelRect.height) * i + dY;
                            subLevelRect.x = subLevelLeft + (dX + subLevelRect.width) * j;


                            // Only buttons at least partly inside the screen width are drawn or
                            // clickable.
                            if (subLevelRect.x > -subLevelRect.width && subLevelRect.x < Screen.width)
                            {
                                
                                // print items
                                if (isShowingBox == false && isBuyCoinsBox == false && GUI.Button ( subLevelRect, GUIContent.none, "trans_button" ) && !isLocked )
                                {
                                    // The button is only clickable while no overlay is open and
                                    // the level is unlocked. Because of the evaluation order,
                                    // GUI.Button is still called for locked levels, but its result
                                    // is ignored for them.
                                    touchTime = Time.time;

                                    // Draws the pressed button 20% larger, keeping it centered by
                                    // shifting it left and up by 10% of its size.
                                    float deltaW = subLevelRect.width * 0.1f;
                                    float deltaH = subLevelRect.height * 0.1f;
                                    subLevelRect.width = subLevelRect.width * 1.2f;
                                    subLevelRect.height = subLevelRect.height * 1.2f;
                                    subLevelRect.x = subLevelRect.x - deltaW;
                                    subLevelRect.y = subLevelRect.y - deltaH;
                                    GUI.DrawTexture(subLevelRect, subLevelIcon);
                                    if (!isLocked)
                                    {
                                        GUI.Label(subLevelRect, (subLevelItem + 1).ToString(), "label_number");
                                    }

                                    // Remembers the chosen level for the confirm button, opens the
                                    // shop and blocks swipes until the shop or dialog is closed.
                                    levelIndex = subLevelItem;
                                    isShowingBox = true;
                                    isTouch = false;
                                }
                                else
                                {
                                    GUI.DrawTexture(subLevelRect, subLevelIcon);
                                }

                                // draw number
                                if (subLevelItem < subLevelsUnlocked[clickedLevel])
                                {
                                    // Digit cell placed near the button's lower part: a quarter of
                                    // the button wide, and the button width divided by 2.8 tall.
                                    Rect subLevelnumberRect = new Rect(subLevelRect.x - (subLevelRect.width / 18), subLevelRect.y + subLevelRect.height - (subLevelRect.width / 1.2f), (subLevelRect.width / 4), subLevelRect.width / 2.8f);
                                    
                                    levelNumber = subLevelItem + 1;

                                    // For example, levelNumber 125 gives hundreds 1, tens 2 and
                                    // ones 5. The switch below offsets the cells so one, two or
                                    // three digits sit roughly centered on the button.
                                    int onesDigit = (levelNumber % 100) % 10;
                                    int tensDigit = Mathf.FloorToInt(levelNumber / 10) % 10;
                                    int hundredsDigit = Mathf.FloorToInt(levelNumber / 100);

                                    Texture2D texture;
                                    // Numbers are drawn only for the two- and three-digit cases
                                    // that exist in this grid. With 180 levels, no number has more
                                    // than three digits.
                                    switch (levelNumber.ToString().Length)
                                    {
                                        case 1:
                                            texture = levelIcons[onesDigit];
                                            subLevelnumberRect.x = subLevelnumberRect.x + subLevelnumberRect.width * 1.5f;
                                            GUI.DrawTexture(subLevelnumberRect, texture);
                                            break;
                                        case 2:
                                            texture = levelIcons[tensDigit];
                                            subLevelnumberRect.x = subLevelnumberRect.x + subLevelnumberRect.width;
                                            GUI.DrawTexture(subLevelnumberRect, texture);
                                            texture = levelIcons[onesDigit];
                                            subLevelnumberRect.x = subLevelnumberRect.x + subLevelnumberRect.width;
                                            GUI.DrawTexture(subLevelnumberRect, texture);
                                            break;
                                        case 3:
                                            texture = levelIcons[hundredsDigit];
                                            subLevelnumberRect.x = subLevelnumberRect.x + subLevelnumberRect.width * 0.8f;
                                            GUI.DrawTexture(subLevelnumberRect, texture);
                                            texture = levelIcons[tensDigit];
                                            subLevelnumberRect.x = subLevelnumberRect.x + subLevelnumberRect.width * 0.8f;
                                            GUI.DrawTexture(subLevelnumberRect, texture);
                                            texture = levelIcons[onesDigit];
                                            subLevelnumberRect.x = subLevelnumberRect.x + subLevelnumberRect.width * 0.8f;
                                            GUI.DrawTexture(subLevelnumberRect, texture);
                                            break;
                                    }
                                }

                                // draw stars
                                if (subLevelItem < starNumbers.Count)
                                {
                                    // Star cells are square, about a quarter of the button width,
                                    // and placed in the lower part of the button.
                                    Rect starRect = new Rect(subLevelRect.x - (subLevelRect.width/7.5f), subLevelRect.y + subLevelRect.height - (subLevelRect.width / 2.3f), subLevelRect.width / 4.1f, subLevelRect.width / 4.1f);
                                    if (starNumbers[subLevelItem] > 0)
                                    {
                                        for (star = 0; star < 3; star++)
                                        {
                                            // The cell advances before each draw, so the first
                                            // star is one cell to the right of the starting x.
                                            starRect.x = starRect.x + starRect.width;

                                            // Stars below the level's count use starIcons[0] and
                                            // the rest use starIcons[1]. For example, a count of 2
                                            // draws two of the first icon and one of the second.
                                            // Levels with 0 stars draw none.
                                            Texture2D starIcon = star < starNumbers[subLevelItem] ? starIcons[0] : starIcons[1];
                                            GUI.DrawTexture(starRect, starIcon);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            Rect pageRect = new Rect();
            pageRect.y = Screen.height * 0.04f + (dY + subLevelButtonWidth) * 5 + dY;
            // Page indicators run left to right from 10% of the screen width, each 9% wide. For
            // example, 9 pages span from 10% to 91%.
            pageRect.x = Screen.width * 0.1f + Screen.width * 0.09f * page;

            pageRect.width = Screen.width * 0.09f;
            pageRect.height = Screen.height * 0.02f;

            Texture pageIcon = pageIcons[0];
            // The indicator of the currently targeted page uses pageIcons[1]; all others use
            // pageIcons[0].
            if (page == currentSubLevelPage)
            {
                pageIcon = pageIcons[1];
            }
            GUI.DrawTexture(pageRect, pageIcon);
        }

        // The back button's left edge lines up with the grid's starting offset, and it sits 3% of
        // screen height below the indicator row.
        Rect backRect = new Rect(startSubLevelLeft, Screen.height * 0.04f + (dY + subLevelButtonWidth) * 5 + dY + Screen.height * 0.03f, Screen.height*0.08f, Screen.height*0.082f);
        GUI.DrawTexture(backRect, BackButton);
        // While the back button is held, it is redrawn 20% larger and centered. Only the first
        // press starts the 0.3-second return to the main level scene, because isBackGame blocks
        // later presses.
        if (GUI.RepeatButton( backRect, GUIContent.none, "back_button" ))
        {
            float deltaW = backRect.width * 0.1f;
            float deltaH = backRect.height * 0.1f;
            backRect.width = backRect.width * 1.2f;
            backRect.height = backRect.height * 1.2f;
            backRect.x = backRect.x - deltaW;
            backRect.y = backRect.y - deltaH;
            GUI.DrawTexture(backRect, BackButton);
            BackButtonSound();
            // isBackGame is set after BackButtonSound runs, so the sound plays on the first press
            // only.
            if (!isBackGame) StartCoroutine(GotoMain());
            isBackGame = true;
        }

        // The total-star display is a star icon followed by the digits of totalStar and then a
        // fixed suffix. The suffix is the last entry of levelIcons followed by levelIcons[4], [5]
        // and [0].
        Rect bigStarRect = new Rect();
        bigStarRect.width = Screen.width * 0.075f;
        bigStarRect.height = bigStarRect.width;

        bigStarRect.y = Screen.height * 0.045f + (dY + subLevelButtonWidth) * 5 + dY + Screen.height * 0.05f;
        int starTotal = totalStar;

        // For example, 47 stars gives tens 4 and ones 7. A total of 1000 or more has four
        // characters and matches no case below, so no number is drawn.
        int starOnes = starTotal % 100 % 10;
        int starTens = Mathf.FloorToInt(starTotal / 10) % 10;
        int starHundreds = Mathf.FloorToInt(starTotal / 100);

        Rect numberRect = new Rect();
        numberRect.width = Screen.width * 0.05f;
        numberRect.height = Screen.height * 0.04f;

        // The star icon plus one cell per digit and four suffix cells end startSubLevelLeft from
        // the right edge, mirroring the back button's distance from the left edge.
        bigStarRect.x = Screen.width - (startSubLevelLeft + (starTotal.ToString().Length + 4) * numberRect.width + bigStarRect.width);
        numberRect.x = bigStarRect.x + bigStarRect.width;
        numberRect.y = Screen.height * 0.04f + (dY + subLevelButtonWidth) * 5 + dY + Screen.height * 0.05f + (Screen.width * 0.11f - Screen.height * 0.05f) / 2;

        GUI.DrawTexture(bigStarRect, BigStar);

        // Each case draws the digits of totalStar, then the same four suffix cells, moving one
        // cell width to the right for each.
        switch (starTotal.ToString().Length)
        {
            case 1:
                Texture2D backgroundTexture = levelIcons[starOnes];
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[levelIcons.Length - 1];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[4];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[5];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[0];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);
                break;

            case 2:
                backgroundTexture = levelIcons[starTens];
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[starOnes];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);


                backgroundTexture = levelIcons[levelIcons.Length - 1];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[4];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[5];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[0];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);
                break;
            case 3:
                backgroundTexture = levelIcons[starHundreds];
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[starTens];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[starOnes];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[levelIcons.Length - 1];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[4];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[5];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);

                backgroundTexture = levelIcons[0];
                numberRect.x = numberRect.x + numberRect.width;
                GUI.DrawTexture(numberRect, backgroundTexture);
                break;
        }
    }

    /// <summary>
    /// Stops the background audio and plays the click clip once at volume scale 5. It plays only
    /// until a game start has been requested.
    /// </summary>
    public void StartButtonSound()
    {
        if (!isNewGameStart)
        {
            audio.Stop();
            audio.maxDistance = 500;
            audio.PlayOneShot(audioClipButton, 5);
        }
    }

    /// <summary>
    /// Same click sound as StartButtonSound, but guarded by isBackGame so repeated back presses
    /// stay silent.
    /// </summary>
    public void BackButtonSound()
    {
        if (!isBackGame)
        {
            audio.Stop();
            audio.maxDistance = 500;
            audio.PlayOneShot(audioClipButton, 5);
        }
    }

    /// <summary>
    /// Starts the delayed scene load only once. Later confirm presses do nothing because
    /// isNewGameStart stays set for this scene.
    /// </summary>
    public void StartGame(int index)
    {
        if (!isNewGameStart)
        {
            isNewGameStart = true;
            StartCoroutine(GotoPlayGame(index));
        }
    }

    /// <summary>
    /// Waits 0.3 seconds, then stores the parent level, the zero-based sub-level index and
    /// "EasyClixClassic" as the target scene, and loads the "Loading" scene.
    /// </summary>
    public IEnumerator GotoPlayGame(int index)
    {
        yield return new WaitForSeconds(0.3f);
        LoadingController.paramInt = clickedLevel;
        LoadingController.gameStatus.currentLevel = index;
        LoadingController.targetSceneName = "EasyClixClassic";
        Application.LoadLevel("Loading");
    }

    /// <summary>
    /// Waits 0.3 seconds, then loads the "Loading" scene with "LevelMain" as its target; Escape in
    /// Update goes there without the delay.
    /// </summary>
    public IEnumerator GotoMain()
    {
        yield return new WaitForSeconds(0.3f);
        LoadingController.targetSceneName = "LevelMain";
        Application.LoadLevel("Loading");
    }

    public void getPurchase(string name)
    { 
        // Gets the current Android activity through UnityPlayer and calls its "initPurchase1"
        // method with an empty string. The name argument is not passed on.
        AndroidJavaClass jc = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>( "currentActivity" );
        jo.Call( "initPurchase1", string.Empty );
    }

    /// <summary>
    /// Calls the Android activity method whose name is given, such as "payMode1", with an empty
    /// string argument.
    /// </summary>
    public void getIntegral(string name)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(name, string.Empty);
    }

    /// <summary>
    /// Adds the integer in integral to the stored coin total under CoinDbo.KEY_TOTAL_COIN, then
    /// redraws the coin displays and returns from the coin dialog to the shop. The text must parse
    /// as an int, or int.Parse throws before anything is saved.
    /// </summary>
    public void GetIntegral( string integral )
    {
        // Reads with a default of 0, so a first purchase on a fresh install starts from zero
        // coins.
        PlayerPrefs.SetInt( CoinDbo.KEY_TOTAL_COIN, PlayerPrefs.GetInt( CoinDbo.KEY_TOTAL_COIN, 0 ) + int.Parse( integral ) );
        CoinDbo coinDbo = new CoinDbo();
        totalCoinBar = CreateCoinBar(0, 0, coinDbo.CoinNum());
        if (chart7 != null)
        {
            shopCoinTotal = CreateCoinBars(chart7.Left, chart7.Bottom + Screen.height * 0.04f, coinDbo.CoinNum());
        }

        // Rebuilds every shop view, price and coin bar from scratch, so the shop's coin total
        // shows the new count and every tool is drawn back in its home cart.
        ShopParamStart();
        isBuyCoinsBox = false;
        isShowingBox = true;
        Debug.Log("=====================");
    }
}
