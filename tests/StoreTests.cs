/*
 * Exercises the game's stores and effects against a simulated engine: coins and tools, the daily
 * reward, per-level best results in player prefs and in a level data file, a capped local
 * leaderboard, menu effects, camera fitting, the debug log and the sub-level GUI layout. Each test
 * first resets the engine or starts the host on the working directory, so prefs, files and scene
 * objects never carry over between tests. Several tests read the engine's GUI log, whose draw
 * entries end in a position and a size that Drawn parses back into numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The stores (coins and tools, level results, level data file, local leaderboard) and the effect components.
[Collection("Engine")]
public class StoreTests : EngineTest
{
    const string LevelFile = "level062318100.data";   // the file name of the level data in Const

    // The rects (x, y, w, h) of each texture of that name that OnGUI drew in the last frame.
    static float[][] Drawn(string name)
    {
        // Only the trailing "x,y wxh" of each entry is matched, and group 0 is skipped so the four
        // captures remain. For example, "DrawTexture shop_cart 10,20 64x32" gives {10, 20, 64,
        // 32}. Results keep draw order, so [0] is the first one drawn.
        return Engine.GuiLog.Where(e => e.StartsWith("DrawTexture " + name + " "))
            .Select(e => Regex.Match(e, @"(-?\d+),(-?\d+) (\d+)x(\d+)$").Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value)).ToArray()).ToArray();
    }

    [Fact]
    public void ToolsAreNotBoughtOrSpentBeyondWhatIsOwnedAndBoostersLastOneLevel()
    {
        Engine.Reset(dir);
        CoinDbo dbo = new CoinDbo();
        dbo.AddCoin(150);
        // The failed buy leaves both the coins and the tool count unchanged, so a refused purchase
        // changes nothing.
        Assert.False(dbo.BuyTool(CoinDbo.KEY_TOOL_THUNDER, 1));
        Assert.Equal(150, Coins());
        Assert.Equal(0, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER));
        dbo.AddTool(CoinDbo.KEY_TOOL_BOMB, 2);
        // Asking for three bombs when two are owned is refused outright; the two are not spent.
        Assert.False(dbo.ConsumeTool(CoinDbo.KEY_TOOL_BOMB, 3));
        Assert.Equal(2, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
        dbo.AddTool(CoinDbo.KEY_TOOL_STEP_TEMP, 1);
        // Clearing the temporary tools must leave the permanent bomb count intact, as checked
        // after it.
        dbo.ClearTempTools();
        Assert.Empty(dbo.GetTempTool());
        Assert.Equal(2, dbo.GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
    }

    [Theory]
    [InlineData(0, 3, -1, 3)]   // the same day: no reward
    [InlineData(1, 5, 10, 6)]   // the next day, combo a multiple of five, though less than 24 hours after the claim
    [InlineData(3, 7, 10, 1)]   // a day missed: the combo starts again
    public void DailyRewardFollowsTheComboDays(int daysAgo, int combo, int reward, int comboAfter)
    {
        Engine.Reset(dir);
        // For daysAgo 1 the last claim is 23:59:59 yesterday, under a day before now, so the
        // reward is shown to go by calendar day rather than elapsed hours; other cases use
        // midnight.
        PlayerPrefs.SetString("last_day", "" + DateTime.Today.AddDays(-daysAgo).AddSeconds(daysAgo == 1 ? 86399 : 0));
        PlayerPrefs.SetInt("combo_day", combo);
        Assert.Equal(reward, new CoinDbo().DailyCoinReward());
        // A refused reward returns -1 but must add no coins, hence the floor at zero.
        Assert.Equal(Math.Max(reward, 0), Coins());
        Assert.Equal(comboAfter, PlayerPrefs.GetInt("combo_day"));
    }

    [Fact]
    public void ALevelResultIsReplacedOnlyByAHigherScoreWithStars()
    {
        Engine.Reset(dir);
        LoadingController.gameStatus.currentLevel = 4;
        string key = "Level_Star_Data_UI_Yse4";
        // Runs go in order: 500/2 is stored; 400/3 has more stars but a lower score, so 500_2
        // stays; 900/1 replaces it; 1000/0 scores higher but has no stars, so 900_1 remains.
        foreach (var run in new[] { (500UL, 2), (400UL, 3), (900UL, 1), (1000UL, 0) })
        {
            LoadingController.gameStatus.totalScore = run.Item1;
            LoadingController.gameStatus.stars = run.Item2;
            new LevelsStore().SaveGameStar();
            if (run.Item1 == 400) Assert.Equal("500_2", PlayerPrefs.GetString(key));
        }
        Assert.Equal("900_1", PlayerPrefs.GetString(key));
    }

    [Fact]
    public void TheLevelDataFileKeepsTheBestScoreAndStars()
    {
        Host.Start(dir);
        // A first construction runs before the file is emptied, so the next one finds an existing
        // file that holds no list.
        new LevelsData(LevelFile);
        EasySave.saveString("", LevelFile);   // a file that holds no list is refilled
        new LevelsData(LevelFile).InitLevelData();
        LoadingController.durationGameTime = 0;
        LoadingController.gameStatus.currentLevel = 4;
        LoadingController.gameStatus.playStatus = PlayStatus.Start;
        Engine.LoadScene("Play");
        LoadingController.paramInt = 1;
        // The higher score comes from the first run and the higher star count from the second, so
        // the file keeps each best separately, unlike the prefs result, which keeps a pair.
        foreach (var run in new[] { (700UL, 2), (300UL, 3) })
        {
            LoadingController.gameStatus.totalScore = run.Item1;
            LoadingController.gameStatus.stars = run.Item2;
            UserDataController.Instance.SaveGameStar();
        }
        List<LevelsData.dataItem> list = new LevelsData(LevelFile).MyList;
        Assert.Equal(300, list.Count);
        LevelsData.dataItem item = list.Single(i => i.model == 1 && i.level == 4);
        Assert.Equal(700UL, item.score);
        Assert.Equal(3, item.star);
    }

    [Fact]
    public void TheLeaderboardKeepsTheTopScoresRanksDeletesAndLoadsBack()
    {
        Engine.Reset(dir);
        SyvolinLocalLeaderboard board = new SyvolinLocalLeaderboard("test.leader", 3);
        // With room for three, 50 is dropped as the lowest and the rest are held in descending
        // order.
        foreach (ulong s in new ulong[] { 100, 300, 200, 50 }) board.AddNewRecord(s, "p" + s);
        Assert.Equal(new ulong[] { 300, 200, 100 }, board.MyList.Select(r => r.userScore));
        // The rank is the zero-based place a score would take: 250 goes after 300, giving 1, while
        // 100 only ties the last kept score on a full board, so it gets -1.
        Assert.Equal(1, board.GetRankWithScore(250));
        Assert.Equal(-1, board.GetRankWithScore(100));
        board.DelRecordByIndex(0);
        // An index past the end is ignored without throwing.
        board.DelRecordByIndex(5);
        board.SaveDataToFile();
        // After index 0 goes, p200 and p100 remain; the file holds no plain "p200", yet a new
        // board reads both names back, so saving and loading use a matching encoding.
        Assert.DoesNotContain("p200", File.ReadAllText(Path.Combine(dir, "test.leader")));
        Assert.Equal(new[] { "p200", "p100" }, new SyvolinLocalLeaderboard("test.leader", 3).MyList.Select(r => r.userName));
        board.DelRecordByIndex(0);
        // Saving under another name writes that file and leaves test.leader as it was last saved.
        board.SaveDataToFile("other.leader");
        Assert.Equal(new[] { "p100" }, new SyvolinLocalLeaderboard("other.leader", 3).MyList.Select(r => r.userName));
    }

    [Fact]
    public void MenuBubblesRemoveThemselvesAndTheLabelsShowFpsAndTime()
    {
        Host.Start(dir);
        Assert.Equal(3, Engine.Objects.Count(o => o.name == "Bubble"));
        Do("wait 1.2");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Bubble" || o.name == "Group-Bubbles");
        Assert.Equal("60.00", GameObject.Find("Label-FPS").GetComponent<UILabel>().text);
        string time = GameObject.Find("Label-Time").GetComponent<UILabel>().text;
        // Adding a day and taking the remainder lets a label read just before midnight match a
        // clock just after it; the gap must be at most two seconds.
        Assert.InRange(((DateTime.Now.TimeOfDay - DateTime.ParseExact(time, "HH:mm:ss", null).TimeOfDay).TotalSeconds + 86400) % 86400, 0, 2);
    }

    [Fact]
    public void MenuLightAndBackgroundCycleThroughTheHuesUntilTheBlinkStops()
    {
        Host.Start(dir);
        Light light = GameObject.Find("Light-Menu").GetComponent<Light>();
        UISprite bg = GameObject.Find("Sprite-Background").GetComponent<UISprite>();
        HashSet<Color> lights = new HashSet<Color>(), bgs = new HashSet<Color>();
        // Thirty steps collect every colour shown; the superset checks allow only the six full
        // hues.
        for (int i = 0; i < 30; i++)
        {
            Engine.Step();
            lights.Add(light.color);
            bgs.Add(bg.color);
        }
        HashSet<Color> hues = new HashSet<Color> { new Color(1, 0, 0), new Color(1, 0, 1), new Color(0, 0, 1), new Color(0, 1, 1), new Color(0, 1, 0), new Color(1, 1, 0) };
        Assert.Superset(hues, lights);
        Assert.Superset(hues, bgs);
        // One step after stopping, the blink component is gone and the sprite is back to white.
        bg.GetComponent<EffectByBinkMyColor>().StopBlinkMe();
        Engine.Step();
        Assert.Null(bg.GetComponent<SyvolinEffectByBlinkColor>());
        Assert.Equal(Color.white, bg.color);
    }

    [Theory]
    [InlineData(480, 800, 65.4f, -52f)]      // 5:3
    [InlineData(1080, 1920, 68.8f, -84f)]    // 16:9
    [InlineData(600, 1024, 66.5f, -62f)]     // 16:9 of 1024 x 600
    [InlineData(1200, 1920, 63.25f, -30.6f)] // 16:10
    [InlineData(768, 1024, 60f, 0f)]         // 4:3 keeps the defaults
    public void TheScreenShapeSetsTheMenuCameras(int width, int height, float fieldOfView, float zOffset)
    {
        Host.Start(dir);
        Screen.width = width;
        Screen.height = height;
        Engine.LoadScene("LevelMain");
        Engine.Step();
        Assert.Equal(fieldOfView, Camera.allCameras.Single(c => c.name == "Camera-NGUI3D").fieldOfView, 3);
        // Every shape is checked against a base of -700; for 16:9 at 1080 x 1920 the camera sits
        // at -784.
        Assert.Equal(-700 + zOffset, Camera.allCameras.Single(c => c.name == "Camera").transform.position.z, 3);
    }

    [Fact]
    public void SyvolinDebugWritesTheLogOnlyInADebugBuild()
    {
        Engine.Reset(dir);
        SyvolinDebug.Log("shown");
        SyvolinDebug.isDebugBuild = false;
        // The finally restores the flag so later tests still log even if LogError throws.
        try { SyvolinDebug.LogError("hidden"); }
        finally { SyvolinDebug.isDebugBuild = true; }
        // ReadWrite sharing lets the test read the log while the logger may still hold it open.
        using (FileStream s = new FileStream(Path.Combine(dir, "log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            string log = new StreamReader(s).ReadToEnd();
            Assert.Contains("shown", log);
            Assert.DoesNotContain("hidden", log);
        }
    }

    [Fact]
    public void SubLevelWidgetsLineUpCentreOnTheirCartsAndGrowWhilePressed()
    {
        Host.Start(dir);
        Do("click ButtonTimeAttack", "wait 1");
        int bar = Engine.GuiLog.FindIndex(e => e.StartsWith("DrawTexture coinbar_coin"));
        // The three entries after the coin icon are digits drawn in order, showing 110 coins.
        Assert.Equal(new[] { "digit_1", "digit_1", "digit_0" }, Engine.GuiLog.Skip(bar + 1).Take(3).Select(e => e.Split(' ')[1]));
        float[][] row = Engine.GuiLog.Skip(bar).Take(4).Select(e => Regex.Match(e, @"(\d+),\d+ (\d+)x").Groups.Cast<Group>().Skip(1).Select(g => float.Parse(g.Value)).ToArray()).ToArray();
        // Each widget must start where the previous one ends, within one pixel either way.
        for (int i = 1; i < 4; i++) Assert.InRange(row[i][0] - (row[i - 1][0] + row[i - 1][1]), -1, 1);

        Do("tap 75 682");
        float[] item = Drawn("item_double").Single(), cart = Drawn("shop_cart")[0];
        // The item is drawn centred on the first cart in both axes.
        Assert.Equal(cart[0] + cart[2] / 2, item[0] + item[2] / 2);
        Assert.Equal(cart[1] + cart[3] / 2, item[1] + item[3] / 2);
        // GUI rects grow downward from the top while mouse y grows upward, so the centre is
        // flipped with Screen.height.
        Engine.MouseDown(item[0] + item[2] / 2, Screen.height - item[1] - item[3] / 2);
        Engine.Step();
        float[] pressed = Drawn("item_double").Single();
        // While pressed, the item is drawn 1.2 times as wide about the same centre.
        Assert.Equal(item[2] * 1.2f, pressed[2], 0);
        Assert.Equal(item[0] + item[2] / 2, pressed[0] + pressed[2] / 2, 0);
        Engine.MouseUp(0, 0);
        Engine.Step();
        GuiView view = new GuiView(40, 20);
        view.ReDraw(new Rect(10, 30, 40, 20));
        // ReDraw takes its size from the rect rather than from the constructor: right is 10 + 40 =
        // 50 and bottom is 30 + 20 = 50.
        Assert.Equal(new[] { 10f, 30f, 50f, 50f }, new[] { view.Left, view.Top, view.Right, view.Bottom });
    }
}
