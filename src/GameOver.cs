using UnityEngine;

/// <summary>
/// One reason a level is lost, shown on the reason panel; GameLoose passes its index.
/// </summary>
[System.Serializable]
public class GameOver
{
    public Sprite Icon;
    public string ReasonBased;
}
