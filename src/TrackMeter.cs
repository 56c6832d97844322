/*
 * Draws the single-player track minimap. Each physics step it maps the player car's z and the
 * current map item's z onto a vertical meter from -210 to 200, and scales world x by 6.666 for the
 * horizontal offset. In multiplayer it enables TrackMeter_Multiplayer on the same object and
 * disables itself. The infinite course (CourseSelected 2) maps only the last 2000 units of the
 * course; other courses map z over the whole course length. The item radar save flag picks between
 * a precise and a vague item icon.
 */
using UnityEngine;

public class TrackMeter : MonoBehaviour
{

    public MapItemManager itemManager;
    public Transform itemIcon_unknown;
    public Transform itemIcon_known;
    /// <summary>
    /// These are the local y ends of the meter. Start sets meterLength to 200 - (-210) = 410.
    /// </summary>
    private float startPos = -210f;
    private float endPos = 200f;
    private float meterLength;
    public Transform playerSprite;
    public Transform opponentSprite0;
    public Transform opponentSprite1;
    public Transform opponentSprite2;
    public Transform opponentSprite3;
    int localOpponentCount = 0;
    public bool showPreciseItemLoc = false;

    // Use this for initialization
    void Start()
    {
        if (StageMaster.current.isMultiplayer)
        {
            // Returns before any setup; disabling this component stops its FixedUpdate from
            // running.
            gameObject.GetComponent<TrackMeter_Multiplayer>().enabled = true;
            this.enabled = false;
            return;
        }

        meterLength = endPos - startPos;
        localOpponentCount = 0;
        // All four opponent icons start hidden.
        resetSprites();

        // With radar on, the exact icon shows the item's x as well; with it off, the vague icon
        // moves only along the meter at x = 0.
        showPreciseItemLoc = SaveDataManager.getItemRadar();
        if (showPreciseItemLoc)
        {
            itemIcon_known.gameObject.SetActive(true);
            itemIcon_unknown.gameObject.SetActive(false);
        }
        else
        {
            itemIcon_known.gameObject.SetActive(false);
            itemIcon_unknown.gameObject.SetActive(true);
        }
    }
    void FixedUpdate()
    {
        if (PlayerCar.instance == null)
        {
            return;
        }

        Vector3 playerPos = PlayerCar.instance.transform.position;

        if (RaceInfo.CourseSelected == 2)
        {//For Infinity

            // For a course length of 5000, z 3000 maps to the bottom (-210) and z 5000 to the top
            // (200). z 4000 gives 0.5, so y = -210 + 410*0.5 = -5.
            float windowStart = RaceInfo.currentCourseLength - 2000;
            float windowEnd = RaceInfo.currentCourseLength;

            //Player Icon
            playerSprite.localPosition = new Vector3(playerPos.x * 6.666f, (startPos + meterLength * getPercentDone(windowStart, windowEnd, playerPos.z)), playerSprite.localPosition.z);


            Transform currentItem = itemManager.getCurrentItem();
            if (currentItem != null)
            {
                if (showPreciseItemLoc)
                {
                    // Item icons reuse the player sprite's local z.
                    itemIcon_known.localPosition = new Vector3(currentItem.position.x * 6.666f, (startPos + meterLength * getPercentDone(windowStart, windowEnd, currentItem.position.z)), playerSprite.localPosition.z);
                }
                else
                {
                    itemIcon_unknown.localPosition = new Vector3(0, (startPos + meterLength * getPercentDone(windowStart, windowEnd, currentItem.position.z)), playerSprite.localPosition.z);
                }
            }
        }
        else
        {
            // Progress here is z divided by the course length, so the course is taken to start at
            // z 0. For example, z 1500 on a 3000 course gives 0.5, which is y = -5.
            playerSprite.localPosition = new Vector3(playerPos.x * 6.666f, (startPos + meterLength * getPercentDone(playerPos.z)), playerSprite.localPosition.z);
            Transform currentItem = itemManager.getCurrentItem();
            if (currentItem != null)
            {
                if (showPreciseItemLoc)
                {
                    itemIcon_known.localPosition = new Vector3(currentItem.position.x * 6.666f, (startPos + meterLength * getPercentDone(currentItem.position.z)), playerSprite.localPosition.z);
                }
                else
                {
                    itemIcon_unknown.localPosition = new Vector3(0, (startPos + meterLength * getPercentDone(currentItem.position.z)), playerSprite.localPosition.z);
                }
            }
        }
    }

    float getPercentDone(float deltaZ)
    {
        return (deltaZ / RaceInfo.currentCourseLength);
    }

    /// <summary>
    /// A linear fraction of CurrentZ between startZ and EndZ. It is not clamped, so positions
    /// outside the window land past the ends of the meter.
    /// </summary>
    float getPercentDone(float startZ, float EndZ, float CurrentZ)
    {
        return (CurrentZ - startZ) / (EndZ - startZ);
    }

    void reActivateOpponentSprite()
    {
        switch (localOpponentCount)
        {
            case 0:
                opponentSprite0.gameObject.SetActive(false);
                opponentSprite1.gameObject.SetActive(false);
                opponentSprite2.gameObject.SetActive(false);
                break;
            case 1:
                opponentSprite0.gameObject.SetActive(true);
                opponentSprite1.gameObject.SetActive(false);
                opponentSprite2.gameObject.SetActive(false);
                break;
            case 2:
                opponentSprite0.gameObject.SetActive(true);
                opponentSprite1.gameObject.SetActive(true);
                opponentSprite2.gameObject.SetActive(false);
                break;
            case 3:
                opponentSprite0.gameObject.SetActive(true);
                opponentSprite1.gameObject.SetActive(true);
                opponentSprite2.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Hides all four opponent icons, including opponentSprite3.
    /// </summary>
    void resetSprites()
    {
        opponentSprite0.gameObject.SetActive(false);
        opponentSprite1.gameObject.SetActive(false);
        opponentSprite2.gameObject.SetActive(false);
        opponentSprite3.gameObject.SetActive(false);
    }
}
