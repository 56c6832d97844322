/*
 * Turns a roadblock into a burning, exploding physics object.
 */
using UnityEngine;

public class Roadblock : MonoBehaviour {

	public GameObject fx_fire;
    void Start()
    {
    }
	
	public void hitFromBehind()
	{
		
		Debug.Log("add to car wrecked");
		// The script is removed so the block stops acting as a roadblock; the object is removed
		// eight seconds later.
		Destroy(this);
		Destroy(gameObject,8);
		fx_fire.SetActive(true);
		GetComponent<Rigidbody>().constraints=RigidbodyConstraints.None;
		GetComponent<Rigidbody>().velocity=new Vector3(Random.Range(-5,5),5,PlayerCar.globalSpeed);
		GetComponent<Rigidbody>().AddExplosionForce(1500,new Vector3(transform.position.x-0.2f, -2, transform.position.z-1),500);
	}
}
