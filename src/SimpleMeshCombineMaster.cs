/*
 * Component holding only a flag for whether lightmap UVs should be generated.
 */
using UnityEngine;

public class SimpleMeshCombineMaster : MonoBehaviour
{

    public bool generateLightmapUV = false;
}
