/*
 * Plays this object's UIPlayTween forward to show the panel and in reverse to hide it, either from
 * the J and K keys or from callers of onEnter and onExit; with enterStart set, it shows itself one
 * second after it starts.
 */
using UnityEngine;
using System.Collections;

public class ScorePanPlayer : MonoBehaviour
{
    public bool enterStart;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
        if (enterStart)
        {
            onEnter();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.J))
        {
            onEnter();
        }
        else if (Input.GetKeyDown(KeyCode.K))
        {
            onExit();
        }
    }

	public void onEnter()
    {
        GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
        GetComponent<UIPlayTween>().Play(true);
    }

    public void onExit()
    {
        GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
        GetComponent<UIPlayTween>().Play(true);
    }
  
}
