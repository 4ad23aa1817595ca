using System;
using System.IO;
using System.Linq;

// What the test classes share: a fresh save folder for the engine, deleted afterwards, and the host's commands, the board's cells.
public abstract class EngineTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    // The tap debounce time is game state that Engine.Reset keeps; a later test's clock starts at 0 again.
    public void Dispose()
    {
        LoadingController.durationGameTime = 0;
        Directory.Delete(dir, true);
    }

    protected static string Do(params string[] commands) { return string.Concat(commands.Select(Host.Run)); }
    protected static int Coins() { return new CoinDbo().CoinNum(); }

    // A cell of the board in play, and the tile set on its bun.
    protected static GridCell Cell(int x, int y) { return BunTableController.Instance.GetGridCellByXY(x, y); }

    protected static void Set(int x, int y, BunEffect effect, BunType type, BunAction action = BunAction.Move, int count = 0)
    {
        Cell(x, y).Bun.Type = new TypeSet(effect, type, action, count);
    }
}
