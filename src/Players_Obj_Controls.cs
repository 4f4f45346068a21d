using UnityEngine;

/// <summary>
/// A vehicle in the gameplay scene and the control group shown while it is driven.
/// </summary>
[System.Serializable]
public class Players_Obj_Controls
{
    public GameObject PlayerOBJ;
    public CanvasGroup PlayerControls;
}
