/*
 * Drives the board rules directly in the Board scene. Each test opens a level, repaints the
 * visible cells with a pattern that holds no group, places the tiles it needs, taps a cell through
 * the game camera and runs a few frames. It then checks moves left, score, goals and that every
 * bun is back at rest. All helpers share static state through LoadingController, so Open must come
 * first in every test: it restarts the host and loads the scene, and Paint and Set then overwrite
 * what the level gave. The last test skips the scene and loads each level file into a fresh
 * GameLogic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

// The board rules (GameLogic with SpriteBun and BunTableController), played in the play scene.
[Collection("Engine")]
public class BoardTests : EngineTest
{
    // Opens level n (1-based) in the play scene and runs until the board is in play.
    void Open(int level)
    {
        // The level fields are written after Host.Start and before the scene loads, so the scene
        // opens level n. currentLevel is 0-based, so Open(1) sets 0.
        Host.Start(dir);
        LoadingController.durationGameTime = 0;
        LoadingController.gameStatus.currentLevel = level - 1;
        LoadingController.gameStatus.playStatus = PlayStatus.Start;
        Engine.LoadScene("Board");
        // Six frames are run, then the status must have moved from Start to Play, so a board that
        // needs longer fails here.
        Engine.Run(6);
        Assert.Equal(PlayStatus.Play, LoadingController.gameStatus.playStatus);
    }

    // Colours on screen that form no group: side neighbours always differ.
    static BunType Pattern(int x, int y) { return (BunType)((x + 2 * y) % 5 + 1); }

    /// <summary>
    /// Only rows from curRowIndex up to gameSize.rows are repainted, so rows below curRowIndex keep
    /// the level's own tiles. Example: Pattern(4, 4) = (4 + 8) % 5 + 1 = 3. Its right neighbour
    /// gives 4 and the cell above gives 5: a step in x adds 1 mod 5 and a step in y adds 2, so side
    /// neighbours never match.
    /// </summary>
    static void Paint()
    {
        // Eight columns are fixed here, the width every level file is asserted to have.
        for (int x = 0; x < 8; x++)
            for (int y = LoadingController.curRowIndex; y < LoadingController.gameSize.rows; y++)
                Set(x, y, BunEffect.Bun, Pattern(x, y));
    }

    static void Goals(params TargetValue[] goals)
    {
        // The goal list is replaced outright, so the level's own goals are dropped and the goals
        // keep the order of the arguments.
        LoadingController.gameTarget.List = new System.Collections.ArrayList(goals);
    }

    static void Tap(int x, int y)
    {
        // The bun's world position is turned into a screen point by the game camera and sent as a
        // host tap, so the tap goes through real input handling. Three frames let it be handled.
        Vector3 p = GameLevelController.Instance.GameCamera.WorldToScreenPoint(Cell(x, y).Bun.transform.position);
        Host.Run("tap " + p.x + " " + p.y);
        Engine.Run(3);
    }

    static void AssertAtRest()
    {
        // At rest, runningBunCount is zero and every visible bun reports Yes. A tile whose
        // animation never finishes leaves one of the two off.
        Assert.Equal(0, LoadingController.runningBunCount);
        for (int x = 0; x < 8; x++)
            for (int y = LoadingController.curRowIndex; y < LoadingController.gameSize.rows; y++)
                Assert.Equal(BunStatus.Yes, Cell(x, y).Bun.Status);
    }

    [Fact]
    public void TapOnALoneBunSpendsNoMove()
    {
        // On the painted board no cell has a same-colour side neighbour, so (4, 4) is a lone bun.
        // Level 1's 25 moves stay and its colour is unchanged.
        Open(1);
        Paint();
        Tap(4, 4);
        Assert.Equal(25, LoadingController.gameTarget.Rest);
        Assert.Equal(Pattern(4, 4), Cell(4, 4).Type.Set);
    }

    [Fact]
    public void AnEmptiedColumnClosesUp()
    {
        Open(1);
        Paint();
        // A Brid tile at (3, 4) empties column 3, and the columns to its right must slide left one
        // place.
        Set(3, 4, BunEffect.Brid, BunType.Other);
        // Column 4's nine bun objects are kept before the tap, so Assert.Same can prove the same
        // objects moved into column 3 rather than new ones.
        SpriteBun[] right = Enumerable.Range(0, 9).Select(y => Cell(4, y).Bun).ToArray();
        Tap(3, 4);
        for (int y = 0; y < 9; y++)
            Assert.Same(right[y], Cell(3, y).Bun);
        // Column 7 has no column to its right to slide from, so it must be refilled rather than
        // left Empty.
        for (int y = 0; y < 9; y++)
            Assert.NotEqual(BunType.Empty, Cell(7, y).Type.Set);
        AssertAtRest();
    }

    // A wall inside the area stays, and the board comes back to rest.
    [Theory]
    [InlineData(BunEffect.Cross, 4, 4, 4, 7, 15)]
    [InlineData(BunEffect.Brid, 2, 5, 2, 0, 8)]
    public void PowerTileClearsItsAreaButNotWalls(BunEffect effect, int x, int y, int wallX, int wallY, int cleared)
    {
        Open(1);
        Paint();
        Set(x, y, effect, BunType.Other);
        Set(wallX, wallY, BunEffect.Wall, BunType.Other, BunAction.Locked);
        Tap(x, y);
        // Each cleared cell scores 10. The Cross at (4, 4) covers row 4 and column 4, 8 + 9 − 1 =
        // 16 cells, and the wall at (4, 7) leaves 15. The Brid covers column 2's 9 cells, and the
        // wall at (2, 0) leaves 8.
        Assert.Equal((ulong)(10 * cleared), LoadingController.gameStatus.totalScore);
        Assert.Equal(BunEffect.Wall, Cell(wallX, wallY).Type.Effect);
        AssertAtRest();
    }

    // Each tile kind in or beside a cleared group goes back to rest (none leaves the board frozen).
    [Theory]
    [InlineData(BunEffect.Mud, BunType.Red, BunAction.Locked, 1, 24)]
    [InlineData(BunEffect.Counter, BunType.Red, BunAction.Move, 2, 24)]
    [InlineData(BunEffect.Step, BunType.Red, BunAction.Move, 3, 27)]
    [InlineData(BunEffect.Score, BunType.Red, BunAction.Move, 2, 24)]
    [InlineData(BunEffect.Guid, BunType.Other, BunAction.Locked, 2, 24)]
    [InlineData(BunEffect.Bug, BunType.Other, BunAction.Locked, 0, 24)]
    public void SpecialTileNextToAClearComesBackToRest(BunEffect effect, BunType type, BunAction action, int count, int movesLeft)
    {
        Open(1);
        Paint();
        Set(2, 0, BunEffect.Bun, BunType.Red);
        Set(2, 1, BunEffect.Bun, BunType.Red);
        // The special tile sits at (1, 0), beside the red pair's lower bun, so it borders the
        // cleared group without being part of it. For Step the row expects 27, which is 25 − 1 +
        // its count of 3; the other rows expect 25 − 1 = 24.
        Set(1, 0, effect, type, action, count);
        Tap(2, 1);
        Assert.Equal(movesLeft, LoadingController.gameTarget.Rest);
        Assert.True(LoadingController.gameStatus.totalScore > 0);
        AssertAtRest();
    }

    [Fact]
    public void GoalsCountInOrderAndReachingThemClearsTheStage()
    {
        Open(1);
        Paint();
        // The goals are a Cage goal of 1 and a red Color goal of 3, checked by position in the
        // list after the tap.
        Goals(new TargetValue(BunEffect.Cage, BunType.Other, 1, 0), new TargetValue(BunEffect.Color, BunType.Red, 3, 0));
        for (int y = 0; y < 3; y++)
            Set(2, y, BunEffect.Bun, BunType.Red);
        // The red cage at (1, 0) borders the bottom of the three reds in column 2, so one tap
        // clears the reds and opens the cage.
        Set(1, 0, BunEffect.Cage, BunType.Red, BunAction.Locked, 1);
        Tap(2, 1);
        TargetValue[] goals = LoadingController.gameTarget.List.Cast<TargetValue>().ToArray();
        // Each Rest ends equal to the amount given, 1 cage and 3 reds, and the stage counts as
        // cleared, so play has left Play.
        Assert.Equal(1, goals[0].Rest);
        Assert.Equal(3, goals[1].Rest);
        Assert.NotEqual(PlayStatus.Play, LoadingController.gameStatus.playStatus);
        Assert.True(GameLevelController.Instance.panelStageClear.activeSelf);
    }

    [Fact]
    public void APetThatFallsToTheBottomIsSaved()
    {
        Open(1);
        Paint();
        Goals(new TargetValue(BunEffect.Pet, BunType.Other, 1, 0));
        // The Pet sits on (3, 0), one of the red pair at the bottom. Clearing the pair drops the
        // pet to row 0, where it is saved: the goal reads 1 and (3, 0) holds no pet.
        Set(3, 1, BunEffect.Pet, BunType.Other);
        Set(3, 0, BunEffect.Bun, BunType.Red);
        Set(4, 0, BunEffect.Bun, BunType.Red);
        Tap(4, 0);
        Assert.Equal(1, LoadingController.gameTarget.List.Cast<TargetValue>().First().Rest);
        Assert.NotEqual(BunEffect.Pet, Cell(3, 0).Type.Effect);
    }

    [Fact]
    public void ABugSpreadsAfterAHitThatKillsNoBug()
    {
        Open(1);
        Paint();
        // A Bug in the corner (7, 8) has only (6, 8) and (7, 7) as side neighbours on the board,
        // so the spread assertion accepts either.
        Set(7, 8, BunEffect.Bug, BunType.Other, BunAction.Locked);
        LoadingController.gameTarget.Rest = 20;
        // The bug counters are set before the hit, so the hit at (0, 0), far from the bug, kills
        // no bug.
        LoadingController.checkBugAfterHit = 0;
        LoadingController.hitAfterHasBugDied = false;
        Set(0, 0, BunEffect.Bun, BunType.Red);
        Set(1, 0, BunEffect.Bun, BunType.Red);
        Tap(0, 0);
        Assert.Equal(BunEffect.Bug, Cell(7, 8).Type.Effect);
        Assert.True(Cell(6, 8).Type.Effect == BunEffect.Bug || Cell(7, 7).Type.Effect == BunEffect.Bug);
        AssertAtRest();
    }

    [Fact]
    public void BoostersBoughtBeforeTheLevelBecomeTiles()
    {
        // The save is reset before the temporary boosters are written, so Open's Host.Start sees
        // exactly one bomb and one step bought.
        Engine.Reset(dir);
        PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_BOMB_TEMP, 1);
        PlayerPrefs.SetInt(CoinDbo.KEY_TOOL_STEP_TEMP, 1);
        Open(1);
        List<GridCell> cells = new List<GridCell>();
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 9; y++)
                cells.Add(Cell(x, y));
        // One cell must be a Bomb in both its grid type and its bun, and one a Step with count 3.
        // The other 72 − 2 = 70 cells stay plain buns.
        Assert.Single(cells, c => c.Type.Effect == BunEffect.Bomb && c.Bun.Type.Effect == BunEffect.Bomb);
        Assert.Single(cells, c => c.Type.Effect == BunEffect.Step && c.Type.Count == 3);
        Assert.Equal(cells.Count - 2, cells.Count(c => c.Type.Effect == BunEffect.Bun));
    }

    // Every level file loads into the board: moves, goals the goal bar shows, listed cells on the board.
    [Fact]
    public void EveryLevelFileLoads()
    {
        Engine.Reset(dir);
        // These are the goal effect names the goal bar can show, compared with the first goal's
        // Effect.ToString().
        string[] shown = { "Score", "Counter", "Guid", "Pet", "Cage", "Wood", "Color" };
        // Level files board.1.json to board.181.json are read from Resources/board under the test
        // output folder. Each must be 9 to 50 rows by 8 columns.
        for (int n = 1; n <= 181; n++)
        {
            JsonData json = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "board", "board." + n + ".json")));
            int rows = (int)json["row"];
            Assert.InRange(rows, 9, 50);
            Assert.Equal(8, (int)json["col"]);
            GameLogic logic = new GameLogic();
            logic.GameSize = new GameSizeItem(8, rows, 77.5f, 1f, 5);
            LoadingController.gameStatus.currentLevel = n - 1;
            // currentLevel is set to the 0-based level before InitTableBunTypes, and the checks
            // that follow read LoadingController.gameTarget and the grid after the call.
            logic.InitTableBunTypes();
            Target target = LoadingController.gameTarget;
            // Every level must be move-limited, with a positive move count that starts equal to
            // its total.
            Assert.True(target.Rest > 0 && target.Rest == target.Total && target.Set == TargetSet.Move);
            TargetValue first = (TargetValue)target.List[0];
            Assert.Contains(first.Effect.ToString(), shown);
            foreach (JsonData c in json["cell"])
            {
                int x = (int)c["x"], y = (int)c["y"];
                // The coordinate is checked before GameGrid is indexed, so a bad cell fails the
                // assert instead of throwing.
                Assert.True(x < 8 && y < rows);
                Assert.Equal((string)c["effect"], logic.GameGrid[x, y].Type.Effect.ToString());
            }
        }
    }
}
