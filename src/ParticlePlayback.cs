/*
 * Plays the attached particle system when K is pressed and stops it on L.
 */
using UnityEngine;

public class ParticlePlayback : MonoBehaviour
{
	private ParticleSystem particles;
	
	void Start()
	{
		particles = GetComponent<ParticleSystem>();
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.K))
		{
			particles.Play();
		}
		
		if(Input.GetKeyDown(KeyCode.L))
		{
			particles.Stop();
		}
	}
}
