// item in freeCp, for share twitter and invite friend
using UnityEngine;

public class FreeCpNode : MonoBehaviour
{
    public UIPanel panel;
    public int id;
    public UISprite sprite_complete;

    public UILabel label_name;
    public UILabel label_descr;
    public UISprite bg;

    public UIButton btnStart;
    public UILabel btnStartLabel;

    public UISprite line0;
    public UISprite line1;

    public FacebookHelper fbHelper;
    public PopupPrompt twitterPopup;

    private bool isLocked = false;

    /// <summary>
    /// Saved-flag keys indexed by id: 0 is invite, 1 is share and 2 is tweet, matching the cases in
    /// onClick; FacebookHelper's reward callbacks set the invite and share keys.
    /// </summary>
    public static string[] keys = { "KEY_PROMPT_FACEBOOK_INVITE",
                                      "KEY_PROMPT_FACEBOOK_SHARE",
                                      "KEY_PROMPT_TWITTER"};

    // Use this for initialization
    void Start()
    {
        resetState();
    }

    public void resetState()
    {
        // A set key greys every element to 0.3, shows the complete sprite at alpha 1 and locks the
        // node; an unset key paints the node blue with white labels and hides the sprite with
        // alpha 0.
        if (SaveDataManager.loadBool(keys[id]))
        {
			//button
			var darkness = new Color(0.3f, 0.3f, 0.3f, 1);
			bg.color = darkness;
			label_name.color = darkness;
			label_descr.color = darkness;
			btnStartLabel.color = darkness;
			btnStart.defaultColor = darkness;
			line0.color = darkness;
			line1.color = darkness;
			sprite_complete.color = new Color(0.8f,0.8f,0.8f,1);
            isLocked = true;
        }
        else
        {
			//button
			var blue = new Color(0, 0.67f, 1f, 1);
			bg.color = blue;
			label_name.color = Color.white;
			label_descr.color = Color.white;
			btnStartLabel.color = Color.white;
			btnStart.defaultColor = blue;
			line0.color = blue;
			line1.color = blue;
			sprite_complete.color = new Color(0.8f, 0.8f, 0.8f, 0);
            isLocked = false;
        }
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Keeps the background 150 units narrower than the panel, recomputed every physics step so
        // it follows panel resizes.
        bg.width = (int)panel.width - 150;
    }

    public void onClick()
    {
        // A locked node only shows a message; an id outside 0 to 2 matches no case and does
        // nothing.
        if (isLocked)
        {
			TutorialManager.instance.onErrorMessage("ALREADY DONE FOR THE DAY, TRY AGAIN TOMORROW");
            return;
        }
        
        switch (id)
        {
            //invite
            case 0:
                fbHelper.onInviteForReward();
                break;
            //share
            case 1:
                fbHelper.onFeedButton();
                break;
            //tweet
            case 2:
                twitterPopup.onEnter();
                break;
        }
    }
}
