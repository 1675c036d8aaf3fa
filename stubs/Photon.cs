// Stand-in for Photon PUN, the network layer: only what the plug-in calls. A room object is
// instantiated locally from the prefab registered under its path.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static bool IsMasterClient { get; set; } = true;

        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (prefabs.TryGetValue(prefabName, out GameObject prefab)) return GameObject.Instantiate(prefab, position, rotation);
            Console.WriteLine("[Error  :PhotonNetwork] No prefab " + prefabName);
            return null;
        }
    }
}
