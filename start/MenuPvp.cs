// The arena page of the menu scene (PVP): PvpManager on the page with the top three (each opens its
// RankTips reward popup), the fights left and the cooldown, the buy-a-fight button and its prompt, the
// last rank's reward (RankRewards) and its claim button, my rank and power; PlaceOpponents with the
// three opponent slots (RoleInfo, each with its fight button) and the opponent models it places; the
// two AutoMove labels of the battle log.
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        const int PvpSlots = 3;

        static partial void PvpPages(GameObject splash, PageController pc)
        {
            // PlaceOpponents finds the camera of the models by name.
            if (!Array.Exists(splash.GetComponentsInChildren<Camera>(true), c => c.name == "WeaponCamera")) Add<Camera>(splash, "WeaponCamera");
            GameObject page = pc.pages[PageController.PVP];
            var m = page.AddComponent<PvpManager>();
            m.tops = new UILabel[PvpSlots];
            m.topPowers = new UILabel[PvpSlots];
            m.rtips = new RankTips[PvpSlots];
            for (int i = 0; i < PvpSlots; i++)
            {
                string top = "top/" + (i + 1);
                m.tops[i] = Add<UILabel>(page, top + "/name");
                m.topPowers[i] = Add<UILabel>(page, top + "/power");
                Button(page, top, m, "OnClickRank" + (i + 1));
                m.rtips[i] = Add<RankTips>(page, top + "/tips");
                m.rtips[i].Reward = Add<UILabel>(page, top + "/tips/reward");
                m.rtips[i].gameObject.SetActive(false);
            }
            m.leftTimes = Add<UILabel>(page, "times");
            m.cdTime = Add<UILabel>(page, "cd");
            m.nrank = Add<UILabel>(page, "rank");
            m.PlayerPower = Add<UILabel>(page, "power");
            Button(page, "buy", m, "BuyPVPTime");
            m.buyTips = Child(page, "buyTips");
            m.pricetips = Add<UILabel>(page, "buyTips/price");
            m.pricetips.text = "花费%钻石购买一次挑战";
            Button(page, "buyTips/ok", m, "Proceed2BuyOpp");
            Button(page, "buyTips/cancel", m, "CloseBuyTips");
            m.buyTips.SetActive(false);

            var rr = Add<RankRewards>(page, "reward");
            string[] kinds = { "coins", "cash" };
            rr.parents = Array.ConvertAll(kinds, k => Child(page, "reward/" + k));
            rr.icons = Array.ConvertAll(kinds, k => Add<UISprite>(page, "reward/" + k + "/icon"));
            rr.nums = Array.ConvertAll(kinds, k => Add<UILabel>(page, "reward/" + k + "/num"));
            m.rr = rr;
            m.btngetRankReward = Button(page, "reward/get", m, "GetRankReward").GetComponent<UIButton>();

            GameObject slots = Child(page, "roles");
            var place = slots.AddComponent<PlaceOpponents>();
            place.allPositions = new Transform[PvpSlots];
            place.role = new GameObject[PvpSlots];
            place.roles = new RoleInfo[PvpSlots];
            for (int i = 0; i < PvpSlots; i++)
            {
                string slot = (i + 1).ToString();
                place.allPositions[i] = Child(slots, "pos" + slot).transform;
                GameObject model = Placeholders.Prefab("role" + slot);
                model.AddComponent<Animation>();
                place.role[i] = model;
                GameObject go = Child(slots, slot);
                go.AddComponent<UIButton>();
                go.AddComponent<SpinWithMouse>();
                var info = go.AddComponent<RoleInfo>();
                info.id = i;
                info.rank = Add<UILabel>(go, "rank");
                info.name = Add<UILabel>(go, "name");
                info.fireLabel = Add<UILabel>(go, "fire");
                info.fightbtn = Button(go, "fight", info, "Fight").GetComponent<UIButton>();
                place.roles[i] = info;
            }
            m.fightBtn = place.roles[0].fightbtn.gameObject;

            for (int i = 0; i < 2; i++) Add<UILabel>(page, "log/" + i).gameObject.AddComponent<AutoMove>().id = i;
        }
    }
}
