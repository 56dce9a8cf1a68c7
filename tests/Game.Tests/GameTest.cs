using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the example host does (a fresh save in a temporary file, MainMenu
/// loaded) and drives it with the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    private readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", save);
        Start();
    }

    /// <summary>A new run of the game on the same save.</summary>
    protected void Start()
    {
        EngineHost.Reset(7);
        EngineHost.ThrowExceptions = true;
        EngineHost.Output = Log.Add;
        Scenes.Setup();
    }

    public void Dispose()
    {
        File.Delete(save);
    }

    /// <summary>A line typed into the example host.</summary>
    protected static void Do(string command)
    {
        Assert.Null(Program.Run(command.Split(' ')));
    }

    /// <summary>Level, with the mob come in and the theme's own spawning stopped so that only the
    /// test's objects meet the mob. Without decay, Cheats keeps rage from decaying.</summary>
    protected static PlayerMob StartLevel(bool decay = false)
    {
        Do("load Level");
        ThemeManager.Instance.CurrentTheme.GetComponent<SpawnManager>().enabled = false;
        Do("wait 3");
        Cheats.Instance.noRageDecay = !decay;
        return Player;
    }

    /// <summary>Frame by frame until the condition holds, for at most that long.</summary>
    protected static void WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 1 / 30f) EngineHost.Frame(1 / 30f);
        Assert.True(condition());
    }

    /// <summary>Marks quests done in the save, then lets QuestManager refill its slots.</summary>
    protected static void Complete(params string[] quests)
    {
        foreach (string id in quests)
        {
            Data.QuestCompleted(id);
            Data.QuestInactive(id);
        }
        QuestManager.Instance.Start();
    }

    protected static PlayerMob Player
    {
        get { return MovementManager.Instance.PlayerMob as PlayerMob; }
    }

    protected static PersistentDataManager Data
    {
        get { return PersistentDataManager.Instance; }
    }

    /// <summary>A copy from the pool, in the mob's lane, ahead of it by that much.</summary>
    protected static GameObject Spawn(GameObject prefab, float ahead)
    {
        GameObject go = ObjectPool.Instance.Take(prefab);
        Vector3 p = Player.transform.position;
        p.x += ahead;
        go.transform.position = p;
        return go;
    }

    protected static int Count(string name)
    {
        int n = 0;
        foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
        {
            if (t.name == name) n++;
        }
        return n;
    }
}
