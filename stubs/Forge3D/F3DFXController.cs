// Stand-in for Forge3D's F3DFXController with the game's additions: each shot ray-casts from the current muzzle and calls the game's damage method on what it hits.
using System;
using System.Collections;
using UnityEngine;

public class F3DFXController : MonoBehaviour, ICloneState
{
    /// <summary>The first controller in the scene (the player's); others are reached through the game's own fields.</summary>
    public static F3DFXController instance;

    public Transform[] TurretSocket;
    public ParticleSystem[] ShellParticles;
    public int curSocket;
    public float range = 150f;
    /// <summary>Seconds between two bullets of a Vulcan burst, and the bullets of a burst that Fire starts.</summary>
    public float vulcanRate = 0.1f;
    public int vulcanShots = 20;

    F3DFXType weapon;
    Coroutine burst;

    public bool isShootingVulcan { get; private set; }

    void Awake() { if (instance == null) instance = this; }
    void OnDisable() { Stop(); }

    public void setWeapon(F3DFXType type) { weapon = type; }

    /// <summary>The solo gun fires one shot; the Vulcan a burst of vulcanShots.</summary>
    public void Fire(float dmg, float stun)
    {
        if (weapon == F3DFXType.Vulcan) StartBurst(vulcanShots, 0f, dmg, stun);
        else Shoot(F3DFXType.SoloGun, 0f, dmg, stun);
    }

    /// <summary>A Vulcan burst of the given shots, each turned off the muzzle's aim by up to `accuracy` degrees.</summary>
    public void HeliFire(int shots, float accuracy, float dmg) { StartBurst(shots, accuracy, dmg, 0f); }

    public void Stop()
    {
        if (burst != null) StopCoroutine(burst);
        burst = null;
        isShootingVulcan = false;
        if (ShellParticles != null)
            foreach (ParticleSystem shell in ShellParticles) if (shell != null) shell.Stop();
    }

    void StartBurst(int shots, float spread, float dmg, float stun)
    {
        Stop();
        isShootingVulcan = true;
        burst = StartCoroutine(Burst(shots, spread, dmg, stun));
    }

    IEnumerator Burst(int shots, float spread, float dmg, float stun)
    {
        for (int i = 0; i < shots; i++)
        {
            Shoot(F3DFXType.Vulcan, spread, dmg, stun);
            yield return new WaitForSeconds(vulcanRate);
        }
        isShootingVulcan = false;
        burst = null;
    }

    // One bullet from the current socket (then the next socket's turn): the first collider on its line that is not the shooter's is hit.
    void Shoot(F3DFXType kind, float spread, float dmg, float stun)
    {
        Transform muzzle = transform;
        if (TurretSocket != null && TurretSocket.Length > 0)
        {
            curSocket %= TurretSocket.Length;
            if (TurretSocket[curSocket] != null) muzzle = TurretSocket[curSocket];
            if (ShellParticles != null && curSocket < ShellParticles.Length && ShellParticles[curSocket] != null) ShellParticles[curSocket].Play();
            curSocket = (curSocket + 1) % TurretSocket.Length;
        }
        Transform shooter = WeaponHits.Shooter(muzzle);
        Vector3 dir = muzzle.forward;
        if (spread > 0f) dir = Quaternion.Euler(UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-spread, spread), 0f) * dir;
        Vector3 origin = muzzle.position;
        for (int i = 0; i < 8 && Physics.Raycast(origin, dir, out RaycastHit hit, range); i++)
        {
            if (!hit.collider.transform.IsChildOf(shooter))
            {
                Hit(hit.collider.gameObject, kind, shooter, dmg, stun);
                return;
            }
            origin = hit.point + dir * 0.01f;
        }
    }

    // Police and helicopter bullets hurt racers only; racers' bullets also wreck traffic, police and the helicopter.
    // The player's kills go to the front- and back-gun counters (damageFrontgun/damageBackgun).
    static void Hit(GameObject target, F3DFXType kind, Transform shooter, float dmg, float stun)
    {
        bool police = WeaponHits.Is(shooter, "PoliceCarV2"), enemy = police || WeaponHits.Is(shooter, "Helicopter");
        bool player = WeaponHits.Is(shooter, "PlayerCar");
        string owner = police ? "_police_car" : shooter.name;
        switch (target.tag)
        {
            case "Player":
                if (kind == F3DFXType.SoloGun) WeaponHits.Call(target, "takeDamageBySologun", owner, dmg, stun);
                else WeaponHits.Call(target, "takeDamageByVolcan", owner, dmg);
                break;
            case "car" when !enemy:
                WeaponHits.Call(target, !player ? "hitByShockWave" : kind == F3DFXType.SoloGun ? "damageFrontgun" : "damageBackgun");
                break;
            case "police" when !enemy:
                if (kind == F3DFXType.Vulcan) WeaponHits.Call(target, "takeDamage", Math.Max(1, (int)Math.Round(dmg)));
                else WeaponHits.Call(target, player ? "damageFrontgun" : "onWreck");
                break;
            case "Enemy" when !enemy:
                if (WeaponHits.Call(target, "ApplyDamage", (int)Math.Round(dmg)) == null) WeaponHits.Call(target, "getHit");
                break;
        }
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
