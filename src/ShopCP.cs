/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class ShopCP : MonoBehaviour 
{
	void Start () 
    {
	    
	}

    void Update()
    {

    }
}
