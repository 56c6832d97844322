//an invisible blocker that will block the user from going anywhere during combat.
using UnityEngine;

/// <summary>
/// No logic here; RequireComponent makes Unity add a BoxCollider alongside.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class GameBlocker : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
