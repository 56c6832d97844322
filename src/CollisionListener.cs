/*
 * When the player car is not grounded, each collision spawns a spark at every contact point,
 * parented here, and plays a quiet pooled impact sound.
 */
using UnityEngine;

public class CollisionListener : MonoBehaviour {
	public GameObject spark;
    public ParticleSystem impactGroundSmoke;
    public Vector3 posFix;
    private void OnCollisionEnter(Collision collision) {

        if (!PlayerCar.state.isGrounded) {
            foreach (ContactPoint contact in collision.contacts) {
                generateSpark(contact.point);
            }
            // Integer Random.Range excludes its upper bound, so an entry from 58 to 62 is picked.
            AudioSource sound = F3DPool.instance.SpawnAudio(F3DPool.instance.audioPoolItems[Random.Range(58, 63)], transform.position, null);
            if (sound != null) {
                sound.volume = .25f;
                sound.Play();

                // Smoke needs a spawned sound, a hit on the object named road_new and no smoke
                // already playing; it moves to the first contact plus posFix.
                if (collision.collider.name.Equals("road_new"))
                    if (impactGroundSmoke != null && !impactGroundSmoke.isPlaying) {
                        impactGroundSmoke.transform.position = collision.contacts[0].point + posFix;
                        impactGroundSmoke.transform.rotation = Quaternion.identity;
                        impactGroundSmoke.Play();
                    }
            }


        }
    }
	
	private void generateSpark(Vector3 pos){
		GameObject sparkObj = (GameObject)Object.Instantiate(spark, pos, spark.transform.rotation);
		sparkObj.transform.parent = transform;
	}
	
	
}
