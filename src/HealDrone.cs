/*
 * Makes an activated drone item hover and heal the player it is latched onto, at a fixed interval.
 * Start caches the drone's sibling components and copies the heal, interval and battery settings
 * from Plugin.instance, so the plugin must have bound its config before any drone starts.
 * FixedUpdate runs only when the drone is not equipped, and only on the master client when
 * gameMode is 1. It adds up fixed-step time while the magnet holds a player target and fires one
 * heal each time the interval is reached.
 */
using UnityEngine;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using REPOLib.Modules;
using Photon.Pun;
using REPO_HealDrone;



namespace REPO_HealDrone
{
    public class HealDrone : MonoBehaviour
    {
        public UnityEngine.AudioClip[] healDroneClips; // 无人机播放的音效
        public Sound healDroneSound; // 无人机播放的音效

        public bool healPlayer = true; //是否向玩家发送治疗块
        public int healAmount = 5;
        /// <summary>
        /// Interval in whole seconds between heals. Start replaces it with the config value, as it
        /// does the other defaults.
        /// </summary>
        public int healSecond = 1; //秒
        public float batteryDrain = 0.5f; //每秒电量消耗量

        /// <summary>
        /// Seconds of fixed-step time added up since the last heal attempt.
        /// </summary>
        private float healTimer = 0;

        private ItemDrone itemDrone;
        private PhysGrabObject myPhysGrabObject;
        private ItemEquippable itemEquippable;
        private ItemBattery itemBattery;

        

        void Start()
        {
            itemDrone = this.GetComponent<ItemDrone>();
            myPhysGrabObject = this.GetComponent<PhysGrabObject>();
            itemEquippable = this.GetComponent<ItemEquippable>();
            itemBattery = this.GetComponent<ItemBattery>();

        
            // With the default config this gives 1 health every 5 seconds.
            healAmount = Plugin.instance.healAmount.Value;
            healSecond = Plugin.instance.healSecond.Value;
            batteryDrain = Plugin.instance.batteryDrain.Value;
            // The drain rate is written straight onto the battery, so it applies while the drone
            // runs.
            itemBattery.batteryDrainRate = batteryDrain;

            

            Plugin.logger.LogInfo("根对象:" + FindPrefabRoot(this.gameObject).name);
        }


        /// <summary>
        /// Climbs parent links up to the topmost transform. Its only use here is the log line in
        /// Start.
        /// </summary>
        private GameObject FindPrefabRoot(GameObject obj)
        {

            Transform root = obj.transform;
            // 遍历父集直到没有父集
            while (root.parent != null)
            {
                root = root.parent;
            }
            return root.gameObject;

        }

        void FixedUpdate()
        {

            // An equipped drone returns before any reset, so its timer keeps its value until it is
            // used again.
            if (itemEquippable.isEquipped) return;
            
            //联机时只由房主处理逻辑(房主和单机)
            if (GameManager.instance.gameMode == 1 && !SemiFunc.IsMasterClient()) return;

            if (itemDrone.itemActivated) //开启无人机
            {
                //让无人机悬浮
                myPhysGrabObject.OverrideZeroGravity(0.1f);
                myPhysGrabObject.OverrideDrag(1f, 0.1f);
                myPhysGrabObject.OverrideAngularDrag(10f, 0.1f);


                if (healPlayer && itemDrone.itemActivated && itemDrone.magnetActive && itemDrone.playerAvatarTarget != null)
                {
                    // With a 0.02 s fixed step and a 5 s interval, a heal fires every 250 steps.
                    // An interval of 0 or less fires every step.
                    healTimer += Time.fixedDeltaTime;

                    PlayerHealth playerHealth = itemDrone.playerAvatarTarget.playerHealth;
                    if (healTimer >= healSecond)
                    {
                        //向玩家发送治疗消息
                        if (playerHealth.health < playerHealth.maxHealth)
                        {
                            // The local avatar is healed through Heal and any other player through
                            // HealOther.
                            if (itemDrone.playerAvatarTarget == SemiFunc.PlayerAvatarLocal())
                            {
                                playerHealth.Heal(healAmount, Plugin.instance.healEffect.Value);
                            }
                            else
                            {
                                playerHealth.HealOther(healAmount, Plugin.instance.healEffect.Value);
                            }
                        }

                        healTimer = 0;

                    }
                    

                }
                else
                {
                    // Losing the magnet or the target throws away partial progress toward the next
                    // heal.
                    healTimer = 0;
                }
                
            }



        }
        


    }

}
