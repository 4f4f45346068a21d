// Stand-in for UGUI MiniMap: the map's target and the items with icons on it.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool inmediate)
    {
        Debug.Log("MiniMap: removed icon of " + gameObject.name);
        Destroy(this);
    }
}
