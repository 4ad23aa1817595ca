/*
 * Plays the game scene end to end. Open loads a level in the Play scene with the earlier levels
 * marked solved. Tests then reshape the board with Pair and Set, drive it with host commands, and
 * read the show dump. At and Board parse the dump's "board:" section, a header with one x= per
 * column and one "y=" line per row listing tile sprites. Both reverse the rows so index 0 is the
 * bottom screen row, turning cell coordinates into tap points and reading tiles back. Assertions
 * combine the dump's labels with LoadingController state, PlayerPrefs, coins and CoinDbo tool
 * counts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The play-scene jobs, each played through the host's play scene builder and its commands, aimed by `show`.
[Collection("Engine")]
public class PlayTests : EngineTest
{
    static string Show() { return Host.Run("show"); }

    // Opens level n (1-based) from the start, the levels before it solved, and runs until the board is in play.
    void Open(int level)
    {
        Host.Start(dir);
        // Levels before the one opened get a solved star string, written after Host.Start so the
        // running save holds them. Open(6) writes indexes 0 to 4.
        for (int i = 0; i < level - 1; i++)
            PlayerPrefs.SetString("Level_Star_Data_UI_Yse" + i, "100_3");
        LoadingController.durationGameTime = 0;
        LoadingController.gameStatus.currentLevel = level - 1;
        LoadingController.gameStatus.playStatus = PlayStatus.Start;
        Engine.LoadScene("Play");
        // Five frames are run, and the level must be in Play by then.
        Engine.Run(5);
        Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
    }

    // The screen point of cell (x, y) of a one-screen board, read from `show`: its column's x and its row's y.
    static string At(string show, int x, int y)
    {
        // The first line after "board:" is the column header, so the x-th "x=" match is column x's
        // screen x. The row lines are reversed so rows[0] is the bottom, and each row's leading
        // "y=" value is its screen y. The two numbers are joined by a space, ready for a tap or
        // drag command.
        string[] lines = show.Substring(show.IndexOf("board:")).Split('\n');
        string[] rows = lines.Skip(1).Where(l => l.StartsWith("y=")).Reverse().ToArray();
        return Regex.Matches(lines[0], @"x=(\d+)")[x].Groups[1].Value + " " + Regex.Match(rows[y], @"^y=(\d+)").Groups[1].Value;
    }

    // The cells of `show`'s board, bottom row first.
    static string[][] Board(string show)
    {
        // Each row line is split on spaces and its leading y= token dropped, leaving one sprite
        // name per cell. A marked cell keeps a trailing "*".
        return show.Substring(show.IndexOf("board:")).Split('\n').Skip(1).Where(l => l.StartsWith("y="))
            .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray()).Reverse().ToArray();
    }

    // Makes cells (x, y) and (x + 1, y) a red pair among buns that form no group.
    static void Pair(int x, int y)
    {
        // Only rows from curRowIndex up are painted, and buns are set through Type and
        // SetBunImage. Other cells cycle through four colours: a step in x changes the colour by 1
        // mod 4 and a step in y by 2, so side neighbours differ. Example: (2, 4) gets (2 + 8) % 4
        // + 1 = 3 and (5, 4) gets 2.
        for (int i = 0; i < 8; i++)
            for (int j = LoadingController.curRowIndex; j < LoadingController.gameSize.rows; j++)
            {
                SpriteBun bun = Cell(i, j).Bun;
                bun.Type = new TypeSet(BunEffect.Bun, j == y && (i == x || i == x + 1) ? BunType.Red : (BunType)((i + 2 * j) % 4 + 1), BunAction.Move, 0);
                bun.SetBunImage();
            }
    }

    [Fact]
    public void ALevelLoadsFromItsFileWithBoardGoalMovesAndLevel()
    {
        Host.Start(dir);
        // This path goes through the real menu, level button and shop before checking level 1's
        // labels: level 1, 25 moves, target 500.
        string show = Do("click ButtonPlay", "wait 1", "click level_btn_1", "wait 1", "click Button-ShopPlay", "wait 4", "show");
        Assert.Contains("Label_Level: 1\n", show);
        Assert.Contains("Label_Type: 25\n", show);
        Assert.Contains("Label_Target: 500\n", show);
        Assert.Contains("Sprit_type: gate_star", show);
        string[][] board = Board(show);
        Assert.Equal(9, board.Length);
        // Each of the 9 shown rows must hold 8 plain bun sprites.
        Assert.All(board, row => Assert.Equal(8, row.Count(c => Regex.IsMatch(c, "^bun_(red|blue|green|orange|purple)$"))));

        Open(20);
        // Level 20 is taller than the screen: the view starts at row 5, and the dump reports 5
        // rows below.
        Assert.Equal(5, LoadingController.curRowIndex);
        show = Show();
        Assert.Equal(9, Board(show).Length);
        Assert.Contains("5 rows below the screen", show);
        Pair(0, 0);
        Set(0, 13, BunEffect.Cross, BunType.Other);
        // Screen row 8 of the nine shown is board row 5 + 8 = 13, where the cross was set, so the
        // tap hits it. After clearing, the view drops one row to curRowIndex 4.
        show = Do("tap " + At(show, 0, 8), "wait 3", "show");
        Assert.Equal(4, LoadingController.curRowIndex);
        Assert.Contains("4 rows below the screen", show);
        Assert.Equal(0, LoadingController.runningBunCount);
    }

    [Fact]
    public void TapAGroupClearsItSpendsAMoveAndTheBoardRefills()
    {
        Open(1);
        Pair(3, 4);
        string show = Do("tap " + At(Show(), 3, 4), "wait 0.3", "show");
        // One pair spends one move (25 → 24) and scores 2 × 10 = 20, with a floating +10 label per
        // bun.
        Assert.Contains("Label_Type: 24\n", show);
        Assert.Contains("Label_Score: 20\n", show);
        Assert.Contains("LabelScore(Clone): +10", show);
        show = Do("wait 2", "show");
        Assert.DoesNotContain("bun_empty", show);
        Assert.Equal(new[] { "bun_green", "bun_orange" }, Board(show)[4].Skip(3).Take(2));
        // The rocket and brid meters each gain the same 20 as the score.
        Assert.Equal(20, LoadingController.rocketScore);
        Assert.Equal(20, LoadingController.bridScore);
        Assert.Equal(0, LoadingController.runningBunCount);

        // With a time target the second pair still scores, bringing the total to 40.
        LoadingController.gameTarget.Set = TargetSet.Second;   // a time-limited level scores its hits too
        Pair(3, 4);
        Do("tap " + At(Show(), 3, 4), "wait 2");
        Assert.Equal(40UL, LoadingController.gameStatus.totalScore);
        // The tip is shown for x2 and x3 with 3 s between, so the x3 banner must appear after the
        // first has faded.
        for (int i = 2; i <= 3; i++)   // the combo banner shows again after the first has gone
        {
            BunLabelBarController.Instance.ShowComboTip(Cell(0, 1).Bun.transform.position, Cell(0, 0).Bun.transform.position, "Combo x" + i);
            show = Do("wait 0.1", "show", "wait 3");
        }
        Assert.Contains("ComboTip: Combo x3", show);
    }

    [Fact]
    public void IdlingAfterAMoveMarksAGroupToTapAndNoGroupLeftEndsTheGame()
    {
        Open(1);
        Pair(3, 4);
        Do("tap " + At(Show(), 3, 4), "wait 2");
        Pair(0, 0);
        string show = "";
        // The wait goes in 0.5 s steps, at most 16 (8 s), until a marked cell appears.
        for (int i = 0; i < 16 && !show.Contains("*"); i++)
            show = Do("wait 0.5", "show");
        Assert.Equal(new[] { "bun_red*", "bun_red*" }, Board(show)[0].Take(2));
        // Only the pair at the bottom left is marked, two stars in all. Turning (0, 0) blue leaves
        // no group, and the game ends within 3 s.
        Assert.Equal(2, show.Count(c => c == '*'));
        Set(0, 0, BunEffect.Bun, BunType.Blue);
        Assert.Contains("Label_GameOver: Game over", Do("wait 3", "show"));
    }

    [Fact]
    public void ACageOfTheLevelFileOpensWhenAGroupBesideItClears()
    {
        Open(3);
        string show = Show();
        string[][] board = Board(show);
        // The first row from the bottom with a cage sprite, and its column, locate the cage.
        int y = Array.FindIndex(board, r => r.Any(c => c.StartsWith("cage_"))), x = Array.FindIndex(board[y], c => c.StartsWith("cage_"));
        GridCell cage = Cell(x, y);
        // Two same-colour buns go on the side that fits the board: right when x < 6, so x + 2 ≤ 7,
        // otherwise left.
        int side = x < 6 ? 1 : -1;
        for (int i = 1; i <= 2; i++)
            Set(x + side * i, y, BunEffect.Bun, cage.Type.Set);
        show = Do("tap " + At(show, x + side, y), "wait 2", "show");
        // The cage count must reach 1 to 5 of 5, and the cage cell must have become a plain bun.
        Assert.Matches("goals Cage [1-5]/5", show);
        Assert.Equal(BunEffect.Bun, cage.Type.Effect);
    }

    [Fact]
    public void ABombTileClearsItsSquare()
    {
        Open(6);
        string show = Show();
        string[][] board = Board(show);
        int y = Array.FindIndex(board, r => r.Contains("bomb_move")), x = Array.IndexOf(board[y], "bomb_move");
        show = Do("tap " + At(show, x, y), "wait 2", "show");
        Assert.Contains("Label_Type: 24\n", show);
        // The bomb spends a move and scores 10 per cell of its 3×3 square cut to the board. At (0,
        // 0) that is 2 × 2 = 4 cells, 40 points; inside the board it is 9 cells, 90 points.
        Assert.Equal(10UL * (ulong)((Math.Min(x + 1, 7) - Math.Max(x - 1, 0) + 1) * (Math.Min(y + 1, 8) - Math.Max(y - 1, 0) + 1)), LoadingController.gameStatus.totalScore);
    }

    [Fact]
    public void AToolDraggedFromTheToolBarClearsItsAreaAndIsSpent()
    {
        Open(1);
        // One thunder tool is saved, and the tool bar shows a cross count of 1.
        PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_THUNDER, 1);
        Pair(0, 0);
        string show = Do("wait 0.2", "show");
        Assert.Contains("Label_cross_cnt: 1", show);
        Set(0, 4, BunEffect.Counter, BunType.Red, BunAction.Move, 20);
        show = Do("drag 140 40 " + At(show, 3, 4), "wait 2", "show");
        // Dragged onto (3, 4), the cross covers row 4 and column 3, 8 + 9 − 1 = 16 cells, for 160
        // points. The counter at (0, 4) drops from 20 to 4, and no move is spent.
        Assert.Equal(4, Cell(0, 4).Type.Count);   // the cross hit the counter once, with its 16 cells
        Assert.Equal(0, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TOOL_THUNDER));
        Assert.Equal(160UL, LoadingController.gameStatus.totalScore);
        Assert.Contains("Label_Type: 25\n", show);
        Assert.Contains("cross_image_set: shop_bar_tool_add", show);

        // The brid meter starts at 1990, and the pair's 20 fills it to brid_100.
        LoadingController.bridScore = 1990;
        Pair(3, 4);
        show = Do("tap " + At(Show(), 3, 4), "wait 2", "show");
        Assert.Contains("Sprit_brid: brid_100", show);
        ulong score = LoadingController.gameStatus.totalScore;
        show = Do("drag 420 40 " + At(show, 6, 2), "wait 2", "show");
        Assert.Contains("Sprit_brid: brid_0", show);
        // Dragging the full brid meter onto (6, 2) empties it and adds 90, nine cells at 10 each.
        Assert.Equal(score + 90, LoadingController.gameStatus.totalScore);
    }

    [Fact]
    public void AFullRocketMeterLaunchesRocketsThatClearBunsOnATap()
    {
        Open(2);
        // The rocket meter starts at 990, so the pair's 20 fills it. The pair also counts 2 of the
        // 12 reds.
        LoadingController.rocketScore = 990;
        Pair(3, 4);
        string show = Do("tap " + At(Show(), 3, 4), "wait 2", "show");
        Assert.Contains("rocket_progress: rocket_100", show);
        Assert.Contains("Rocket: rocket_ready", show);
        Assert.Contains("goals Color Red 2/12", show);
        // With all 72 cells red, the launched rockets must clear between 1 and 8 more reds, and
        // the board must refill and settle.
        for (int i = 0; i < 8; i++)
            for (int j = 0; j < 9; j++)
                Set(i, j, BunEffect.Bun, BunType.Red);
        show = Do("tap 40 650", "wait 3", "show");
        Assert.Contains("rocket_progress: rocket_0", show);
        Assert.DoesNotContain("Rocket: rocket_ready", show);
        Assert.Matches("goals Color Red ([3-9]|10)/12", show);
        Assert.DoesNotContain("bun_empty", show);
        Assert.Equal(0, LoadingController.runningBunCount);
    }

    [Fact]
    public void ReachingTheGoalClearsTheStageSavesTheResultAndOpensTheNextLevel()
    {
        Open(1);
        // The first goal becomes a score of 20, so one pair clears the stage and earns 5 coins.
        LoadingController.gameTarget.List[0] = new TargetValue(BunEffect.Score, BunType.Other, 20, 0);
        Pair(3, 4);
        int coins = Coins();
        string show = Do("tap " + At(Show(), 3, 4), "wait 5", "show");
        Assert.Contains("StageClear/TotalStarNumber: 20", show);
        Assert.Contains("Grade-Right: dialog_star_right_yes", show);
        Assert.Contains("Button-StageClear_Next", show);
        Assert.Equal(coins + 5, Coins());
        show = Do("click Button-StageClear_Next", "wait 4", "show");
        // Next saves level index 0 as "20_3", whose first part matches the score of 20, and opens
        // level 2 in Play.
        Assert.Equal("20_3", PlayerPrefs.GetString("Level_Star_Data_UI_Yse0"));
        Assert.Contains("Label_Level: 2\n", show);
        Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
    }

    [Fact]
    public void OutOfMovesOffersThreeMovesThenEndsTheGameAndRetries()
    {
        Open(1);
        int coins = Coins();
        // With 1 move left, the pair spends the last one and brings up the offer. Buying leaves 3
        // moves and costs 100 coins.
        LoadingController.gameTarget.Rest = 1;
        Pair(3, 4);
        string show = Do("tap " + At(Show(), 3, 4), "wait 2", "show");
        Assert.Contains("Label_StepTip: Buy 3 more moves for 100 coins?", show);
        show = Do("click Button-BuyStep", "wait 1", "show");
        Assert.Contains("Label_Type: 3\n", show);
        Assert.Equal(coins - 100, Coins());
        LoadingController.gameTarget.Rest = 1;
        Pair(3, 4);
        show = Do("tap " + At(Show(), 3, 4), "wait 3", "show");
        Assert.Contains("Label_GameOver: Game over", show);
        // The second time the game ends, and the balance is coins − 100 + 5 = coins − 95. Retry
        // reloads the level with 25 moves.
        Assert.Equal(coins - 95, Coins());
        show = Do("click Button-GameOver_Retry", "wait 4", "show");
        Assert.Contains("Label_Type: 25\n", show);
        Assert.DoesNotContain("Game over", show);
    }

    [Fact]
    public void TheToolShopSellsAToolAndTheBuyCoinsDialogStaysUnpaid()
    {
        Open(1);
        int coins = Coins();
        string show = Do("click btn_shop_bomb", "wait 1", "show");
        Assert.Contains("image_set: bomb_move", show);
        // The tool shop pauses play until it closes.
        Assert.Equal(PlayStatus.Pause, LoadingController.gameStatus.playStatus);
        show = Do("click Button-BuyItem", "wait 1", "show");
        Assert.Contains("Label_bomb_cnt: 1", show);
        Assert.Equal(coins - CoinDbo.PRICE_TOOL_BOMB, Coins());
        Assert.Contains("Button-GameBuyCoins1", Do("click Button-Coins", "wait 1", "show"));
        // The buy-coins button only sends payModeGame1 to the host, so the balance is unchanged.
        // Once the dialog closes, play resumes.
        Assert.Contains("payModeGame1(\"\")", Do("click Button-GameBuyCoins1"));
        Assert.Equal(coins - CoinDbo.PRICE_TOOL_BOMB, Coins());
        Assert.DoesNotContain("Button-GameBuyCoins1", Do("wait 1", "show"));
        Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
    }

    [Fact]
    public void ThePauseMenuResumesAndQuitsToTheMenu()
    {
        Open(1);
        // Both Escape and the Menu key open the pause panel. Load resumes play, and Quit returns
        // to LevelMain.
        Assert.Contains("Label_Pause: Paused", Do("key Escape", "wait 1", "show"));
        Assert.Equal(PlayStatus.Pause, LoadingController.gameStatus.playStatus);
        Assert.DoesNotContain("Paused", Do("click Button-GameTable_Load", "wait 1.5", "show"));
        Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
        Assert.Contains("Label_Pause: Paused", Do("key Menu", "wait 1", "show"));
        Do("click Button-Menu_Quit", "wait 1");
        Assert.Equal("LevelMain", Engine.SceneName);
    }

    [Fact]
    public void TutorialsHintTheFirstTapAndGiveAndExplainTheBombOnLevelSix()
    {
        Open(1);
        Pair(3, 4);
        string show = Show();
        Assert.Contains("Teach_Tip", show);
        // The first-tap hint on level 1 goes away once the pair is tapped.
        Assert.DoesNotContain("Teach_Tip", Do("tap " + At(show, 3, 4), "show"));

        Open(6);
        show = Show();
        // Level 6 starts with one bomb and a drag hint. Dragging the bomb onto the board removes
        // the hint, stores 5 under "s1" and spends the bomb.
        Assert.Contains("Label_bomb_cnt: 1", show);
        Assert.Contains("tool hint: Drag the bomb onto the board", show);
        Assert.Contains("ToolTeach_Hand1: hand", show);
        show = Do("drag 50 40 " + At(show, 3, 4), "wait 1", "show");
        Assert.DoesNotContain("tool hint", show);
        Assert.Equal(5, PlayerPrefs.GetInt("s1"));
        Assert.Equal(0, new CoinDbo().GetToolNumByName(CoinDbo.KEY_TOOL_BOMB));
    }
}
