// The race's cars and props: the player car, the rivals ("AIPlayer"), traffic, police, roadblocks, hazards, the
// helicopter, the pickups and the scenery blocks. Cars drive along +z on the lanes x = -6, -3, 0, 3, 6; a car's
// collider sits on a child tagged as the scripts test it, under the object that holds the car's scripts.
using System.Linq;
using UnityEngine;

namespace Example
{
    public static partial class InfiniteRunScene
    {
        /// <summary>
        /// Body size of the player car and each rival, used by Racer for their collider; the police
        /// car repeats the same numbers inline, while traffic cars are 4 long.
        /// </summary>
        static readonly Vector3 carSize = new Vector3(2f, 1.5f, 4.4f);

        /// <summary>
        /// Maps each key to a factory; Build and the factories below fetch these with
        /// EngineHost.Prefab (car effect, spike strip, mine, wreck, traffic, police, roadblock), so
        /// this runs before Build. The player car itself is not registered: Build makes it through
        /// Player.
        /// </summary>
        public static void RegisterPrefabs()
        {
            // Every player car address gets the same bare model factory: an animator, a damage
            // manager and two nested bones.
            foreach (string path in PlayerCar.playerCarAddress) EngineHost.RegisterPrefab(path, Model);
            EngineHost.RegisterPrefab("race/CarEffect", () => Filled<AI_ParticleController>("CarEffect"));
            EngineHost.RegisterPrefab("AIPlayer", Rival);
            EngineHost.RegisterPrefab("race/TrafficCar", Traffic);
            EngineHost.RegisterPrefab("race/PoliceCar", Police);
            EngineHost.RegisterPrefab("race/Roadblock", Roadblock);
            // Hazard hands back the component; .gameObject turns it into the object the registry
            // expects.
            EngineHost.RegisterPrefab("race/SpikeStrip", () => Hazard<Spike>("SpikeStrip", "spike").gameObject);
            EngineHost.RegisterPrefab("race/Mine", () => Hazard<Mine>("Mine", "mine").gameObject);
            EngineHost.RegisterPrefab("race/HeliWreck", HeliWreck);
            EngineHost.RegisterPrefab("desertTrack", () => Track("desertTrack"));
            EngineHost.RegisterPrefab("cityTrack", () => Track("cityTrack"));
        }

        /// <summary>
        /// Creates an object holding a T, lets Scene.Fill supply its references, and returns the
        /// object rather than the component.
        /// </summary>
        static GameObject Filled<T>(string name) where T : Component
        {
            T c = Scene.Add<T>(name);
            Scene.Fill(c);
            return c.gameObject;
        }

        /// <summary>
        /// Puts the collider on a child named body and tags that child, not the owner. The centre
        /// is raised by half the height so the box's bottom sits at the owner's origin: for
        /// carSize, y 1.5 gives a centre of 0.75 and a box from 0 to 1.5.
        /// </summary>
        static BoxCollider Box(Transform owner, string tag, Vector3 size)
        {
            var box = Scene.Add<BoxCollider>("body", owner);
            box.size = size;
            box.center = new Vector3(0f, size.y / 2f, 0f);
            box.gameObject.tag = tag;
            return box;
        }

        /// <summary>
        /// Adds an empty child at a local position, turned about the vertical axis by turn degrees;
        /// 180 makes the child's forward point back along -z, which the back turrets and the police
        /// back guns use.
        /// </summary>
        static Transform Point(string name, Transform parent, float x, float y, float z, float turn = 0f)
        {
            Transform t = Scene.Node(name, parent).transform;
            t.localPosition = new Vector3(x, y, z);
            t.localRotation = Quaternion.Euler(0f, turn, 0f);
            return t;
        }

        /// <summary>
        /// A child 0.12 to the side and 0.1 up with only a MeshRenderer added; racers store it by
        /// reflection, traffic and police in their own shadow field.
        /// </summary>
        static Transform Shadow(Transform owner)
        {
            Transform shadow = Point("shadow", owner, 0.12f, 0.1f, 0f);
            shadow.gameObject.AddComponent<MeshRenderer>();
            return shadow;
        }

        /// <summary>
        /// Writes a field by its name through reflection. Type.GetField(string) finds public fields
        /// only; for a name it can't find it returns null and the call then throws, and a value of
        /// the wrong type makes SetValue throw too. Racer needs it because racer is typed as
        /// MonoBehaviour, shared by PlayerCar and AI_Player.
        /// </summary>
        static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }

        /// <summary>A car model: its animator, damage manager and bones.</summary>
        static GameObject Model()
        {
            // bone_main sits under bone_base, which sits under the model.
            var model = Scene.Add<Animator>("model");
            model.gameObject.AddComponent<DamageManager>();
            Scene.Node("bone_main", Scene.Node("bone_base", model.transform).transform);
            return model.gameObject;
        }

        /// <summary>What the player car and a rival share: body, rays, lane steering, guns, rocket launcher and effects.</summary>
        static void Racer(MonoBehaviour racer, F3DFXController guns)
        {
            // Builds on racer's own object. Player passes the scene's gun controller and a rival
            // its own, so each car's back turrets report to that controller.
            Transform t = racer.transform;
            var body = racer.gameObject.AddComponent<Rigidbody>();
            body.mass = 50f;
            // FreezeAll stops physics from moving or turning the car, so its motion comes from the
            // scripts.
            body.constraints = RigidbodyConstraints.FreezeAll;
            // The rival's collider is tagged Player too, so the tag alone does not tell the player
            // from a rival.
            Box(t, "Player", carSize);
            racer.gameObject.AddComponent<AI_CarTurn>();
            var rays = racer.gameObject.AddComponent<AI_RayCaster>();
            // The two side origins sit 0.9 out from centre, just inside the 2-wide body; the front
            // origin at z 1.9 is inside the body's half length of 2.2.
            rays.originBack = Point("originBack", t, 0f, 0.5f, 1f);
            rays.originBack_left = Point("originBack_left", t, -0.9f, 0.5f, 1f);
            rays.originBack_right = Point("originBack_right", t, 0.9f, 0.5f, 1f);
            rays.originCenter = Point("originCenter", t, 0f, 0.5f, 0f);
            rays.originFront = Point("originFront", t, 0f, 0.5f, 1.9f);

            // Main gun 2 ahead and back gun 2 behind the centre, both 0.9 up.
            GameObject main = Point("MainGun", t, 0f, 0.9f, 2f).gameObject, back = Point("BackGun", t, 0f, 0.9f, -2f).gameObject;
            var mainMuzzles = new[] { Point("muzzle", main.transform, 0f, 0f, 0.6f) };
            // Two turrets 0.5 either side of the back gun, turned 180 so they face backward; their
            // muzzles sit 0.6 along each turret's own forward, hence further behind the car.
            var followers = new[] { -0.5f, 0.5f }.Select(x => Point("turret", back.transform, x, 0f, 0f, 180f).gameObject.AddComponent<TargetFollower>()).ToArray();
            foreach (TargetFollower f in followers) f.gunController = guns;
            var backMuzzles = followers.Select(f => Point("muzzle", f.transform, 0f, 0f, 0.6f)).ToArray();
            Set(racer, "MainGun", main);
            Set(racer, "BackGun", back);
            Set(racer, "mainGunMuzzle", mainMuzzles);
            Set(racer, "backGunMuzzle", backMuzzles);
            // One shell particle system per muzzle, made in the same order, so index i of
            // ShellMainGun and ShellBackGun belongs to muzzle i and back turret i.
            Set(racer, "ShellMainGun", mainMuzzles.Select(m => Scene.Add<ParticleSystem>("shell", m)).ToArray());
            Set(racer, "ShellBackGun", backMuzzles.Select(m => Scene.Add<ParticleSystem>("shell", m)).ToArray());
            Set(racer, "backGunFollowers", followers);
            // A WeaponLauncher 1.2 up at the centre; Player and Rival read the launcher field back
            // afterwards, so they must run Racer first.
            var launcher = Point("rocketLauncher", t, 0f, 1.2f, 0f).gameObject.AddComponent<WeaponLauncher>();
            Set(racer, "launcher", launcher);
            Set(racer, "shadow", Shadow(t));
            // carEffect comes from the registry key race/CarEffect, so that key must be registered
            // before any racer is made.
            Set(racer, "carEffect", EngineHost.Prefab("race/CarEffect"));
            // Filled by hand: Scene.Fill would also give the car a network view that it must not have.
            Set(racer, "hitSpark", Scene.Node("hitSpark", t));
            // The spike, repair and shock particles are children of the car; repair and shock are
            // stored as GameObjects, the spike one as its ParticleSystem.
            Set(racer, "spikeActiveParticle", Scene.Add<ParticleSystem>("spikeActive", t));
            Set(racer, "repairAffect", Scene.Add<ParticleSystem>("repairAffect", t).gameObject);
            Set(racer, "shockAffect", Scene.Add<ParticleSystem>("shockAffect", t).gameObject);
        }

        /// <summary>The player car: PlayerCar and its parts (switched on by the mission rule).</summary>
        static PlayerCar Player()
        {
            // Scene.Find needs the scene's F3DFXController, which Build creates among its top
            // objects before it calls Player.
            var car = Scene.Add<PlayerCar>("PlayerCar");
            Racer(car, Scene.Find<F3DFXController>());
            car.gameObject.AddComponent<AudioListener>();
            var auto = car.gameObject.AddComponent<Autodrive>();
            auto.enabled = false;
            // The left and right points sit 3 to either side, one lane apart as the lanes are
            // spaced.
            auto.left = Point("left", car.transform, -3f, 0.5f, 0f);
            auto.right = Point("right", car.transform, 3f, 0.5f, 0f);
            // Reads launcher, which Racer wrote by reflection, so this line must follow the Racer
            // call.
            car.rocketLauncher = car.launcher.gameObject;
            car.CenterPoint = Point("CenterPoint", car.transform, 0f, 0.7f, 0f);
            return car;
        }

        /// <summary>A rival ("AIPlayer"): AI_Player with its driver, nitro, hit points, sounds and own guns.</summary>
        static GameObject Rival()
        {
            var ai = Scene.Add<AI_Player>("AIPlayer");
            ai.predefineName = "";
            // The rival carries its own F3DFXController on its own object; passing it to Racer
            // makes its back turrets use it, and f3dController points to the same one.
            var guns = ai.gameObject.AddComponent<F3DFXController>();
            Racer(ai, guns);
            ai.f3dController = guns;
            // RocketLauncher joins the WeaponLauncher that Racer put on the rocketLauncher child;
            // ai.launcher exists only after Racer.
            ai.rocketLauncher = ai.launcher.gameObject.AddComponent<RocketLauncher>();
            // Adds each part by type; the added components are not kept.
            foreach (System.Type part in new[] { typeof(AI_CarHP), typeof(AI_Nitro), typeof(AI_SfxManager) }) ai.gameObject.AddComponent(part);
            var driver = ai.gameObject.AddComponent<AI_Driver>();
            // Lane markers one lane (3) to either side; the centre is the car itself, so all three
            // move with it.
            driver.left = Point("left", ai.transform, -3f, 0.5f, 0f);
            driver.right = Point("right", ai.transform, 3f, 0.5f, 0f);
            driver.center = ai.transform;
            return ai.gameObject;
        }

        /// <summary>A traffic car: Car, its lane changer and the ray caster in front of it.</summary>
        static GameObject Traffic()
        {
            var car = Scene.Add<Car>("TrafficCar");
            GameObject go = car.gameObject;
            // Tag car is on both the car object and its body child; the collider is 4 long rather
            // than carSize's 4.4.
            go.tag = "car";
            go.AddComponent<CarTurn>();
            go.AddComponent<Animation>();
            go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
            Box(car.transform, "car", new Vector3(2f, 1.5f, 4f));
            // The ray caster sits at the nose (z 1.9) and knows its car; its left and right points
            // are placed relative to it, 3 to either side, so they move with the caster.
            car.rayCaster = Point("rays", car.transform, 0f, 0.5f, 1.9f).gameObject.AddComponent<RayCaster>();
            car.rayCaster.car = car;
            car.rayCaster.left = Point("left", car.rayCaster.transform, -3f, 0f, 0f);
            car.rayCaster.right = Point("right", car.rayCaster.transform, 3f, 0f, 0f);
            car.carModel = Point("carModel", car.transform, 0f, 0f, 0f);
            // Three model slots car0, car1 and car2 under carModel, held in that order.
            car.listCarModel = Enumerable.Range(0, 3).Select(i => Scene.Node("car" + i, car.carModel)).ToArray();
            car.shadow = Shadow(car.transform);
            // Fill runs after the hand-set fields; fxFire is not assigned here, so it comes from
            // Scene.Fill and can only be switched off after it.
            Scene.Fill(car);
            car.fxFire.SetActive(false);
            return go;
        }

        /// <summary>A police car: PoliceCarV2 with its ray caster, main gun ahead, two back guns, and the spike strip it lays.</summary>
        static GameObject Police()
        {
            var police = Scene.Add<PoliceCarV2>("PoliceCar");
            GameObject go = police.gameObject;
            go.tag = "police";
            go.AddComponent<CarTurn>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            var body = go.AddComponent<Rigidbody>();
            // Lighter than the racers: 20 against 50.
            body.mass = 20f;
            body.constraints = RigidbodyConstraints.FreezeAll;
            Box(police.transform, "police", new Vector3(2f, 1.5f, 4.4f));
            police.rayCaster = Point("rays", police.transform, 0f, 0.5f, 2f).gameObject.AddComponent<PoliceRayCaster>();
            police.rayCaster.car = police;
            // scrTurn is the CarTurn added above, so GetComponent finds it; that AddComponent must
            // stay before this line.
            police.rayCaster.scrTurn = go.GetComponent<CarTurn>();
            police.rayCaster.left = Point("left", police.rayCaster.transform, -3f, 0f, 0f);
            police.rayCaster.right = Point("right", police.rayCaster.transform, 3f, 0f, 0f);
            police.mainGun = Point("mainGun", police.transform, 0f, 0.9f, 2.6f).gameObject;
            // Main gun 2.6 ahead; two back guns 0.5 either side and 2.6 behind, turned 180 to face
            // backward.
            police.backGun = new[] { -0.5f, 0.5f }.Select(x => Point("backGun", police.transform, x, 0.9f, -2.6f, 180f).gameObject).ToArray();
            // Append puts the main gun after the two back guns, so each of the three gets one
            // shell particle system; only the back guns then get a TargetFollower marked as on
            // police.
            foreach (GameObject gun in police.backGun.Append(police.mainGun)) Scene.Add<ParticleSystem>("shell_001", gun.transform);
            foreach (GameObject gun in police.backGun) gun.AddComponent<TargetFollower>().isOnPolice = true;
            police.spikeStrip = EngineHost.Prefab("race/SpikeStrip");
            // The strip is laid from 4 behind the centre, past the body's half length of 2.2.
            police.spikePos = Point("spikePos", police.transform, 0f, 0f, -4f);
            police.carModel = Point("carModel", police.transform, 0f, 0f, 0f);
            police.shadow = Shadow(police.transform);
            // As with traffic, fxFire comes from Fill and is switched off after it.
            Scene.Fill(police);
            police.fxFire.SetActive(false);
            return go;
        }

        /// <summary>Three barriers side by side; the generator places the blockade at one of list_xpos.</summary>
        static GameObject Roadblock()
        {
            var parent = Scene.Add<BlockadeParent>("Roadblock");
            // The generator's choices and the barrier offsets use the same three values; with
            // barriers 2.8 wide on centres 3 apart, each gap between neighbours is 0.2.
            parent.list_xpos = new[] { -3f, 0f, 3f };
            foreach (float x in new[] { -3f, 0f, 3f })
            {
                var block = Point("barrier", parent.transform, x, 0f, 0f).gameObject.AddComponent<Roadblock>();
                // Unlike the cars, tag and collider sit on the barrier itself, not on a body
                // child.
                block.gameObject.tag = "CarBlock";
                block.gameObject.AddComponent<BoxCollider>().size = new Vector3(2.8f, 1.5f, 1f);
                block.gameObject.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                // Each barrier's fire effect starts hidden.
                block.fx_fire = Scene.Node("fx_fire", block.transform);
                block.fx_fire.SetActive(false);
            }
            return parent.gameObject;
        }

        static T Hazard<T>(string name, string tag) where T : Component
        {
            // Tag and collider are on the hazard object itself: 2.5 wide, 1 high and 1 deep,
            // raised half its height so it stands on the road surface.
            T hazard = Scene.Add<T>(name);
            hazard.gameObject.tag = tag;
            var box = hazard.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(2.5f, 1f, 1f);
            box.center = new Vector3(0f, 0.5f, 0f);
            Scene.Fill(hazard);
            // A mine's explosionEffect comes from Fill and starts hidden; a spike strip has no
            // such step.
            if (hazard is Mine mine) mine.explosionEffect.SetActive(false);
            return hazard;
        }

        static GameObject HeliWreck()
        {
            var wreck = Scene.Add<HeliExplosion>("HeliWreck");
            // The wreck gets a force vector and three debris bodies as children, debris0 to
            // debris2.
            wreck.Force = new Vector3(5f, 5f, 10f);
            for (int i = 0; i < 3; i++) Scene.Add<Rigidbody>("debris" + i, wreck.transform);
            return wreck.gameObject;
        }

        /// <summary>Four scenery blocks, 100 apart.</summary>
        static GameObject Track(string name)
        {
            GameObject track = Scene.Node(name);
            // Each key gets its own track node holding four Cityblock children, block0 to block3.
            for (int i = 0; i < 4; i++) Scene.Add<Cityblock>("block" + i, track.transform);
            return track;
        }

        /// <summary>The helicopter (tag Enemy) with its turret aiming at the player and its own guns; it drops mines.</summary>
        static Helicopter Heli()
        {
            var heli = Scene.Add<Helicopter>("Helicopter");
            // Starts 6 above the road centre; the collider is on the helicopter object itself,
            // tagged Enemy.
            heli.transform.position = new Vector3(0f, 6f, 0f);
            heli.gameObject.tag = "Enemy";
            heli.gameObject.AddComponent<Animator>();
            heli.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 3f, 8f);
            var turret = Scene.Add<AIHeliLook>("turret", heli.transform);
            // One F3DFXController, a child of the helicopter, is shared by the helicopter and its
            // turret.
            heli.weaponController = turret.weaponController = Scene.Add<F3DFXController>("guns", heli.transform);
            // Two muzzles 0.5 either side of the turret and 1 ahead; the same array serves as the
            // controller's turret sockets, so both see the same two muzzles.
            heli.muzzles = new[] { Point("muzzle", turret.transform, -0.5f, 0f, 1f), Point("muzzle", turret.transform, 0.5f, 0f, 1f) };
            heli.weaponController.TurretSocket = heli.muzzles;
            turret.heli = heli;
            // The mines it drops and the wreck it leaves come from the registry keys race/Mine and
            // race/HeliWreck.
            heli.mObstacle = EngineHost.Prefab("race/Mine");
            heli.heliDestroyed = EngineHost.Prefab("race/HeliWreck");
            return heli;
        }

        /// <summary>The pickups under MapItemManager, in MapItem's numbering (bomb, health, boost, diamond, ammo).</summary>
        static void Items(Component[] top)
        {
            var items = Scene.Add<MapItemManager>("MapItemManager");
            // The array order gives each pickup its itemID: bomb 0, health 1, boost 2, diamond 3,
            // ammo 4; each name is also the MapItemManager field the pickup is written to.
            string[] fields = { "itemBomb", "itemHealth", "itemBoost", "itemDiamond", "itemAmmo" };
            // Collects the TechButtons from every scene object, so Build must make its tech
            // buttons before calling Items; every pickup gets this same array.
            var buttons = EngineHost.SceneObjects().Select(g => g.GetComponent<TechButton>()).Where(b => b != null).ToArray();
            for (int id = 0; id < fields.Length; id++)
            {
                var item = Scene.Add<MapItem>(fields[id], items.transform);
                item.itemID = id;
                item.gameObject.tag = "mapItem";
                var box = item.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(2f, 1f, 2f);
                // A 2 by 1 by 2 trigger, so cars pass through while the pickup is told of the
                // overlap.
                box.isTrigger = true;
                item.listTechBtns = buttons;
                item.nucBomb = Scene.Find<NucBomb>();
                Scene.Fill(item);
                Set(items, fields[id], item.gameObject);
                // Each pickup is filled and stored first, then deactivated; the manager keeps the
                // inactive objects.
                item.gameObject.SetActive(false);
            }
        }
    }
}
