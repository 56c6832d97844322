/*
 * On mobile platforms only, asks a server for the lowest playable version when the object starts.
 * If that number exceeds RaceInfo.GameVersion, the TrialOver blocker shows an outdated-version
 * prompt with a store search link. Start calls CheckLicense, which launches the
 * checkBaseVersionToPlay coroutine.
 */
using System.Collections;
using UnityEngine;

public class GenuinCheck : MonoBehaviour
{
    public TrialOver gameblocker;
    private void Start()
    {
        CheckLicense();
    }

    private void CheckLicense()
    {
        if (PlatformInfo.isMobile)
        {
            StartCoroutine(checkBaseVersionToPlay("http://www.konamobile.com/rushhour/baseVersion.php"));
        }
    }

    private IEnumerator checkBaseVersionToPlay(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // A network error is only logged, and play continues.
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("no error");
            string returnText = www.text;
            int baseVersion = 0;
            // A body that is not a plain integer is ignored. Only a parsed number above the
            // build's version, such as 12 against 11, raises the blocker.
            if (int.TryParse(returnText, out baseVersion))
            {
                if (baseVersion > RaceInfo.GameVersion)
                {
                    gameblocker.setUp("Current version is outdated,\ntap here to get the newer version.", "market://search?q=Torlafen Mobile");
                }
            }
        }
        else
        {
            Debug.Log("cannot find baseversion php");
        }
    }
}
