/*
 * Shows one randomly chosen model from the list. Integer Random.Range excludes its upper bound, so
 * the index stays in range unless the list is empty.
 */
using UnityEngine;

public class RandomChild : MonoBehaviour
{
	public GameObject[] listCarModel;

	// Use this for initialization
	void Start ()
	{
		// Nothing is hidden first here, so any model that is already active stays on.
		listCarModel[Random.Range(0, listCarModel.Length)].SetActive(true);
	}

	public void activateModelRandom()
	{
		foreach(GameObject model in listCarModel)
		{
			model.SetActive(false);
		}
		
		listCarModel[Random.Range(0, listCarModel.Length)].SetActive(true);
	}
}
