// The host's part: loads the plug-in as BepInEx would, then plays a first level in single player as
// the game would, with the drone latched to the local player for 20 seconds.
using System;
using System.IO;
using REPO_HealDrone;
using UnityEngine;

// Adding Plugin runs its constructor, which makes the logger and reads or writes the config file.
// Awake is then sent by name, because the Unity stub calls no lifecycle method on its own.
GameObject loader = new GameObject("BepInEx_Manager");
loader.AddComponent<Plugin>();
loader.SendMessage("Awake");

// gameMode is left at 0, so SemiFunc.IsMultiplayer is false and the level runs as single player.
GameManager.instance = new GameObject("GameManager").AddComponent<GameManager>();
PlayerAvatar player = new GameObject("Player").AddComponent<PlayerAvatar>();
player.playerHealth = player.gameObject.AddComponent<PlayerHealth>();
player.playerHealth.health = 50;
player.playerHealth.maxHealth = 100;
PlayerAvatar.instance = player;
RunManager.instance = new GameObject("RunManager").AddComponent<RunManager>();
RunManager.instance.levelCurrent = new Level { name = "Level - Example" };
LevelGenerator.Instance = new GameObject("Level Generator").AddComponent<LevelGenerator>();
// Two level points are made: (-8, 0, 12) outside, then (4, 0, 2) in a room marked as the truck.
foreach (bool truck in new[] { false, true })
{
    LevelPoint point = new GameObject("Level Point").AddComponent<LevelPoint>();
    point.transform.position = truck ? new Vector3(4, 0, 2) : new Vector3(-8, 0, 12);
    point.Room = point.gameObject.AddComponent<RoomVolume>();
    point.Room.Truck = truck;
    LevelGenerator.Instance.LevelPathPoints.Add(point);
}
// The stub's LevelAnimationStart has an empty body. Any drone here comes from the Harmony postfix
// that Awake put on it.
new GameObject("Loading UI").AddComponent<LoadingUI>().LevelAnimationStart();

// FindObjectOfType only sees objects made by Instantiate, so a drone found here was cloned from
// the registered prefab.
HealDrone drone = GameObject.FindObjectOfType<HealDrone>();
Console.WriteLine(drone == null ? "No drone appeared" : $"Drone {drone.gameObject.name} appeared at {drone.transform.position}");
if (drone == null) return;

// Start is sent before the latch fields are set, in the same order the tests use.
drone.gameObject.SendMessage("Start");
ItemDrone itemDrone = drone.GetComponent<ItemDrone>();
itemDrone.itemActivated = true;
itemDrone.magnetActive = true;
itemDrone.playerAvatarTarget = player;
int health = player.playerHealth.health;
Console.WriteLine($"Player health {health}/100");
// At 0.02 s per step, this is about 1000 FixedUpdate messages. Health is printed only on the steps
// where it changed.
for (int step = 1; step * Time.fixedDeltaTime <= 20; step++)
{
    drone.gameObject.SendMessage("FixedUpdate");
    if (player.playerHealth.health == health) continue;
    health = player.playerHealth.health;
    Console.WriteLine($"{step * Time.fixedDeltaTime:0.00} s: player health {health}/100");
}
// This is the same path the BaseUnityPlugin stub builds from the plug-in's GUID.
Console.WriteLine("Settings: " + Path.Combine(AppContext.BaseDirectory, "BepInEx", "config", "com.Norletia.REPO.HealDrone.cfg"));
