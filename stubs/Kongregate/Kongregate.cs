// Stand-in for the Kongregate API wrapper: billing and sign-in stand-in; nobody is signed in and no purchase is ever paid.
using System.Collections.Generic;
using UnityEngine;

public static class Kongregate
{
    /// <summary>False: there is no sign-in service here (a test may set it to reach the purchase request).</summary>
    public static bool isConnected;
    /// <summary>The item identifiers asked for, in order; none is ever paid.</summary>
    public static readonly List<string> purchaseRequests = new List<string>();
    public static int signInRequests;

    public static void PurchaseItem(string identifier)
    {
        purchaseRequests.Add(identifier);
        Debug.Log("Kongregate purchase not completed: " + identifier);
    }

    public static void ShowSignIn()
    {
        signInRequests++;
        Debug.Log("Kongregate sign-in is not available");
    }
}
