// Stand-in for the mobile store bridge iapManager: billing stand-in; a purchase is asked for and never paid.
using UnityEngine;

public class iapManager : MonoBehaviour
{
    public void launchPurchase(int id)
    {
        Debug.Log("purchase not completed: product " + id);
    }
}
