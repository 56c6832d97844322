/*
 * On each physics step, runs the TweenAlpha while the player's HP is below 20 and otherwise stops
 * it with the widget fully transparent; nothing changes while no player state exists.
 */
using UnityEngine;

public class HealthWarning : MonoBehaviour
{
    public TweenAlpha twennAlpha;
    public UIWidget widget;

    private void FixedUpdate()
    {
        if (PlayerCar.state != null)
        {
            if (PlayerCar.state.currentHP < 20f)
            {
                twennAlpha.enabled = true;
            }
            else
            {
                widget.alpha = 0f;
                twennAlpha.enabled = false;
            }
        }
    }
}
