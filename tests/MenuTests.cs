/*
 * Runs the menu side of the game from the start. Host.Start opens the LevelMain menu, and Do
 * drives it with host commands: click by object name, key, tap and drag at screen points, wait
 * seconds, and show for a text dump of the screen. Assertions read that dump along with
 * PlayerPrefs, coin counts, tool counts and the scene name. Saved wipes the save folder and writes
 * preferences before Start, so a test can begin from a chosen save. Calls to phone services appear
 * only as "[host] name(arg)" lines, and their replies are fed back by SendMessage to the object
 * that asked.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu-side jobs, each played from the start through the host's scene builders and its commands.
[Collection("Engine")]
public class MenuTests : EngineTest
{
    string Start() { return Host.Start(dir); }

    // Sets preferences in the save folder before the game starts.
    void Saved(Action set)
    {
        // The save folder is reset before set runs, so preferences from earlier tests are gone,
        // and the following Start keeps what set wrote.
        Engine.Reset(dir);
        set();
    }

    [Fact]
    public void StartOpensTheMenuAndGrantsTheInstallCoinsOnce()
    {
        // A fresh save ends with 110 coins. A second Start on the same save still has 110, so the
        // install grant is given only once.
        Start();
        Assert.Equal("LevelMain", Engine.SceneName);
        Assert.Equal(110, Coins());   // 100 for the install, 10 for the first day
        Start();
        Assert.Equal("LevelMain", Engine.SceneName);
        Assert.Equal(110, Coins());
    }

    [Fact]
    public void DailyRewardShowsTheComboCoins()
    {
        Saved(() =>
        {
            // Marking the install done skips its 100 coins, and a last day of yesterday with
            // combo_day 6 makes today part of a streak. The balance is then exactly the 20 shown
            // by the reward.
            PlayerPrefs.SetString("install", "false");
            PlayerPrefs.SetString("last_day", "" + DateTime.Now.AddDays(-1));
            PlayerPrefs.SetInt("combo_day", 6);
        });
        Start();
        string screen = Do("show");
        Assert.Contains("CoinNumber: 20", screen);
        Assert.Equal(20, Coins());
        // Closing the reward panel removes CoinNumber from the screen within 0.2 s.
        Assert.DoesNotContain("CoinNumber", Do("click Button-DailyClose", "wait 0.2", "show"));
    }

    [Fact]
    public void MusicAndSoundBoxesStoreTheirState()
    {
        Start();
        // Opening the level selector plays levels_music, and Escape brings back the menu for the
        // checkbox steps.
        Assert.Contains("levels_music playing", Do("click ButtonPlay", "wait 0.5", "show"));
        Do("key Escape", "wait 0.5");
        // Each Checkbox-Sound click toggles menu_music and writes isMutedBg: the first stops it
        // and stores 0, the second plays it and stores 1.
        Assert.Contains("menu_music stopped", Do("click Checkbox-Sound", "show"));
        Assert.Equal(0, PlayerPrefs.GetInt("isMutedBg", 1));
        Assert.Contains("menu_music playing", Do("click Checkbox-Sound", "show"));
        Assert.Equal(1, PlayerPrefs.GetInt("isMutedBg", 0));
        Do("click Checkbox-Sound", "click Checkbox-Music", "wait 5.5");
        Assert.Equal(1, PlayerPrefs.GetInt("isMuted", 0));
        // After a restart both boxes read checked and neither tune plays, so the muted state is
        // read back from preferences.
        Start();
        string screen = Do("show");
        Assert.Contains("Checkbox-Music: [x]", screen);
        Assert.Contains("Checkbox-Sound: [x]", screen);
        Assert.Contains("menu_music stopped", screen);
        Assert.Contains("levels_music stopped", Do("click ButtonPlay", "wait 0.5", "show"));
    }

    [Fact]
    public void LeaderboardTabsListTheSavedRecords()
    {
        Saved(() =>
        {
            // Two records are saved only to the time-attack file before the game starts.
            SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard("LeaderBoardByTimeAttack.leader");
            board.AddNewRecord(100, "ann");
            board.AddNewRecord(300, "bob");
            board.SaveDataToFile();
        });
        Start();
        // The leaderboard opens on the Classic tab and hides the menu's ButtonPlay.
        string screen = Do("click ButtonLeaderboard", "wait 0.2", "show");
        Assert.Contains("Label-SubTitle: Classic", screen);
        Assert.DoesNotContain("ButtonPlay", screen);
        screen = Do("click Button-Leaderboard-TimeAttack", "show");
        Assert.Contains("Label-SubTitle: Time attack", screen);
        // IndexOf > 0 proves bob is listed and comes before ann, so 300 is ranked above 100.
        Assert.True(screen.IndexOf(": bob") > 0 && screen.IndexOf(": bob") < screen.IndexOf(": ann"));
        Assert.Contains(": 300", screen);
        screen = Do("click Button-Leaderboard-Nightmare", "show");
        // The Nightmare tab does not list bob, so each tab reads its own file.
        Assert.DoesNotContain(": bob", screen);
        screen = Do("click Button-Leaderboard-CloseX", "wait 0.2", "show");
        Assert.DoesNotContain("Label-SubTitle", screen);
        Assert.Contains("ButtonPlay", screen);
    }

    [Fact]
    public void MenuPanelsAndPhoneCallsReachTheirHandlers()
    {
        Start();
        string screen = Do("click ButtonExit", "wait 0.2", "show");
        Assert.Contains("Label-ExitGame", screen);
        Assert.DoesNotContain("ButtonPlay", screen);
        Assert.Contains("ButtonPlay", Do("click Button-ExitNo", "wait 0.2", "show"));
        // On the menu, Escape asks the host for the exit call instead of quitting.
        Assert.Contains("[host] showExitAD(\"\")", Do("key Escape"));
        Assert.Contains("[host] GetFeedBack(\"\")", Do("click ButtonFeedback"));
        Assert.Contains("[host] openRate(\"\")", Do("click ButtonRate"));
        Assert.Contains("[host] loginGooglePlus(\"\")", Do("click ButtonSignIn"));
        Assert.Contains("[host] getGooglePlusRank(\"\")", Do("click ButtonRank"));
        // Offers passes the menu root's name, so the host can answer with SendMessage to that
        // object.
        Assert.Contains("[host] showDodingPackage(\"MainMenuControllerRoot\")", Do("click ButtonOffers"));
        // The package reply raises the balance from 110 to 160 and sets the bulldozer count to 3.
        GameObject.Find("MainMenuControllerRoot").SendMessage("GetPackageResult", "1,2,0,3,50");
        Assert.Equal(160, Coins());
        Assert.Equal(3, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TOOL_BULLDOZER));
        // Yes on the exit panel ends in Host.Quit being set.
        Do("click ButtonExit", "click Button-ExitYes");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void ContinuePanelOpensTheLevel()
    {
        Start();
        Assert.Contains("Label-Continue", Do("click ButtonContinue", "wait 0.2", "show"));
        Do("click Button-ContinueYes", "wait 0.5");
        // Yes on the Continue panel loads LoadingController.targetSceneName, which must not be the
        // menu.
        Assert.Equal(LoadingController.targetSceneName, Engine.SceneName);
        Assert.NotEqual("LevelMain", Engine.SceneName);
    }

    [Fact]
    public void LevelSelectShowsStarsCoinsPagesAndLocks()
    {
        Saved(() =>
        {
            // Levels 1 to 21 are saved as solved with 2 stars each, so the star label reads 21 × 2
            // = 42.
            for (int i = 0; i < 21; i++) PlayerPrefs.SetString("Level_Star_Data_UI_Yse" + i, "1000_2");
        });
        Start();
        string screen = Do("click ButtonPlay", "wait 0.5", "show");
        Assert.Equal("Levels", Engine.SceneName);
        Assert.Contains("label_star: 42/360", screen);
        Assert.Contains("label_coin_number: 110", screen);   // written before the first-visit grant
        // With 21 levels solved the selector opens on page 2, whose first button reads 21.
        // LeftArrow shows page 1, ending at level 20 with its third star unlit.
        Assert.Contains("level_page2: gate_page_yes", screen);
        Assert.Contains("level_btn_1/Label: 21", screen);
        Assert.Contains("level_btn_2/image_level_bg: gate_level_bg_3", screen);
        Assert.Contains("level_btn_3/image_level_bg: gate_level_bg_0", screen);
        screen = Do("key LeftArrow", "show");
        Assert.Contains("level_page1: gate_page_yes", screen);
        Assert.Contains("level_btn_20/Label: 20", screen);
        Assert.Contains("level_btn_20/image_star_right: gate_level_star3_no", screen);
        // Back to the menu and into the selector again: the balance is 110 + 100 = 210, so the
        // first-visit grant is kept and not given twice.
        Do("key Escape", "wait 0.5", "click ButtonPlay", "wait 0.5");
        Assert.Equal("Levels", Engine.SceneName);
        Assert.Equal(210, Coins());
    }

    [Fact]
    public void ToolSlotsTakeAndGiveBackTools()
    {
        Start();
        // Clicking the bomb tool moves its image into slot 2 and off image_bomb. Clicking
        // set_coin_2 empties the slot and puts the bomb image back.
        string screen = Do("click ButtonPlay", "wait 0.5", "click btn_coin_bomb", "click btn_coin_cross", "show");
        Assert.Contains("image_set_2: bomb_move", screen);
        Assert.DoesNotContain("image_bomb:", screen);
        Assert.Contains("image_cross: cross_move", screen);
        screen = Do("click set_coin_2", "show");
        Assert.DoesNotContain("image_set_2", screen);
        Assert.Contains("image_bomb: bomb_move", screen);
    }

    [Fact]
    public void BoosterShopBuysTheChosenBoostersAndOpensTheLevel()
    {
        Start();
        // Level 2 is locked on a fresh save, so its click opens no shop.
        string screen = Do("click ButtonPlay", "wait 0.5", "click level_btn_2", "wait 0.2", "show");
        Assert.DoesNotContain("Label-ShopTitle", screen);
        screen = Do("click level_btn_1", "wait 0.2", "show");
        Assert.Contains("Label-ShopCoin: 210", screen);
        // Ticking Score takes 100 of the 210 coins at once, and unticking gives them back.
        screen = Do("click Button-Score", "show");
        Assert.Contains("Check-Score: shop_check", screen);
        Assert.Contains("Label-ShopCoin: 110", screen);
        screen = Do("click Button-Score", "show");
        Assert.DoesNotContain("Check-Score", screen);
        Assert.Contains("Label-ShopCoin: 210", screen);
        // With Score ticked, only 110 coins are left, so Step opens the not-enough-coins dialog in
        // place of the shop.
        screen = Do("click Button-Score", "click Button-Step", "wait 0.2", "show");
        Assert.DoesNotContain("Label-ShopTitle", screen);
        Assert.Contains("Label-BuyBomb: Not enough coins", screen);
        // Closing that dialog and reopening level 1 keeps the Score choice. Play then loads the
        // level at index 0 and leaves 110 coins with one KEY_TOOL_DOUBLE_TEMP.
        Do("click Button-BuyBombClose", "click level_btn_1", "wait 0.2", "click Button-ShopPlay", "wait 0.5");
        Assert.Equal(LoadingController.targetSceneName, Engine.SceneName);
        Assert.Equal(0, LoadingController.gameStatus.currentLevel);
        Assert.Equal(110, Coins());
        Assert.Equal(1, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TOOL_DOUBLE_TEMP));
    }

    [Fact]
    public void BuyCoinsStaysUnpaidAndTheItemShopBuysTools()
    {
        Start();
        string output = Do("click ButtonPlay", "wait 0.5", "click Button-AddCoin", "wait 0.2", "show");
        Assert.Contains("Label-BuyCoinTotal: 210", output);
        // Buying coins only sends payMode2 to the host and closes the dialog, so the balance stays
        // 210 until a GetIntegral reply adds 500, giving 710.
        output = Do("click Button-BuyCoin2", "show");
        Assert.Contains("[host] payMode2(\"\")", output);
        Assert.DoesNotContain("Label-BuyCoinTotal", output);
        Assert.Equal(210, Coins());
        GameObject.Find("Panel-BuyCoins").SendMessage("GetIntegral", "500");
        Assert.Contains("label_coin_number: 710", Do("show"));
        output = Do("click Button_Add2", "wait 0.2", "show");
        Assert.Contains("Label-ItemPrice: 200", output);
        Assert.Contains("Sprite-Item: cross_move", output);
        // The cross item costs 200 (710 − 200 = 510) and is counted under KEY_TOOL_THUNDER.
        output = Do("click Button-BuyItem", "show");
        Assert.Contains("Label-ItemCoin: 510", output);
        Assert.Equal(1, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER));
        Assert.DoesNotContain("Label-ItemPrice", Do("click Button-BuyItemClose", "wait 0.2", "show"));
    }

    [Fact]
    public void SubLevelScreenOpensItsLevelsAndStartsOneThroughTheCart()
    {
        // Five solved levels give six open sublevel textures on the time-attack screen.
        Saved(() => { for (int i = 0; i < 5; i++) PlayerPrefs.SetString("Level_Star_Data_UI_Yse" + i, "900_3"); });
        Start();
        string screen = Do("click ButtonTimeAttack", "wait 1", "show");
        Assert.Equal("SubLevels", Engine.SceneName);
        Assert.Equal(6, screen.Split('\n').Count(l => l.Contains("DrawTexture sublevel_open")));
        Assert.Contains("DrawTexture star_yes", screen);
        Do("key RightArrow", "wait 2");
        Assert.Equal(1, LevelManager.currentSubLevelPage);
        Do("key LeftArrow", "wait 2");
        Do("tap 75 562");   // level 5, under the double item of the shop that it opens
        screen = Do("show");
        Assert.Contains("DrawTexture shop_sure", screen);
        Assert.Equal(0, LoadingController.currentCoinBuyUse);
        Do("tap 115 452", "tap 115 322");   // the bomb into its cart; the balloon is beyond the coins left
        // The bomb takes 100 into the cart. Sure opens level index 4 with one bomb, leaving 110 −
        // 100 = 10 coins.
        Assert.Equal(100, LoadingController.currentCoinBuyUse);
        Do("tap 240 092", "wait 1");   // sure
        Assert.Equal(LoadingController.targetSceneName, Engine.SceneName);
        Assert.Equal(4, LoadingController.gameStatus.currentLevel);
        Assert.Equal(1, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
        Assert.Equal(10, Coins());
    }

    [Fact]
    public void SubLevelBuyCoinsStaysUnpaidAndBackGoesToTheMenu()
    {
        Start();
        Do("click ButtonNightmare", "wait 1");
        Assert.Equal("SubLevels", Engine.SceneName);
        Do("tap 75 682", "tap 355 231");   // level 1, then the free-coins button of its shop
        Assert.Contains("DrawTexture buycoins_bg", Do("show"));
        // A drag that starts and ends on the same point holds the button over many frames, yet
        // only one payMode3 line may appear.
        Assert.Single(Do("drag 322 306 322 306").Split('\n'), l => l == "[host] payMode3(\"\")");   // held a dozen frames, one call
        Do("key Escape");   // closes the dialog first
        Assert.DoesNotContain("buycoins_bg", Do("show"));
        // The free-coins dialog sends no coins of its own, so the 110 stay.
        Assert.Equal(110, Coins());
        Do("key Escape", "wait 0.5");
        Assert.Equal("LevelMain", Engine.SceneName);
    }
}
