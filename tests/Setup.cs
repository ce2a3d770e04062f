using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the player afresh, with saved data of its own and the store answering unpaid.
public abstract class GameTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

    protected GameTest()
    {
        Host.Reset();
        PlayerPrefs.path = prefs;
        BillingStore.answerPaid = false;
    }

    public void Dispose()
    {
        File.Delete(prefs);
    }

    // The game's scenes as examples/Play builds them, with the menu loaded and started.
    protected static void StartGame()
    {
        Scenes.Register();
        Host.LoadFirstScene();
        Host.Frame();
    }

    // The menu, then the race scene of that name on the saved level, as the menu's ChooseLevel loads it.
    protected static void StartRace(string scene, int level = 0)
    {
        StartGame();
        PlayerPrefs.SetInt("currentlevel", level);
        Open(scene);
    }

    // The scene of that name loaded and started, as Play's `load` opens it.
    protected static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Frames(2);
    }

    // A live object by name, the active one first.
    protected static GameObject Find(string name)
    {
        return Host.Objects.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).First();
    }

    protected static T Find<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }
}
