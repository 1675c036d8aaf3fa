// Stand-in for the game's own classes: plain holders the host fills, with only what the plug-in calls.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Photon.Pun;
using UnityEngine;

public class Item : UnityEngine.Object { public string itemName; public GameObject prefab; }

public class ItemDrone : MonoBehaviour { public bool itemActivated, magnetActive; public PlayerAvatar playerAvatarTarget; }

public class ItemEquippable : MonoBehaviour { public bool isEquipped; }

public class ItemBattery : MonoBehaviour { public float batteryDrainRate; }

// Keeps each override it is given, so the host can see the drone hover.
public class PhysGrabObject : MonoBehaviour
{
    public float zeroGravityTime, drag, angularDrag;

    public void OverrideZeroGravity(float time) { zeroGravityTime = time; }

    public void OverrideDrag(float value, float time) { drag = value; }

    public void OverrideAngularDrag(float value, float time) { angularDrag = value; }
}

public class PlayerAvatar : MonoBehaviour { public static PlayerAvatar instance; public PlayerHealth playerHealth; }

public class PlayerHealth : MonoBehaviour
{
    public int health, maxHealth;

    public void Heal(int healAmount, bool effect) { health = Math.Min(health + healAmount, maxHealth); }

    // The game sends this to another player through the network; here it heals the same way.
    public void HealOther(int healAmount, bool effect) { Heal(healAmount, effect); }
}

public class Sound { }

public class GameManager : MonoBehaviour { public static GameManager instance; public int gameMode; }

public class Level : UnityEngine.Object { }

public class RunManager : MonoBehaviour { public static RunManager instance; public Level levelCurrent; public int levelsCompleted; }

public class RoomVolume : MonoBehaviour { public bool Truck; }

public class LevelPoint : MonoBehaviour { public RoomVolume Room; }

public class LevelGenerator : MonoBehaviour { public static LevelGenerator Instance; public List<LevelPoint> LevelPathPoints = new List<LevelPoint>(); }

public class LoadingUI : MonoBehaviour
{
    // Not inlined, so a Harmony postfix on it always runs.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void LevelAnimationStart() { }
}

public static class SemiFunc
{
    public static bool IsMultiplayer() => GameManager.instance.gameMode == 1;

    public static bool IsMasterClient() => PhotonNetwork.IsMasterClient;

    public static PlayerAvatar PlayerAvatarLocal() => PlayerAvatar.instance;
}
