using System;
using System.Reflection;
using UnityEngine;

// Starts a scene of the example host on a clean slate: no prefs, nothing owned but unit 0, a new run.
public static class Game
{
    public static void Begin(string scene, Action setup = null)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefsEx.UserCoin = PlayerPrefsEx.EquipmentChar = 0;
        PlayerPrefsEx.EquipmentItem = -1;
        typeof(PlayerPrefsEx).GetField("m_ownedChars", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        GlobalVars.ClearRunState();
        UnityEngine.Random.InitState(7);
        if (setup != null)
            setup();
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Step();
    }

    // Waits for loading, then gazes at the start button until the game starts.
    public static PlayerCharCtrl StartStage(string scene = "Scene01", Action setup = null)
    {
        Begin(scene, setup);
        Wait(1.5f);
        Look("StartButton");
        Wait(2f);
        return Get<PlayerCharCtrl>("Player");
    }

    public static GameObject Find(string name) { return Engine.Find(name, true); }
    public static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    public static object Field(object target, string field) { return Host.Get(target, field); }
    public static void Click(string name) { Engine.Click(Find(name)); }
    public static void Look(string name) { Host.Look(Find(name)); }
    public static void Wait(float seconds) { Host.Wait(seconds); }

    public static void WaitUntil(Func<bool> condition, float maxSeconds)
    {
        for (float t = 0f; t < maxSeconds && !condition(); t += Engine.FrameTime)
            Host.Wait(Engine.FrameTime);
    }
}
