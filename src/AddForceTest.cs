/*
 * Gives the attached Rigidbody a single forward push of 1000 at Start.
 */
using UnityEngine;

public class AddForceTest : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Rigidbody>().AddForce(Vector3.forward * 1000);
    }

    private void Update()
    {
    }
}
