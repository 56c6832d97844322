/*
 * The multiplayer track minimap, which draws the player and pooled opponent icons on a vertical
 * meter from -212 to 202. addMiniCar takes the first inactive sprite from opponentMiniCars and
 * wraps it with the opponent's transform and AI_CarState in a MiniCar. FixedUpdate then positions
 * each MiniCar and spins it while airborne. It also toggles the spike, shield and boost children
 * from the car state. Entries whose transform is gone have their sprite hidden and are removed
 * from the list. Infinite stages map a 2000-unit window ending at the course length; other stages
 * map the whole course.
 */
using UnityEngine;

using System.Collections.Generic;
public class TrackMeter_Multiplayer : MonoBehaviour
{

    /// <summary>
    /// Live opponent icons. Only addMiniCar adds to this list, and FixedUpdate removes entries
    /// whose car transform is gone.
    /// </summary>
    List<MiniCar> list_miniCar;

    /// <summary>
    /// Pairs an opponent's world transform and state with its minimap sprite. The sprite's first
    /// three children are read as the spike, shield and boost icons, so sprite prefabs must keep
    /// that child order.
    /// </summary>
    public class MiniCar
    {
        public Transform transform;
        public OpponentCar opponent;
        public Transform sprite;
        public GameObject boost;
        public GameObject spike;
        public GameObject shield;
        public AI_CarState state;

        public MiniCar(Transform _transform, Transform _sprite, AI_CarState sta)
        {
            state = sta;
            transform = _transform;
            opponent = transform.GetComponent<OpponentCar>();
            sprite = _sprite;
            spike = sprite.GetChild(0).gameObject;
            shield = sprite.GetChild(1).gameObject;
            boost = sprite.GetChild(2).gameObject;
            sprite.gameObject.SetActive(true);
        }
    }

    public MapItemManager itemManager;
    public Transform itemIcon_unknown;
    public Transform itemIcon_known;
    /// <summary>
    /// Set in Awake, so the public addMiniCar can be reached through it.
    /// </summary>
    public static TrackMeter_Multiplayer instance;
    private float startPos = -212f;
    private float endPos = 202f;
    private float meterLength;
    public Transform[] opponentMiniCars;
    public Transform playerMiniCar;
    public GameObject playerSpike;
    public GameObject playerShield;
    public GameObject playerBoost;
    int playerLocalHp = 0;
    public bool showPreciseItemLoc = false;

    void Awake()
    {
        // Pooled sprites start inactive, and activeSelf later marks which ones are taken. The list
        // is also created here, so addMiniCar cannot run before Awake.
        for (int i = 0; i < opponentMiniCars.Length; i++)
        {
            opponentMiniCars[i].gameObject.SetActive(false);
        }
        list_miniCar = new List<MiniCar>();
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // meterLength = 202 - (-212) = 414.
        meterLength = endPos - startPos;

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

        if (StageMaster.current.isInfinite)
        {//For Infinity

            // For a course length of 6000, z 4000 maps to -212 and z 6000 to 202.
            float windowStart = RaceInfo.currentCourseLength - 2000;
            float windowEnd = RaceInfo.currentCourseLength;

            //Player Icon
            playerMiniCar.localPosition = new Vector3(playerPos.x * 6.666f, (startPos + meterLength * getPercentDone(windowStart, windowEnd, playerPos.z)), playerMiniCar.localPosition.z);
            // While airborne, the player icon spins 360 degrees per second about z; on the ground
            // its rotation snaps back to identity.
            if (PlayerCar.state.isGrounded == false)
            {
                playerMiniCar.transform.Rotate(Vector3.forward * Time.deltaTime * 360);
            }
            else
            {
                playerMiniCar.transform.rotation = Quaternion.identity;
            }
            playerSpike.SetActive(PlayerCar.state.isSpiked);
            playerShield.SetActive(PlayerCar.state.isShielded);
            // For the player, the boost icon follows invincibility only, while opponents also show
            // it during turbo.
            playerBoost.SetActive(PlayerCar.state.isInvinceable);

            for (int i = 0; i < list_miniCar.Count; i++)
            {
                MiniCar mini = list_miniCar[i];

                // Unity's null check is also true for a destroyed object, so a removed opponent's
                // icon is hidden and its entry dropped.
                if (mini.transform == null)
                {
                    mini.sprite.gameObject.SetActive(false);
                    list_miniCar.Remove(mini);
                    continue;
                }


                // Only opponents strictly inside the window are placed and updated; any outside it
                // fall through to the parking position below.
                if (mini.transform.position.z < windowEnd)
                {
                    if (mini.transform.position.z > windowStart)
                    {
                        if (mini.state.isGrounded == false)
                        {
                            mini.sprite.transform.Rotate(Vector3.forward * Time.deltaTime * 360);
                        }
                        else
                        {
                            mini.sprite.transform.rotation = Quaternion.identity;
                        }
                        mini.sprite.localPosition = new Vector3(mini.transform.position.x * 6.666f,
                            (startPos + meterLength * getPercentDone(windowStart, windowEnd, mini.transform.position.z)),
                            mini.sprite.localPosition.z);

                        mini.spike.SetActive(mini.state.isSpiked);
                        mini.shield.SetActive(mini.state.isShielded);
                        mini.boost.SetActive(mini.state.isInvinceable || mini.state.isInTurbo);
                        continue;
                    }
                }
                // Setting x to -1000 moves the icon off the meter without deactivating it, so its
                // pool slot stays taken.
                mini.sprite.localPosition = new Vector3(-1000f,
                    0f,
                    mini.sprite.localPosition.z);
            }

            Transform currentItem = itemManager.getCurrentItem();
            if (currentItem != null)
            {
                if (showPreciseItemLoc)
                {
                    itemIcon_known.localPosition = new Vector3(currentItem.position.x * 6.666f, (startPos + meterLength * getPercentDone(windowStart, windowEnd, currentItem.position.z)), playerMiniCar.localPosition.z);
                }
                else
                {
                    itemIcon_unknown.localPosition = new Vector3(0, (startPos + meterLength * getPercentDone(windowStart, windowEnd, currentItem.position.z)), playerMiniCar.localPosition.z);
                }
            }
        }
        else
        {
            playerMiniCar.localPosition = new Vector3(playerPos.x * 6.666f, (startPos + meterLength * getPercentDone(playerPos.z)), playerMiniCar.localPosition.z);
            for (int i = 0; i < list_miniCar.Count; i++)
            {
                MiniCar mini = list_miniCar[i];
                if (mini.transform == null)
                {
                    mini.sprite.gameObject.SetActive(false);
                    list_miniCar.Remove(mini);
                    continue;
                }
                // Outside infinite stages, every live opponent is drawn, with no window check.
                if (mini.state.isGrounded == false)
                {
                    mini.sprite.transform.Rotate(Vector3.forward * Time.deltaTime * 360);
                }
                else
                {
                    mini.sprite.transform.rotation = Quaternion.identity;
                }
                mini.sprite.localPosition = new Vector3(mini.transform.position.x * 6.666f,
                    (startPos + meterLength * getPercentDone(mini.transform.position.z)),
                    mini.sprite.localPosition.z);
                mini.spike.SetActive(mini.state.isSpiked);
                mini.shield.SetActive(mini.state.isShielded);
                mini.boost.SetActive(mini.state.isInvinceable || mini.state.isInTurbo);
            }
            Transform currentItem = itemManager.getCurrentItem();
            if (currentItem != null)
            {
                if (showPreciseItemLoc)
                {
                    itemIcon_known.localPosition = new Vector3(currentItem.position.x * 6.666f, (startPos + meterLength * getPercentDone(currentItem.position.z)), playerMiniCar.localPosition.z);
                }
                else
                {
                    itemIcon_unknown.localPosition = new Vector3(0, (startPos + meterLength * getPercentDone(currentItem.position.z)), playerMiniCar.localPosition.z);
                }
            }
        }
    }

    float getPercentDone(float deltaZ)
    {
        // This is a fraction of the whole course. For example, z 1000 on a 4000 course gives 0.25,
        // so y = -212 + 414*0.25 = -108.5.
        return (deltaZ / RaceInfo.currentCourseLength);
    }

    float getPercentDone(float startZ, float EndZ, float CurrentZ)
    {
        return (CurrentZ - startZ) / (EndZ - startZ);
    }

    /// <summary>
    /// A linear search for the first inactive pooled sprite. When all of them are in use, the car
    /// gets no icon and only a log line is written. Calling this twice for one car gives that car
    /// two icons.
    /// </summary>
    public void addMiniCar(Transform _transform, AI_CarState sta)
    {
        Transform mini = null;

        for (int i = 0; i < opponentMiniCars.Length; i++)
        {
            if (!opponentMiniCars[i].gameObject.activeSelf)
            {
                mini = opponentMiniCars[i];
                mini.gameObject.SetActive(true);
                list_miniCar.Add(new MiniCar(_transform, mini, sta));
                return;
            }
        }
        Debug.Log("no free mini car");
        return;
    }

}
