/*
 * When resetTitleScreen is set, Awake fades the single-player and garage panels to zero alpha and
 * activates the title panel.
 */
using UnityEngine;

public class TitleScreenHelper : MonoBehaviour
{

    public bool resetTitleScreen = false;
    public UIPanel singlePlayer;
    public UIPanel garage;
    public UIPanel title;

    void Awake()
    {
        if (!resetTitleScreen)
        {
            return;
        }
        singlePlayer.alpha = 0;
        garage.alpha = 0;
        title.gameObject.SetActive(true);
    }
}
