/*
 * One level's fruit layout as a list of int arrays, read from the level JSON.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelModel
{
    public List<int[]> fruitsTemp;
}
