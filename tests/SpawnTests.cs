/*
 * Checks when StartLevel yields a drone and where it appears. A first level, in single player or
 * as a Photon room object, puts the drone at the truck point (4, 0, 2). Without a truck point the
 * drone appears at Vector3.zero and the spawn is logged.
 */
using REPO_HealDrone;
using UnityEngine;
using Xunit;

public class SpawnTests
{
    [Theory]
    [InlineData(0)]
    [InlineData(1)] // multiplayer: a room object by the registered path
    public void FirstLevelSpawnsOneDroneInTheTruck(int gameMode)
    {
        HealDrone drone = Host.StartLevel(out string log, gameMode: gameMode);
        Assert.Contains("当前关卡:Level - Test第0关", log);
        Assert.Equal(new Vector3(4, 0, 2), drone.transform.position);
    }

    [Fact]
    public void WithoutATruckPointSpawnsAtTheGate()
    {
        HealDrone drone = Host.StartLevel(out string log, truck: false);
        Assert.Equal(Vector3.zero, drone.transform.position);
        Assert.Contains("未找到卡车位置,生成在大门口", log);
    }

    [Fact]
    public void NoDroneOnALaterLevelOrWithTheSettingOff()
    {
        Assert.Null(Host.StartLevel(out _, levelsCompleted: 1));
        // firstLevelSpawn is shared through Plugin.instance, so it is set back to true in finally.
        Plugin.instance.firstLevelSpawn.Value = false;
        try { Assert.Null(Host.StartLevel(out _)); }
        finally { Plugin.instance.firstLevelSpawn.Value = true; }
    }
}
