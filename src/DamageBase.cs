/*
 * Holds inspector-set damage amounts, an effect prefab, target tags and a hidden owner reference.
 */
using UnityEngine;

public class DamageBase : MonoBehaviour
{
    public int Damage = 20;
    public GameObject Effect;
    public string[] TargetTag = new string[] { "Enemy", "police", "car" };
    [HideInInspector]
    public GameObject Owner;
	
	public float stun;
	public float dmg;
}
