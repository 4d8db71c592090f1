/*
 * Checks that LocalDB's guide flag is true on an empty prefs file and stays false after being
 * turned off and reloaded. The tests run serially because they share static prefs and LocalDB
 * state.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LocalDBTests
{
    /// <summary>
    /// What a restart forgets: the prefs in memory and LocalDB's once-per-process flag.
    /// </summary>
    static void restart()
    {
        Engine.Clear();
        typeof(LocalDB).GetField("hasInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
    }

    [Fact]
    public void GuideFlagDefaultsOnAndStaysOffAfterRestart()
    {
        PlayerPrefs.filePath = Path.GetTempFileName();
        restart();
        LocalDB.Init();
        Assert.True(LocalDB.forceGuide);

        LocalDB.updateGuide(false);
        restart();
        // With a default of 1, reading 0 proves the value was saved.
        Assert.Equal(0, PlayerPrefs.GetInt("forceGuide", 1));
        LocalDB.Init();
        Assert.False(LocalDB.forceGuide);
    }
}
