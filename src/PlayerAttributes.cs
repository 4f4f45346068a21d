/*
 * Serializable inspector data for one selectable vehicle: name, price, info text, 0–100 ratings,
 * its object and lock requirement.
 */
using UnityEngine;
using EVP;

[System.Serializable]
public class PlayerAttributes  {


    public string PlayerName;
    public int Price;
    public string Info;
    [Range(0, 100)]
    public int Speed;
    [Range(0, 100)]
    public int Handling;
    [Range(0, 100)]
    public int Power;
    public GameObject PlayerObject;
    public bool Locked;
    public int LevelRequiredToUnlock;
}
