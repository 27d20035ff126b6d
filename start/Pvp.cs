// The "PVP" scene, the duel: the camera (CameraController) and its three view points, the two players
// facing each other 12 units apart (PVPPlayer with its PvPGun aimed at the other, its hit-point bar and
// labels), the result panels (PVPResult, each with its back button) and PVPController, which wakes
// last and runs the duel. The model (allMan) carries PlayerMaker with the guns of each type (a muzzle
// flash and a bullet position ahead of the model) and the hit box (BulletEnter, tag "PVPPlayer"); the
// kill bullet (tag "PVPBullet") and the light bullets are small triggers with a Rigidbody.
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        static partial void PvpScene()
        {
            GameObject cam = Root("Main Camera");
            cam.AddComponent<Camera>().tag = "MainCamera";
            var camera = cam.AddComponent<CameraController>();

            GameObject man = Root("Player"), opp = Root("Opponent");
            opp.transform.position = new Vector3(0f, 0f, 12f);
            opp.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            PVPPlayer manPlayer = DuelPlayer(man), oppPlayer = DuelPlayer(opp);
            manPlayer.gun.opponent = oppPlayer;
            oppPlayer.gun.opponent = manPlayer;

            GameObject ui = Root("Result");
            var result = ui.AddComponent<PVPResult>();
            result.resultPanels = new[] { Child(ui, "lose"), Child(ui, "win") };
            result.lostReward = Add<UILabel>(ui, "lose/reward");
            result.newrank = Add<UILabel>(ui, "win/rank");
            result.reward = Add<UILabel>(ui, "win/reward");

            GameObject root = Root("PVPController");
            var c = root.AddComponent<PVPController>();
            c.mCController = camera;
            c.resultManager = result;
            c.manPoint = man.transform;
            c.oppPoint = opp.transform;
            c.allMan = new[] { DuelModel() };
            // the start, the run behind the player and the side view of the fight
            Vector3[] views = { new Vector3(6f, 2f, 6f), new Vector3(0f, 2f, -4f), new Vector3(8f, 2f, 6f) };
            c.viewPoints = Array.ConvertAll(views, p => ViewPoint(root, p));
            Button(ui, "lose/back", c, "LostAndBack");
            Button(ui, "win/back", c, "WinAndBack");
            foreach (GameObject panel in result.resultPanels) panel.SetActive(false);

            foreach (GameObject go in new[] { cam, man, opp, ui, root }) go.SetActive(true);
        }

        static Transform ViewPoint(GameObject root, Vector3 position)
        {
            Transform t = Child(root, "view" + root.transform.childCount).transform;
            t.position = position;
            t.LookAt(new Vector3(0f, 1f, 6f));
            return t;
        }

        // A duel player: its gun, the bullets it fires, the blood of a hit, where the camera watches
        // the kill bullet from.
        static PVPPlayer DuelPlayer(GameObject go)
        {
            var p = go.AddComponent<PVPPlayer>();
            p.gun = go.AddComponent<PvPGun>();
            p.lightBullet = Bullet("lightBullet", true);
            p.pvpBullet = Bullet("pvpBullet", false);
            p.pvpBullet.tag = "PVPBullet";
            p.bulletPrefabs = Placeholders.Prefab("blood");
            p.bulletPrefabs.AddComponent<PVPBlood>();
            p.AimBulletpos = Child(go, "AimBulletpos").transform;
            p.AimBulletpos.localPosition = new Vector3(1.5f, 1.5f, -1f);
            return p;
        }

        static GameObject Bullet(string name, bool light)
        {
            GameObject b = Placeholders.Prefab(name);
            b.AddComponent<PvpBullet>().LightBullet = light;
            b.AddComponent<SphereCollider>().radius = 0.1f;
            b.GetComponent<SphereCollider>().isTrigger = true;
            b.AddComponent<Rigidbody>().isKinematic = true;
            Child(b, "AimPos").transform.localPosition = new Vector3(0.5f, 0.5f, -1.5f);
            return b;
        }

        // The fighter model: its animations, every gun of the four types (as many as WeaponUtils.
        // GetGunInfoInPvp counts) and its hit box.
        static GameObject DuelModel()
        {
            GameObject model = Placeholders.Prefab("man");
            model.AddComponent<Animation>();
            var maker = model.AddComponent<PlayerMaker>();
            maker.SecondType = new[] { new AnimationClip { name = "enter" }, new AnimationClip { name = "attack" }, new AnimationClip { name = "enterEnd" } };
            maker.HandGuns = Guns(model, "hand", 5);
            maker.MachineGuns = Guns(model, "machine", 11);
            maker.SnipGuns = Guns(model, "sniper", 4);
            maker.OtherGuns = Guns(model, "other", 4);
            GameObject hit = Child(model, "hitbox");
            hit.tag = "PVPPlayer";
            var box = hit.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 1f, 0f);
            box.size = new Vector3(1f, 2f, 0.6f);
            hit.AddComponent<AudioSource>();
            hit.AddComponent<BulletEnter>();
            Child(hit, "BloodPoint").transform.localPosition = new Vector3(0f, 1.2f, 0f);
            return model;
        }

        static GameObject[] Guns(GameObject model, string type, int n)
        {
            var guns = new GameObject[n];
            for (int i = 0; i < n; i++)
            {
                guns[i] = Child(model, "guns/" + type + i);
                Child(guns[i], "muzzleFlash").SetActive(false);
                Child(guns[i], "bulletPosition").transform.localPosition = new Vector3(0f, 1.2f, 0.8f);
            }
            return guns;
        }
    }
}
