using System;
using System.IO;
using System.Linq;

// What the test classes share: a fresh save folder for the engine, deleted afterwards, and the host's commands.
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
}
