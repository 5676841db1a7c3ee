/*
 * Checks GameManager saving and loading against a new temporary persistentDataPath for each test.
 * Parallel runs are switched off for the whole assembly because the tests share Host state and the
 * static GameManager.control.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProgressTests
{
    public ProgressTests()
    {
        Host.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
    }

    static GameManager Start()
    {
        // One frame lets the new manager's startup run before it is returned.
        var manager = new GameObject("GameManager", typeof(GameManager)).GetComponent<GameManager>();
        Host.Frame();
        return manager;
    }

    [Fact]
    public void SavedProgressComesBackAndASecondManagerIsDestroyed()
    {
        var first = Start();
        Assert.Same(first, GameManager.control);
        first.level[3] = true;
        first.lastlevel = 3;
        first.Save();

        // Host.Reset clears the scene but keeps the file, so the loaded values come from disk. The
        // second manager must be destroyed as a duplicate.
        Host.Reset();
        var loaded = Start();
        var second = Start();
        Assert.Same(loaded, GameManager.control);
        Assert.True(second == null);
        Assert.True(loaded.level[3]);
        Assert.Equal(3, loaded.lastlevel);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("{\"level\": [true, tru")]
    public void MissingOrMalformedFileGivesTheDefaults(string contents)
    {
        if (contents != null)
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerInfo.dat"), contents);
        var manager = Start();
        manager.level[5] = true;
        manager.lastlevel = 5;
        // Load must replace the values set just before with the defaults when the file is missing
        // or cut short.
        manager.Load();
        Assert.True(manager.level[0]);
        Assert.DoesNotContain(true, manager.level[1..]);
        Assert.Equal(0, manager.lastlevel);
    }
}
