/*
 * At start, either calls save or, if ES2 has "myInt", logs its int list.
 */
using UnityEngine;

public class TestSaveLoad : MonoBehaviour {

	public bool isSaving = false;

	void Start () 
	{
		if( isSaving )
		{
			save();
		}
		else
		{
			load();
		}
	
	}

	public void save()
	{
	}

	public void load()
	{
		if( ES2.Exists("myInt") )
			Debug.Log( ES2.LoadList<int>("myInt") );
	}
}
