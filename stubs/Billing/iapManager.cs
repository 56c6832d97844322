// Stand-in for the mobile store bridge iapManager: billing stand-in; a purchase is asked for and never paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iapManager : MonoBehaviour
{
    /// <summary>The product ids asked for, in order.</summary>
    public static readonly List<int> requests = new List<int>();
    /// <summary>A test's own store: when set, it is called with the id as the store's purchase-completed answer. Nothing else sets it.</summary>
    public static Action<int> testGrant;

    public void launchPurchase(int id)
    {
        requests.Add(id);
        if (testGrant != null) testGrant(id);
        else Debug.Log("purchase not completed: product " + id);
    }
}
