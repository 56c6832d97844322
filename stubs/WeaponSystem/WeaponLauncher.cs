// Stand-in for the weapon package's WeaponLauncher, with the game's shootRocket: a rocket flies to its target, blasts what it reaches and reports the wrecks.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// shootRocket spawns a Rocket at the launcher, turned as the owner and aimed at the given target
/// or else the nearest tagged object ahead of the owner in z, flying at the owner's speed (floored
/// at zero) plus speed. Each frame it steps toward a live target, or else forward. It blows up on a
/// wanted collider within the step, on reaching the target, or when the launcher's lifetime runs
/// out. The blast damages each tagged racer state or receiver in blastRadius once through
/// WeaponHits and counts new wrecks. For a PlayerCar owner, it reports that count to CarInfo and
/// StageMaster.
/// </summary>
public class WeaponLauncher : MonoBehaviour, ICloneState
{
    /// <summary>Rocket speed over the shooter's, flight time before it blows up anyway, blast radius.</summary>
    public float speed = 60f;
    public float lifetime = 4f;
    public float blastRadius = 20f;

    /// <summary>Fires a rocket at the target, or with none at the nearest object ahead tagged with one of targetTags (else straight on).</summary>
    public void shootRocket(string[] targetTags, GameObject target, GameObject owner, float ownerSpeed, float stun, float dmg)
    {
        var go = new GameObject("Rocket");
        go.transform.position = transform.position;
        go.transform.rotation = (owner != null ? owner.transform : transform).rotation;
        Rocket rocket = go.AddComponent<Rocket>();
        rocket.launcher = this;
        rocket.tags = targetTags ?? new string[0];
        rocket.owner = owner;
        rocket.target = target != null ? target : rocket.Nearest();
        rocket.speed = Math.Max(0f, ownerSpeed) + speed;
        rocket.stun = stun;
        rocket.dmg = dmg;
        rocket.born = Time.time;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }

    sealed class Rocket : MonoBehaviour
    {
        internal WeaponLauncher launcher;
        internal string[] tags;
        internal GameObject owner, target;
        internal float speed, stun, dmg, born;
        bool exploded;
        // How the game wrecks each kind of target; racers ("Player") take AI_CarState.takeDamageRockete instead.
        static readonly Dictionary<string, string> wreckMethods = new Dictionary<string, string>
        {
            { "car", "hitByShockWave" }, { "police", "onWreck" }, { "Enemy", "getHit" }, { "CarBlock", "hitFromBehind" }
        };

        bool Mine(Transform t) { return owner != null && t.IsChildOf(owner.transform); }
        bool Wanted(Collider c) { return tags.Contains(c.gameObject.tag) && !Mine(c.transform); }

        internal GameObject Nearest()
        {
            Vector3 from = transform.position;
            float ahead = owner != null ? owner.transform.position.z : from.z;
            return tags.SelectMany(GameObject.FindGameObjectsWithTag)
                .Where(g => !Mine(g.transform) && g.transform.position.z > ahead)
                .OrderBy(g => (g.transform.position - from).sqrMagnitude).FirstOrDefault();
        }

        void Update()
        {
            Vector3 pos = transform.position;
            bool homing = target != null && target.activeInHierarchy;
            Vector3 dir = homing ? (target.transform.position - pos).normalized : transform.forward;
            if (dir == Vector3.zero) dir = transform.forward;
            float step = speed * Time.deltaTime;
            if (Physics.Raycast(pos, dir, out RaycastHit hit, step) && Wanted(hit.collider)) { Explode(hit.point); return; }
            if (homing && (target.transform.position - pos).magnitude <= step) { Explode(target.transform.position); return; }
            transform.position = pos + dir * step;
            transform.forward = dir;
            if (Time.time - born >= launcher.lifetime) Explode(transform.position);
        }

        // Every target-tagged object in the blast (not the shooter) gets the game's damage once; wrecks are counted for the player's rockets.
        void Explode(Vector3 at)
        {
            if (exploded) return;
            exploded = true;
            Destroy(gameObject);
            string ownerName = owner != null ? owner.name : "";
            var done = new HashSet<object>();
            int wrecks = 0;
            foreach (Collider c in Physics.OverlapSphere(at, launcher.blastRadius).Where(Wanted))
            {
                GameObject go = c.gameObject;
                switch (go.tag)
                {
                    case "Player":
                        object state = WeaponHits.State(go);
                        if (state == null || !done.Add(state)) break;
                        bool wasDead = WeaponHits.Field(state, "isDead") is true;
                        WeaponHits.CallOn(state, "takeDamageRockete", ownerName, dmg, stun);
                        if (!wasDead && WeaponHits.Field(state, "isDead") is true) wrecks++;
                        break;
                    default:
                        if (!wreckMethods.TryGetValue(go.tag, out string method)) break;
                        GameObject hit = WeaponHits.Receiver(go, method, 0);
                        if (hit == null || !done.Add(hit)) break;
                        if (go.tag == "Enemy" ? hit.activeSelf : WeaponHits.Call(hit, "isWrecked") is false) wrecks++;
                        WeaponHits.Call(hit, method);
                        break;
                }
            }
            if (owner != null && WeaponHits.Is(owner.transform, "PlayerCar")) Report(owner.GetComponent("PlayerCar").GetType().Assembly, wrecks);
        }

        // StageMaster.onRocketExplode(count) and the best count with one rocket (CarInfo.maxCarwreckWithOneRocket).
        static void Report(System.Reflection.Assembly game, int wrecks)
        {
            var best = game.GetType("CarInfo")?.GetField("maxCarwreckWithOneRocket");
            if (best != null && wrecks > (int)best.GetValue(null)) best.SetValue(null, wrecks);
            Type master = game.GetType("StageMaster");
            if (master != null && FindObjectOfType(master) is Component stage)
                stage.SendMessage("onRocketExplode", wrecks, SendMessageOptions.DontRequireReceiver);
        }
    }
}
