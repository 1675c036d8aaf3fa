/*
 * Checks what the plug-in's Awake did, using the log and config file that Host captured at its
 * single load. It also reloads without the bundle to see edited settings read back, and counts the
 * Harmony postfixes on LoadingUI.LevelAnimationStart.
 */
using System.IO;
using HarmonyLib;
using REPO_HealDrone;
using Xunit;

public class LoaderTests
{
    static int Postfixes() => Harmony.GetPatchInfo(typeof(LoadingUI).GetMethod(nameof(LoadingUI.LevelAnimationStart))).Postfixes.Count;

    [Fact]
    public void LoadsNamesAndRegistersTheDroneAndPatchesTheLevelStart()
    {
        Assert.Contains("repo_healdrone插件加载成功！", Host.Loaded.log);
        Assert.Contains("加载预制体成功！治疗无人机", Host.Loaded.log);
        // Host loads the plug-in with the bundle only once per run, so exactly one postfix is
        // expected.
        Assert.Equal(1, Postfixes());
    }

    [Fact]
    public void WritesEverySettingAndReadsWhatTheUserEdited()
    {
        string written = File.ReadAllText(Host.ConfigPath);
        // Each of the six Bind calls writes "\n## description", so the split gives one more piece
        // than there are entries.
        Assert.Equal(6, written.Split("\n## ").Length - 1);
        Assert.Contains("## 每次恢复生命值量 / Heal Amount Per Interval Second\nhealAmount = 1", written);
        // The file is restored in finally, so later loads see the defaults again.
        File.WriteAllText(Host.ConfigPath, written.Replace("治疗无人机", "Heal Drone").Replace("= 0.5", "= 2.25"));
        try
        {
            Plugin plugin = Host.LoadWithoutBundle().plugin;
            Assert.Equal(("Heal Drone", 2.25f, 5), (plugin.itemName.Value, plugin.batteryDrain.Value, plugin.healSecond.Value));
        }
        finally { File.WriteAllText(Host.ConfigPath, written); }
    }

    [Fact]
    public void WithoutTheBundleRegistersAndPatchesNothing()
    {
        Assert.Contains("加载预制体失败！", Host.LoadWithoutBundle().log);
        Assert.Equal(1, Postfixes());
    }
}
