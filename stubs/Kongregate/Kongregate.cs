// Stand-in for the Kongregate API wrapper: billing and sign-in stand-in; nobody is signed in and no purchase is ever paid.
using UnityEngine;

public static class Kongregate
{
    /// <summary>False: there is no sign-in service here.</summary>
    public static bool isConnected { get { return false; } }

    public static void PurchaseItem(string identifier)
    {
        Debug.Log("Kongregate purchase not completed: " + identifier);
    }

    public static void ShowSignIn()
    {
        Debug.Log("Kongregate sign-in is not available");
    }
}
