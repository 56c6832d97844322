/*
 * Shared projectile settings: target tags, hidden owner and target, rigidbody mode and torque
 * configuration.
 */
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    public string[] TargetTag = new string[] { "Enemy", "police", "car" };
    [HideInInspector]
    public GameObject Owner;
    [HideInInspector]
    public GameObject Target;
    public bool RigidbodyProjectile;
    public Vector3 TorqueSpeedAxis;
    public GameObject TorqueObject;
}
