/*
 * Drives a car's particle effects and effect objects from its AI_CarState every physics step, once
 * init has supplied the state. Each block of doPlayer reads a few state flags and currentSpeed and
 * sets one group of effects. Start speeds, lifetimes and rates are linear in currentSpeed and are
 * recomputed each step. Most looping effects are started only when not already playing, so they
 * are not restarted every step.
 */
using System;
using UnityEngine;

public class AI_ParticleController : MonoBehaviour
{
    public AI_CarState state;
    public ParticleSystem highSpeedDust;
    public ParticleSystem flyingDust;
    public ParticleSystem[] tailLight;
    public ParticleSystem shieldHit;
    public ParticleSystem redWaveAura;
    public ParticleSystem redWave;
    public ParticleSystem redWaveSpark1;
    public ParticleSystem redWaveSpark2;
    public ParticleSystem taigateWave;
    public ParticleSystem speedparticleA;
    public ParticleSystem speedparticleB;
    public ParticleSystem flameScroll;
    public GameObject shield;
    public ParticleSystem nitroLightning;
    public ParticleSystem nitroWaveA;
    public ParticleSystem nitroWaveB;
    public ParticleSystem nitroWaveC;
    public ParticleSystem nitroWindA;
    public ParticleSystem nitroWindB;
    public ParticleSystem nitroBoosterA;
    public ParticleSystem nitroBoosterB;
    public ParticleSystem nitroCoreA;
    public ParticleSystem nitroCoreB;
    public GameObject nitroTrailSourceA;
    public GameObject nitroTrailSourceB;
    public GameObject rimSpark;
    public GameObject turboBooster;
    public ParticleSystem[] list_rimsparkParticle;
    public ParticleSystem sparkFront;
    public ParticleSystem dmgSmoke;
    public GameObject dmgFire;
    /// <summary>
    /// Last shield state seen, so the shield is toggled only when that state changes.
    /// </summary>
    private bool wasShielded;
    private bool tempIsRim = true;
    public GameObject FX_ShieldBreak;
    private float lightningRate;

    /// <summary>
    /// Needs nitroLightning assigned, since its emission rate is read here.
    /// </summary>
    public void init(AI_CarState s)
    {
        this.state = s;
        // The lightning's own rate, given back whenever nitro starts after it was zeroed.
        this.lightningRate = this.nitroLightning.emissionRate;
        return;
    }

    private void FixedUpdate()
    {
        if (this.state != null)
        {
            this.doPlayer();
        }
        return;
    }

    public void playSparkFront()
    {
        this.sparkFront.Play();
        return;
    }
    public void doPlayer()
    {
        var currentSpeed = state.currentSpeed;
        // From 67 up, the dust's start speed is negative and grows with speed: about -39 at 67 and
        // -60.5 at 100.
        if (currentSpeed >= 67f)
        {
            if (!highSpeedDust.isPlaying)
            {
                this.highSpeedDust.Play();
            }
            this.highSpeedDust.startSpeed = (currentSpeed * -0.65217f) + 4.69565f;
        }
        else if (highSpeedDust.isPlaying)
        {
            this.highSpeedDust.Stop();
        }
        // Flying dust shows only when airborne and at least 3 high on y.
        if (state.isGrounded || state.pos.y < 3f)
        {
            this.flyingDust.Stop();
        }
        else if (!this.flyingDust.isPlaying)
        {
            this.flyingDust.Play();
        }
        for (int i = 0; i < tailLight.Length; i++)
        {
            // Under 5 the tail light trails are still; otherwise start speed is 2 minus 0.8 times
            // speed, so -2 at 5 and -38 at 50.
            if (currentSpeed < 5f)
            {
                this.tailLight[i].startSpeed = 0f;
            }
            else
            {
                this.tailLight[i].startSpeed = currentSpeed * -0.8f + 2f;
            }
        }
        // Streaks need ground contact and speed above 20. Just above 20, streak A has lifetime
        // 0.31, speed 8.4 and rate 17.6; at 80.5 these are 0.19, 24.7 and 42.1.
        if (currentSpeed > 20f && state.isGrounded)
        {
            this.speedparticleA.startLifetime = (currentSpeed * -0.002027f) + 0.3527f;
            this.speedparticleA.startSpeed = (currentSpeed * 0.27027f) + 2.97297f;
            this.speedparticleA.emissionRate = (currentSpeed * 0.4054f) + 9.459459f;
            // From 80.5 streak B and the flame scroll join. B's speed and rate are 20 at that
            // threshold and 40 at 100, while its lifetime falls from 0.2 to 0.1.
            if (currentSpeed >= 80.5f)
            {
                this.speedparticleB.startLifetime = (currentSpeed * -0.005128f) + 0.6128205f;
                this.speedparticleB.startSpeed = (currentSpeed * 1.02564f) + -62.5641f;
                this.speedparticleB.emissionRate = (currentSpeed * 1.02564f) + -62.5641f;
                if (!this.flameScroll.isPlaying)
                {
                    this.flameScroll.Play(true);
                }
            }
            else
            {
                this.speedparticleB.emissionRate = 0f;
                if (this.flameScroll.isPlaying)
                {
                    this.flameScroll.Stop(true);
                }
            }
        }
        else
        {
            this.speedparticleA.emissionRate = 0f;
            this.speedparticleB.emissionRate = 0f;
            if (this.flameScroll.isPlaying)
            {
                this.flameScroll.Stop(true);
            }
        }
        // Wave speed shared by the red and tailgate waves is 0.935 times speed minus 18: 75.5 at
        // 100 and 19.4 at 40.
        float waveSpeed = (currentSpeed * 0.935f) - 18f;
        // The red wave set starts together only when the wave is idle; its speed updates every
        // step.
        if ((state.isInCharge || state.isInvinceable) && state.isGrounded)
        {
            this.redWave.startSpeed = waveSpeed;
            if (!this.redWave.isPlaying)
            {
                this.redWave.Play();
                this.redWaveAura.Play();
                this.redWaveSpark1.Play();
                this.redWaveSpark2.Play();
                this.redWave.Play();
                this.redWaveSpark1.Play();
                this.redWaveSpark2.Play();
            }
        }
        else
        {
            this.redWave.Stop();
            this.redWaveAura.Stop();
            this.redWaveSpark1.Stop();
            this.redWaveSpark2.Stop();
        }
        // Nitro on the ground restores the saved lightning rate and plays lightning and boosters.
        // The tailgate wave starts here only if not charging, though its speed is always set.
        if (state.isInNitro && state.isGrounded)
        {
            if (!this.taigateWave.isPlaying && !state.isInCharge)
            {
                this.taigateWave.Play();
            }
            this.taigateWave.startSpeed = waveSpeed;
            this.nitroTrailSourceA.SetActive(true);
            this.nitroTrailSourceB.SetActive(true);
            this.nitroLightning.emissionRate = this.lightningRate;
            this.nitroLightning.Play();
            this.nitroBoosterA.Play();
            this.nitroBoosterB.Play();
        }
        else
        {
            this.nitroTrailSourceA.SetActive(false);
            this.nitroTrailSourceB.SetActive(false);
            this.nitroLightning.Stop();
            this.nitroBoosterA.Stop();
            this.nitroBoosterB.Stop();
            this.nitroLightning.emissionRate = 0f;
            // Without nitro, the tailgate wave still plays while isFollowing holds on the ground;
            // AI_RayCaster sets that flag from its forward rays.
            if (state.isFollowing && state.isGrounded)
            {
                if (!this.taigateWave.isPlaying)
                {
                    this.taigateWave.Play();
                }
                this.taigateWave.startSpeed = waveSpeed;
            }
            else
            {
                this.taigateWave.Stop();
            }
        }
        if (state.isGrounded)
        {
            this.turboBooster.SetActive(state.isInTurbo);
        }
        else
        {
            this.turboBooster.SetActive(false);
        }
        // Element 0 stands for the whole rim spark array when starting or stopping, and the speed
        // writes need at least four elements. Speed is 15 minus current speed, e.g. -45 at 60.
        if (state.isSpiked)
        {
            tempIsRim = state.isSpiked;
            if (!this.list_rimsparkParticle[0].isPlaying)
            {
                for (var i = 0; i < list_rimsparkParticle.Length; i++)
                {
                    this.list_rimsparkParticle[i].Play();
                }
            }
            var rimSparkSpeed = -currentSpeed + 15f;
            this.list_rimsparkParticle[0].startSpeed = rimSparkSpeed;
            this.list_rimsparkParticle[1].startSpeed = rimSparkSpeed;
            this.list_rimsparkParticle[2].startSpeed = rimSparkSpeed;
            this.list_rimsparkParticle[3].startSpeed = rimSparkSpeed;
        }
        else if (this.list_rimsparkParticle[0].isPlaying)
        {
            for (int j = 0; j < this.list_rimsparkParticle.Length; j++)
            {
                this.list_rimsparkParticle[j].Stop();
            }
        }
        // When the shield turns off, a break effect spawns at its position. It is parented to the
        // shield's parent, so it stays with the car while the shield is hidden.
        if (state.isShielded != wasShielded)
        {
            wasShielded = state.isShielded;
            this.shield.SetActive(wasShielded);
            if (!shield.activeSelf)
            {
                var fxShieldBreak = ((GameObject)UnityEngine.Object.Instantiate(FX_ShieldBreak, shield.transform.position, FX_ShieldBreak.transform.rotation));
                fxShieldBreak.transform.parent = shield.transform.parent;
            }
        }
        // Below half HP, smoke rises as HP falls: rate 10 at half and 50 at a fifth, capped at 50
        // below that. Fire shows at zero HP and hides again only once HP is back to half.
        if (state.currentHP < state.maxHP / 2f){
            var smokeRate = ((-133.33f * state.currentHP / state.maxHP) + 76.667f);
            this.dmgSmoke.emissionRate = smokeRate > 50 ? 50 : smokeRate;
            if (state.currentHP <= 0){
                dmgFire.SetActive(true);
            }
        }else{
            dmgSmoke.emissionRate = 0f;
            if (dmgFire.activeSelf)
            {
                dmgFire.SetActive(false);
            }
        }
        return;
    }
}
