/*
 * Holds only a radius value for other components to read.
 */
using UnityEngine;

public class ShockWave : MonoBehaviour 
{
    public float radius;
}
