/*
 * Moves a projectile each physics step and destroys it after Lifetime seconds. Without
 * RigidbodyProjectile, velocity is forced along the facing; with it, the projectile turns to face
 * its velocity.
 */
using UnityEngine;

public class MoverBullet : WeaponBase
{
    public int Lifetime;
    public float Speed = 80f;
    public float SpeedMax = 80f;
    public float SpeedMult = 1f;

    void Start()
    {
        Destroy(this.gameObject, Lifetime);
    }

    void FixedUpdate()
    {
        if (!GetComponent<Rigidbody>())
            return;

        if (RigidbodyProjectile == false)
        {
            GetComponent<Rigidbody>().velocity = transform.forward * Speed;
        }
        else
        {
            if (GetComponent<Rigidbody>().velocity.normalized != Vector3.zero)
                transform.forward = GetComponent<Rigidbody>().velocity.normalized;
        }

        // With SpeedMult 1, speed climbs by about one unit per second until it reaches SpeedMax.
        if (Speed < SpeedMax) Speed += SpeedMult * Time.fixedDeltaTime;

        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward * 2, out hit, 1))
        {
        }
    }
}
