/*
 * Serializable list of level entries; ThisGameLevelConfigs uses LevelModel as the entry type.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameLevelConfigsBase<T> where T : new()
{
    public List<T> Level = new List<T>();
}

public class ThisGameLevelConfigs : GameLevelConfigsBase<LevelModel>
{
}
