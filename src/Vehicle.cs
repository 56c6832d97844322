using UnityEngine;

/// <summary>
/// Base of the traffic cars (Car).
/// </summary>
public class Vehicle : MonoBehaviour {
}
