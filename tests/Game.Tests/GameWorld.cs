using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start program does: a fresh world, the save given (none for a first
// run), then the start scene.
public static class GameWorld
{
    public static readonly List<string> Log = new List<string>();

    static GameWorld()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        Debug.Logged += Log.Add;
    }

    public static void Start(GameData save = null)
    {
        Engine.Reset();
        // The phone and the ad SDK are a new app start too: no ad left loaded, no page open.
        Android.AndroidPhone.Reset();
        typeof(FenvaDex.Union.Singeton<FenvaDex.Union.Demo_RewardVideoAd>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Log.Clear();
        if (save != null) PlayerPrefs.SetString("LocalData", JsonConvert.SerializeObject(save));
        SceneManager.LoadScene("Main");
        Engine.Step();
    }

    // A save from an earlier run: the tutorial is done.
    public static GameData Saved()
    {
        var data = new GameData();
        data.isGuide = 1;
        return data;
    }

    public static T Find<T>(string path) where T : Component
    {
        GameObject g = GameObject.Find(path);
        Assert.True(g != null, "no active object " + path);
        return g.GetComponent<T>();
    }

    public static void Click(string path)
    {
        Assert.True(Engine.Click(path), "no active object " + path);
        Engine.Run(0.5f);
    }
}
