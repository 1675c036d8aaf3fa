/*
 * Sets up the mod when BepInEx loads it. Awake binds the config and loads the drone item from an
 * asset bundle beside the DLL. It then registers the item with REPOLib, attaches HealDrone to the
 * item's prefab and applies the Harmony patches, and it does all of this only if the item loaded.
 * The static instance, logger and item are shared with HealDrone and with the loading-screen
 * patch. That patch, when enabled, spawns one drone at the first truck path point on the first
 * level. It spawns a networked room object in multiplayer and a local clone otherwise.
 */
using BepInEx;
using BepInEx.Logging;
using REPOLib.Modules;
using BepInEx.Configuration;
using REPO_HealDrone;
using UnityEngine;
using UnityEngine.Audio;
using System.Reflection;
using System.IO;
using System.Collections.Generic;
using HarmonyLib;
using Photon.Pun;

namespace REPO_HealDrone
{
    [BepInPlugin("com.Norletia.REPO.HealDrone", "REPO_HealDrone", "1.0.0")] //bepinexID，模组名字，模组版本
    [BepInDependency("REPOLib", BepInDependency.DependencyFlags.HardDependency)] //定义对REPOLib库的依赖，确保你的模组在游戏里的顺序在REPOLib之后。
    public class Plugin : BaseUnityPlugin
    { //定义加载器类
        /// <summary>
        /// Stays null if the bundle or asset failed to load. The spawn patch reads its prefab.
        /// </summary>
        public static Item item;

        public ConfigEntry<int> healAmount; //治疗量
        public ConfigEntry<int> healSecond; //治疗时间
        public ConfigEntry<float> batteryDrain; //电量消耗量
        public ConfigEntry<string> itemName; //游戏内物品名字
        public ConfigEntry<bool> healEffect; //治疗特效
        public ConfigEntry<bool> firstLevelSpawn; //在第一关发一个

        public static ManualLogSource logger; //日志记录器

        public static Plugin instance;
        public static AudioMixerGroup[] groups;

        public void Awake()
        { //游戏开始时初始化插件
            // Assigned first, because HealDrone.Start and the patch reach the config through it.
            instance = this;
            logger = this.Logger;

            Logger.LogInfo($"repo_healdrone插件加载成功！");//控制台的提示

            //配置菜单
            //创建一个选项(config菜单名字，选项名字，默认值，描述)

            itemName = Config.Bind("HealDrone", "Item UI Name", "治疗无人机", "UI显示物品名字,方便不同语种用户/Display item names in the UI to support multilingual users.");

            // HealDrone copies these values in Start, so a changed value affects only drones
            // started afterwards.
            healSecond = Config.Bind("HealDrone", "Treatment Interval", 5, "治疗的时间间隔 / Treatment Interval");
            healAmount = Config.Bind("HealDrone", "healAmount", 1, "每次恢复生命值量 / Heal Amount Per Interval Second");
            batteryDrain = Config.Bind("HealDrone", "BatteryDrainRate", 0.5f, "每秒电量消耗量(最大值为100) / Battery Drain Amount Per Second (Max 100)");
            healEffect = Config.Bind("HealDrone", "HealEffect", false, "是否播放治疗特效(间隔小于5时不建议开启,间隔大于5时可以增加沉浸感)  / Enable healing effects (Not recommended when interval < 5; enhances immersion when interval> 5)");
            firstLevelSpawn = Config.Bind("HealDrone", "FirstLevelSpawn", true, "是否在第一关时默认生成? (在卡车内)/ Should it spawn by default on the first-level's truck?");

            string pluginPath = Assembly.GetExecutingAssembly().Location;
            string directoryPath = Path.GetDirectoryName(pluginPath);
            // The bundle file has no extension and must sit in the same folder as the plugin DLL.
            string filePath = Path.Combine(directoryPath, "repo_healdrone");

            // 加载AssetBundle中的预制体
            AssetBundle bundle = AssetBundle.LoadFromFile(filePath);

            // A missing bundle yields a null item rather than an exception, which sends control to
            // the failure log.
            item = bundle != null ? bundle.LoadAsset<Item>("Item Drone Heal") : null; // 加载预制体

            if (item != null) // 检查预制体是否成功加载
            { 
              
                //注册物品
                item.itemName = itemName.Value; // 设置物品名称
                // The configured display name is set before registration.
                Items.RegisterItem(item); // 注册预制体

                Logger.LogInfo($"加载预制体成功！" + item.itemName);

                // The component is added to the prefab asset, so copies instantiated from it carry
                // HealDrone.
                item.prefab.AddComponent<HealDrone>(); //给预制体添加脚本

                // 应用补丁
                var harmony = new Harmony("com.NorletiaMod.REPO.HealDrone");
                // Patches are applied only after a successful load. The spawn patch therefore
                // never runs without a prefab.
                harmony.PatchAll();

            }
            else
            {
                Logger.LogInfo($"加载预制体失败！");
            }

        }
    }

    // 补丁关卡加载界面
    [HarmonyPatch(typeof(LoadingUI))]
    static class LoadingUIPatch
    {
        
        /// <summary>
        /// Postfix that runs after each level's loading animation starts. It logs the level on
        /// every load, whether or not spawning is enabled.
        /// </summary>
        [HarmonyPatch(nameof(LoadingUI.LevelAnimationStart))]
        [HarmonyPostfix]
        static void Patch(LoadingUI __instance)
        {     
            
            Plugin.logger.LogInfo($"当前关卡:{RunManager.instance.levelCurrent.name}第{RunManager.instance.levelsCompleted}关");
            if (Plugin.instance.firstLevelSpawn.Value==false) return;//第一关默认生成是否开启
            
            //第一关
            if (RunManager.instance.levelsCompleted == 0) 
            {
                

                //先获取生成位置
                Vector3 spawnPos = Vector3.zero;
                // The first path point whose room is a truck wins, following the order of
                // LevelPathPoints.
                foreach (LevelPoint p in LevelGenerator.Instance.LevelPathPoints)
                {
                    if (p.Room.Truck)
                    {
                        spawnPos = p.transform.position;
                        break;
                    }
                    
                }

                // With no truck point, the drone spawns at the world origin. A truck point that
                // lies exactly at the origin also prints this log.
                if (spawnPos==Vector3.zero)
                {
                    Plugin.logger.LogInfo("未找到卡车位置,生成在大门口");
                }
                                
                Quaternion rotation = Quaternion.identity;
    
                bool isMultiplayer = SemiFunc.IsMultiplayer();

                if (isMultiplayer)
                {
                    // In multiplayer the drone is created by resource path as a room object rather
                    // than one owned by a player.
                    PhotonNetwork.InstantiateRoomObject("Items/Item Drone Heal", spawnPos, rotation);
                }
                else
                {
                    // In single player the loaded prefab is cloned directly.
                    GameObject.Instantiate(Plugin.item.prefab,spawnPos, rotation);
                }
    
            }


        }
    }
    

}
