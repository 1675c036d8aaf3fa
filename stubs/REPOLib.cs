// Stand-in for REPOLib, the item-registration library the plug-in depends on: only what the plug-in calls.
using Photon.Pun;

namespace REPOLib.Modules
{
    public static class Items
    {
        public static void RegisterItem(Item item) => PhotonNetwork.prefabs["Items/" + item.prefab.name] = item.prefab;
    }
}
