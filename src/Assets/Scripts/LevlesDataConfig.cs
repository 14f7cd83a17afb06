/*
 * Asset listing the level prefabs that StartGame picks from by level grade.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
[CreateAssetMenu(menuName = "GameConfigData/LevlesDataConfig")]
public class LevlesDataConfig : ScriptableObject
{
    public List<GameObject> Levels;
}
