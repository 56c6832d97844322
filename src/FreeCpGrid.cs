//free cp item grids
using UnityEngine;

public class FreeCpGrid : MonoBehaviour
{
    public FreeCpNode[] listNodes;
    public void updateList()
    {
        for (int i=0;i<listNodes.Length;i++)
        {
            // Each node rereads its saved completion key and recolors itself as locked or open.
            listNodes[i].resetState();
        }
    }
}
