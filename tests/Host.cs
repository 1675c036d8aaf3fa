using System;
using System.IO;
using REPO_HealDrone;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host's part: BepInEx loading the plug-in, the game starting a level.
static class Host
{
    public static readonly string ConfigPath = Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", "com.Norletia.REPO.HealDrone.cfg");
    static readonly string BundlePath = Path.Combine(AppContext.BaseDirectory, "repo_healdrone");

    // Loaded once per run, from no config file: each Awake with the bundle applies the patches again.
    public static readonly (Plugin plugin, string log) Loaded;

    static Host()
    {
        if (File.Exists(ConfigPath)) File.Delete(ConfigPath);
        Loaded = Load();
    }

    static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static (Plugin, string) Load()
    {
        GameObject loader = new GameObject("BepInEx_Manager");
        return (loader.AddComponent<Plugin>(), Capture(() => loader.SendMessage("Awake")));
    }

    // Awake with the bundle moved away; the bundle and the loaded plug-in are put back after.
    public static (Plugin plugin, string log) LoadWithoutBundle()
    {
        Item item = Plugin.item;
        File.Move(BundlePath, BundlePath + ".away");
        try { return Load(); }
        finally
        {
            File.Move(BundlePath + ".away", BundlePath);
            (Plugin.instance, Plugin.item) = (Loaded.plugin, item);
        }
    }

    // Starts a level whose point (4, 0, 2) is in the truck unless told otherwise; returns the new drone or null.
    public static HealDrone StartLevel(out string log, int levelsCompleted = 0, int gameMode = 0, bool truck = true)
    {
        GameManager.instance = new GameObject("GameManager").AddComponent<GameManager>();
        GameManager.instance.gameMode = gameMode;
        RunManager.instance = new GameObject("RunManager").AddComponent<RunManager>();
        (RunManager.instance.levelCurrent, RunManager.instance.levelsCompleted) = (new Level { name = "Level - Test" }, levelsCompleted);
        LevelGenerator.Instance = new GameObject("Level Generator").AddComponent<LevelGenerator>();
        foreach (bool inTruck in new[] { false, truck })
        {
            LevelPoint point = new GameObject("Level Point").AddComponent<LevelPoint>();
            point.transform.position = inTruck ? new Vector3(4, 0, 2) : new Vector3(-8, 0, 12);
            point.Room = point.gameObject.AddComponent<RoomVolume>();
            point.Room.Truck = inTruck;
            LevelGenerator.Instance.LevelPathPoints.Add(point);
        }
        HealDrone before = GameObject.FindObjectOfType<HealDrone>();
        log = Capture(() => new GameObject("Loading UI").AddComponent<LoadingUI>().LevelAnimationStart());
        HealDrone drone = GameObject.FindObjectOfType<HealDrone>();
        return drone == before ? null : drone;
    }
}
