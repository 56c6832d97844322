/*
 * Picks one of two track prefabs from Resources at random and instantiates it under this object.
 * Its child blocks are placed 100 units apart along z. Each child's Cityblock gets a reference
 * back to this object and can call updateBuilding, which moves that block 100 units past the
 * current front.
 */
using UnityEngine;

public class TrackSwaper : MonoBehaviour
{
    public float buildingPos = 200;
    /// <summary>
    /// Holds four blocks. loadTracks indexes this array by child and resetTrackPos moves all four,
    /// so the prefab needs exactly four children.
    /// </summary>
    private Transform[] currentBlocks = new Transform[4];

    void Awake()
    {
        print("Awake");
        loadTracks();
        // The blocks must be loaded before they can be positioned.
        resetTrackPos(0);
    }

    public void resetTrackPos(int posZ)
    {
        // For example, posZ 0 gives buildingPos 200 and blocks at z -100, 0, 100 and 200.
        buildingPos = posZ + 200;
        currentBlocks[0].position = new Vector3(0, 0, buildingPos - 300);
        currentBlocks[1].position = new Vector3(0, 0, buildingPos - 200);
        currentBlocks[2].position = new Vector3(0, 0, buildingPos - 100);
        currentBlocks[3].position = new Vector3(0, 0, buildingPos);
    }


    public void loadTracks()
    {
        string level = string.Empty;
        if (Random.value < 0.5)
        {
            level = "desertTrack";
        }
        else
        {
            level = "cityTrack";
        }

        GameObject building = (GameObject)Instantiate(Resources.Load(level), Vector3.zero, Quaternion.identity);
        building.transform.parent = transform;

        for (int i = 0; i < building.transform.childCount; i++)
        {
            currentBlocks[i] = building.transform.GetChild(i);
            building.transform.GetChild(i).GetComponent<Cityblock>().trackSwaper = this;
        }
    }


    public void updateBuilding(Transform block)
    {
        // buildingPos tracks the farthest block; each call advances it by 100, for example from
        // 200 to 300, and puts the given block there.
        buildingPos += 100;

        block.position = new Vector3(0, 0, buildingPos);
    }



}
