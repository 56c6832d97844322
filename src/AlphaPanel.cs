/*
 * Shows the panel from fully transparent and replays its alpha tween from the start each time;
 * exit just hides it.
 */
using UnityEngine;

public class AlphaPanel : MonoBehaviour
{
    public void onEnter()
    {
        base.gameObject.SetActive(true);
        base.GetComponent<UIPanel>().alpha = 0f;
        var tween = base.GetComponent<TweenAlpha>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public void onExit()
    {
        base.gameObject.SetActive(false);
    }
}
