/*
 * On start, pushes each direct child that has a Rigidbody with a random force: x within ±Force.x,
 * y within ±Force.y and a fixed Force.z along z, so the pieces scatter apart.
 */
using UnityEngine;

public class HeliExplosion : MonoBehaviour
{
    public Vector3 Force;
    public Transform exploPos;

    void Start()
    {

        for (int i = 0; i < transform.childCount; ++i)
        {
            if (transform.GetChild(i).GetComponent<Rigidbody>() != null)
            {
                transform.GetChild(i).GetComponent<Rigidbody>().AddForce(Random.Range(-Force.x, Force.x), Random.Range(-Force.y, Force.y), Force.z);
            }
        }
    }
}
