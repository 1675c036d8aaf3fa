/*
 * Drives the drone through the stubs. Each test gets a fresh first-level drone from Host, sends it
 * Start, latches it to a new player and then sends FixedUpdate once per 0.02 s step. The asserts
 * read the player's health and the PhysGrabObject overrides. With the default settings, one health
 * point is healed every 5 s of latched time.
 */
using System;
using Photon.Pun;
using REPO_HealDrone;
using UnityEngine;
using Xunit;

public class HealTests
{
    // The drone of a first level, started, switched on and latched to a new player at health of 100.
    static ItemDrone LatchedDrone(int health, int gameMode = 0)
    {
        // If the level spawned no drone, StartLevel returns null and the GetComponent call throws
        // NullReferenceException.
        ItemDrone drone = Host.StartLevel(out _, gameMode: gameMode).GetComponent<ItemDrone>();
        drone.gameObject.SendMessage("Start");
        PlayerAvatar player = new GameObject("Player").AddComponent<PlayerAvatar>();
        player.playerHealth = player.gameObject.AddComponent<PlayerHealth>();
        (player.playerHealth.health, player.playerHealth.maxHealth) = (health, 100);
        (drone.itemActivated, drone.magnetActive, drone.playerAvatarTarget) = (true, true, player);
        return drone;
    }

    // Runs the physics steps of the given time and returns the player's health.
    static int Run(ItemDrone drone, double seconds)
    {
        // The step count is the rounded ratio, so 4.9 s gives 245 steps.
        for (int step = 0; step < Math.Round(seconds / Time.fixedDeltaTime); step++) drone.gameObject.SendMessage("FixedUpdate");
        return drone.playerAvatarTarget.playerHealth.health;
    }

    [Fact]
    public void HealsTheLocalPlayerEveryInterval()
    {
        ItemDrone drone = LatchedDrone(50);
        // The target becomes PlayerAvatar.instance, which is the player SemiFunc.PlayerAvatarLocal
        // returns.
        PlayerAvatar.instance = drone.playerAvatarTarget;
        Assert.Equal(0.5f, drone.GetComponent<ItemBattery>().batteryDrainRate);
        Assert.Equal(50, Run(drone, 4.9));
        // The two runs add up to 10.2 s, so two 5 s intervals have passed at 1 point each: 50
        // becomes 52.
        Assert.Equal(52, Run(drone, 5.3));
    }

    [Fact]
    public void HealsAnotherPlayerUpToMaxHealth() => Assert.Equal(100, Run(LatchedDrone(99), 10.2));

    [Fact]
    public void HoversWhileOnAndUnlatchingStartsTheIntervalOver()
    {
        ItemDrone drone = LatchedDrone(50);
        PhysGrabObject physGrabObject = drone.GetComponent<PhysGrabObject>();
        drone.itemActivated = false;
        Run(drone, 0.02);
        Assert.Equal(0f, physGrabObject.zeroGravityTime);
        drone.itemActivated = true;
        Run(drone, 4);
        Assert.Equal((0.1f, 1f, 10f), (physGrabObject.zeroGravityTime, physGrabObject.drag, physGrabObject.angularDrag));
        drone.magnetActive = false;
        Run(drone, 0.02);
        drone.magnetActive = true;
        // After the one-step unlatch, 4 s brings no heal, and 1.1 s more (5.1 s since the drone
        // latched again) brings one.
        Assert.Equal(50, Run(drone, 4));
        Assert.Equal(51, Run(drone, 1.1));
    }

    [Fact]
    public void DoesNothingWhileEquippedOrOnAClientThatIsNotTheMaster()
    {
        ItemDrone equipped = LatchedDrone(50);
        equipped.GetComponent<ItemEquippable>().isEquipped = true;
        Assert.Equal(50, Run(equipped, 5.1));
        ItemDrone client = LatchedDrone(50, gameMode: 1);
        // IsMasterClient is a static shared by every test, so it is put back in finally. Host's
        // assembly attribute runs the tests one at a time.
        PhotonNetwork.IsMasterClient = false;
        try { Assert.Equal(50, Run(client, 5.1)); }
        finally { PhotonNetwork.IsMasterClient = true; }
    }
}
