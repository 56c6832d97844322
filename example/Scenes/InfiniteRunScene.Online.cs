// The online race's parts: PhotonMain with its network view on the scene's "PhotonMain" object (the online rules
// switch it on), and the network prefabs it spawns: "_Player" (the player car) and "AIPlayer_photon" (a rival the
// master client drives). On another player's side each copy drives as an OpponentCar (PhotoCarInit switches it on).
using UnityEngine;

namespace Example
{
    public static partial class InfiniteRunScene
    {
        public static void RegisterOnline()
        {
            EngineHost.RegisterPrefab("_Player", () =>
            {
                PlayerCar car = Player();
                car.isMultiplayer = true;
                // A prefab holds only its own parts: its guns, which its copy fires and its back-gun turrets follow.
                var guns = car.gameObject.AddComponent<F3DFXController>();
                foreach (TargetFollower turret in car.backGunFollowers) turret.gunController = guns;
                return Networked(car, guns);
            });
            EngineHost.RegisterPrefab("AIPlayer_photon", () =>
            {
                var ai = Rival().GetComponent<AI_Player>();
                ai.enabled = false;
                return Networked(ai, ai.f3dController);
            });
        }

        /// <summary>The racer's network view, PhotoCarInit, and the OpponentCar (off) holding the racer's own parts.</summary>
        static GameObject Networked(MonoBehaviour racer, F3DFXController guns)
        {
            racer.gameObject.AddComponent<PhotonView>();
            racer.gameObject.AddComponent<PhotoCarInit>();
            var copy = racer.gameObject.AddComponent<OpponentCar>();
            copy.enabled = false;
            foreach (string part in new[] { "shadow", "carEffect", "BackGun", "MainGun", "mainGunMuzzle", "backGunMuzzle", "ShellMainGun",
                "ShellBackGun", "backGunFollowers", "repairAffect", "shockAffect" })
                Set(copy, part, racer.GetType().GetField(part).GetValue(racer));
            copy.weapon = (WeaponLauncher)racer.GetType().GetField("launcher").GetValue(racer);
            copy.RocketLauncher = copy.weapon.gameObject;
            copy.f3dController = guns;
            return racer.gameObject;
        }

        static partial void FinishOnline()
        {
            var stage = Scene.Find<StageMaster>();
            stage.autoDetermineMultiplayerMode = true;
            stage.photonMain.AddComponent<PhotonView>();
            var main = stage.photonMain.AddComponent<PhotonMain>();
            main.nucBomb = Scene.Find<NucBomb>();
            main.isGenerateNPC = true;
            // The online track meter's icons of the other racers.
            foreach (Transform mini in Scene.Find<TrackMeter_Multiplayer>().opponentMiniCars) mini.gameObject.AddComponent<UISprite>().spriteName = "rival";
        }
    }
}
