// follows the lead AI car along the track, so no out of direct frustum culling pop will happen.
using UnityEngine;

public class FollowState : MonoBehaviour
{

    public static FollowState instance;
    public AI_CarState state;
    public Vector3 pos0, pos1;
    /// <summary>
    /// Following starts only after 12 seconds have run down, counted once a lead car is found.
    /// </summary>
    float cooldown = 12;
    float speedCooldown = 10;
    float camSpeed = 20;

    void Awake()
    {
        instance = this;
        // instance is set before the object is disabled, so other code can reach and enable it.
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        // Every 10 seconds camSpeed is resampled as the AI speed minus 10, for example 80 gives
        // 70.
        speedCooldown -= Time.deltaTime;
        if (speedCooldown < 0)
        {
            speedCooldown = 10;
            if (state != null)
            {
                camSpeed = state.currentSpeed - 10f;
            }
        }
        if (state == null)
        {
            // state stays null until listAIPlayer has entries, so the lookup is retried every
            // frame.
            findState();
        }
        if (state != null)
        {
            cooldown -= Time.deltaTime;
            if (cooldown > 0)
            {
                return;
            }
            // The helper snaps to 5 units behind the car at x 0, y 8 when the car is more than 60
            // ahead or 30 behind. For example, with the car at z 200 and the helper at 130, it
            // moves to 195.
            if (state.pos.z > transform.position.z + 60)
            {
                transform.position = new Vector3(0, 8, (state.pos.z - 5));
            }
            if (state.pos.z < transform.position.z - 30)
            {
                transform.position = new Vector3(0, 8, (state.pos.z - 5));
                speedCooldown = 10;
                camSpeed = state.currentSpeed - 10f;
            }
            // Otherwise it advances camSpeed units per second along z.
            transform.position += Vector3.forward * Time.deltaTime * camSpeed;
        }
    }

    public void findState()
    {
        if (StageMaster.current.listAIPlayer != null && StageMaster.current.listAIPlayer.Count > 0)
        {
            // Only the first AI in the list is followed.
            state = StageMaster.current.listAIPlayer[0];
        }
    }
}
