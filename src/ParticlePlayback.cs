using UnityEngine;

public class ParticlePlayback : MonoBehaviour
{
	private ParticleSystem p;
	
	void Start()
	{
		p = GetComponent<ParticleSystem>();
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.K))
		{
			p.Play();
		}
		
		if(Input.GetKeyDown(KeyCode.L))
		{
			p.Stop();
		}
	}
}
