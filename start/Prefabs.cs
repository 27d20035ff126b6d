// The prefabs the game loads from Resources and expects to hold its scripts: blank prefabs with the
// game's real scripts on them. Art-only prefabs stay plain placeholders (the engine makes them).
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        public static void RegisterPrefabs()
        {
            Resources.PrefabMakers["Prefabs/TipsPanel"] = () =>
            {
                GameObject p = Placeholders.Prefab("TipsPanel");
                p.AddComponent<Tips>().tiptext = Add<UILabel>(p, "tip");
                return p;
            };
            Resources.PrefabMakers["prefabs/Common/EgyPanelPrefab"] = () =>
            {
                GameObject p = Placeholders.Prefab("EgyPanelPrefab");
                p.AddComponent<EgyPanel>();
                return p;
            };
            StorePrefabs();
            WeaponPrefabs();
            EquipmentPrefabs();
            RewardPrefabs();
            SocialPrefabs();
            BattlePrefabs();
            PvpPrefabs();
            GuidePrefabs();
        }

        // Each area's Resources prefabs, in the file of its pages.
        static partial void StorePrefabs();
        static partial void WeaponPrefabs();
        static partial void EquipmentPrefabs();
        static partial void RewardPrefabs();
        static partial void SocialPrefabs();
        static partial void BattlePrefabs();
        static partial void PvpPrefabs();
        static partial void GuidePrefabs();
    }
}
