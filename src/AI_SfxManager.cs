/*
 * Adds three AudioSources to this object in Start, one each for the repair, spike and charge
 * weapon clips, all with spatialBlend 0.8, and plays one on each request. The play methods rely on
 * Start having run, since the sources are created there.
 */
using UnityEngine;

public class AI_SfxManager : MonoBehaviour
{
    public AudioClip spikeSound;
    public AudioClip chargeWeapnSound;
    public AudioClip repairSound;
    private AudioSource sourceRepair;
    private AudioSource sourceSpikeActivate;
    private AudioSource sourceChargeWeaponActivate;

    private void Start()
    {
        sourceRepair = base.gameObject.AddComponent<AudioSource>();
        sourceRepair.clip = this.repairSound;
        sourceRepair.loop = false;
        sourceRepair.spatialBlend = 0.8f;
        sourceSpikeActivate = base.gameObject.AddComponent<AudioSource>();
        sourceSpikeActivate.playOnAwake = false;
        sourceSpikeActivate.clip = this.spikeSound;
        sourceSpikeActivate.volume = 1f;
        sourceSpikeActivate.spatialBlend = 0.8f;
        sourceChargeWeaponActivate = base.gameObject.AddComponent<AudioSource>();
        sourceChargeWeaponActivate.playOnAwake = false;
        sourceChargeWeaponActivate.clip = this.chargeWeapnSound;
        sourceChargeWeaponActivate.volume = 1f;
        sourceChargeWeaponActivate.spatialBlend = 0.8f;

    }

    public void playRepairSFX()
    {
        sourceRepair.Play();
    }

    public void playSpikeActive()
    {
        sourceSpikeActivate.Play();
    }

    public void playChargeWeaponActive()
    {
        this.sourceChargeWeaponActivate.Play();
    }

}
