/*
 * Loads level entries from a JSON file in StreamingAssets on first access and returns them by
 * 1-based level id. LevelConfigs is the concrete singleton over LevelModel, and it picks levels
 * past the end at random.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class LevelConfigManager<T, C,M> : UnityDoDesSingle<C> where T : class, new() where C: MonoBehaviour where M : GameLevelConfigsBase<T> ,new()
{
    public string filePath
    {
        get { return FileTool.PersistentDataPathFolder + "/LevelData/Data.json"; }
    }


    private M gameLevelConfigs = new M();
    protected M GameLevelConfigs
    {
        get
        {
            // The file is read again whenever the list is empty, not only on the first access.
            if (gameLevelConfigs.Level.Count==0)
            {
                Debug.Log(Application.streamingAssetsPath + "/LevelData/Data.json");
                string json = FileTool.ReadDatas(Application.streamingAssetsPath + "/LevelData/Data.json");
                Debug.Log("读取到的JOSN" + json);
                gameLevelConfigs = Newtonsoft.Json.JsonConvert.DeserializeObject<M>(json); 
            }
           

            return gameLevelConfigs;
        }
        set
        {
            gameLevelConfigs = value;
        }
    }


    public T GetLevel(int levelid)
    {
        // Ids past the end go to RangLevel; id 0 gives index -1 and throws.
        if (levelid > GameLevelConfigs.Level.Count)
        {
            return RangLevel();
        }
        // Id 1 returns Level[0].
        return GameLevelConfigs.Level[levelid - 1];
    }

    public virtual T RangLevel()
    {
        return new T();
    }
}

public class LevelConfigs : LevelConfigManager<LevelModel,LevelConfigs, ThisGameLevelConfigs>
{
    public override LevelModel RangLevel()
    {
        // The integer Random.Range excludes its maximum, so the index runs from 10 to Count-1 and
        // the first ten levels are skipped.
        return GameLevelConfigs.Level[Random.Range(10, GameLevelConfigs.Level.Count)];
    }
}
