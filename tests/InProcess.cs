using System;
using System.IO;
using WelneLor;
using Xunit;

// Rule tests that call the game's own classes in this process: the statics (config tables,
// PlayerInfo, PlayerPrefs) are loaded once, into a save folder of their own.
[CollectionDefinition("in process", DisableParallelization = true)]
public class InProcess
{
    /// <summary>
    /// Set once per test process.
    /// </summary>
    private static bool is_loaded;

    public static void Load()
    {
        if (is_loaded)
            return;
        is_loaded = true;
        // A fresh folder, so in-process saves mix neither with Player runs nor with earlier test
        // processes.
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        // GAME_DATA is set before GameGate.Init, so the statics load into this folder.
        Environment.SetEnvironmentVariable("GAME_DATA", dir);
        GameGate.Init();
    }
}
