using UnityEngine;

/// <summary>
/// One level as set in the inspector: its objectives in order, items, spawn point, time limit and
/// reward tiers.
/// </summary>
[System.Serializable]
public class LevelData
{
    public GameObject LevelObj;
    public string MainInstructions;
    public Objective[] Objectives;
    public LevelItem[] Items;
    public PlayerSpawn MainPlayer;
    public bool Traffic;

    [Header("Time")]
    public bool IstimeBased;
    public int Minutes;
    public int Seconds;

    [Header("Rewards")]
    public bool GiveReward;
    public LevelRewardTier[] LevelReward;
}

[System.Serializable]
public class Objective
{
    public GameObject FinishPoint;
    public string Instructions;
}

[System.Serializable]
public class LevelItem
{
    public GameObject ItemObj;
    public Transform ItemSpawnPosition;
}

[System.Serializable]
public class PlayerSpawn
{
    public int index;
    public Transform SpawnPosition;
}

/// <summary>
/// Pays its RewardInfo when the whole minutes left lie between MinTime and MaxTime, both inclusive.
/// </summary>
[System.Serializable]
public class LevelRewardTier
{
    public int MinTime;
    public int MaxTime;
    public RewardInfo[] RewardInfo;
}

[System.Serializable]
public class RewardInfo
{
    public int RewardAmount;
    public RewardType reward_type;
}

[System.Serializable]
public class RewardType
{
    public bool coins;
}
