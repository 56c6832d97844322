/*
 * Routes incoming damage by role: the player car, opponent cars and helicopters each react
 * differently, and anything else loses hit points until it is destroyed. Player hits above 80
 * trigger the landmine response; weaker hits only wear down an active shield. Opponent hits flash
 * a shield or, above 80, send the car flying. An opponent's owner must be set, through initiate or
 * the inspector, before it takes damage.
 */
using UnityEngine;

public class DamageManager : MonoBehaviour
{
    public AudioClip[] HitSound;
    public GameObject Effect;
    public bool isPlayer;
    public bool isOpponent;
    public OpponentCar owner;

    public bool isHeli;
    public ParticleSystem shieldFlash;
    
    /// <summary>
    /// Starts at 100, so five hits of 20 bring it to 0 and call Dead.
    /// </summary>
    int HP = 100;

    public void initiate(OpponentCar owner_){
        owner = owner_;
    }

	public void ApplyDamage(int damage)
	{
        if(isPlayer){
            Debug.Log("call damage manager");
            if(damage > 80){
                PlayerCar.instance.onLandmine();
            }else{
                if(PlayerCar.state.isShielded){
                    PlayerCar.instance.damageShield(1);
                }
            }
            return;
        }

        // Opponents do not return here, so after the shield or flying reaction they still lose HP
        // below.
        if(isOpponent){
            if(owner.state.isShielded){
                playShieldHit();
            }else{
                if(damage > 80){
                    owner.sendFlying();
                }
            }
        }
        

        if (isHeli)
        {
           
            print("apply damage");
            gameObject.SendMessage("getHit");
            return;
        }


        // Hits after HP has dropped to zero or below are ignored.
        if (HP <= 0)
            return;

		if (HitSound.Length > 0)
		{

            AudioSource.PlayClipAtPoint(HitSound[Random.Range(0, HitSound.Length)], transform.position);
		}

		HP -= damage;

		if (HP <= 0)
		{
            Dead();
		}
	}

	/// <summary>
	/// Player and helicopter objects are never destroyed here; others spawn Effect at their
	/// position and rotation, then are removed.
	/// </summary>
	void Dead()
	{
        if (isPlayer || isHeli)
            return;

		if (Effect)
		{
			Instantiate(Effect, transform.position, transform.rotation);
		}

		Destroy(gameObject);


        
	}

    public void playShieldHit(){
        if(shieldFlash != null){
            shieldFlash.Play();
        }

        // Shield-hit audio comes from the shared pool and is given the player car's transform.
        AudioSource hit = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[(int)AudioClipList.ASLRCLIP.SHIELD_HIT], transform.position, PlayerCar.instance.transform);
        if(hit != null){
            hit.Play();
        }
    }
}
