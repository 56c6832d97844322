/*
 * Fades the menu in from full transparency on enter and fades it back out on exit.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour 
{
    public void onEnter()
    {
        gameObject.SetActive(true);

        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        // Alpha is zeroed before the restart so the fade never begins from a visible panel.
        gameObject.GetComponent<UIPanel>().alpha = 0;
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    public void onExit()
    {
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        // Only reverses the fade; the object stays active.
        ta.PlayReverse();
    }

}
