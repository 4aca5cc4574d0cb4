/*
 * Reads the "levels" array of the levels/alevels resource into a static list of level models,
 * keeping file order. Each model fills its own fields from JSON keys with defaults. The storage
 * then sets ReqLevel, so the first level requires none and each later level requires the name of
 * the level before it.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ALevelModel
{
    public string Name;
    public string Prefab;

    public int Star1;
    public int Star2;
    public int Star3;

    public int ReqStars;
    public string ReqLevel;

    public string Reward;
    public int RewardVal;

    public List<ObstacleData> Blocks = new List<ObstacleData>();

    public void Load(utils.JSONNode data)
    {
        Name = data.GetKey("name", "");
        Star1 = data.GetInt("star1", 0);
        // Missing star thresholds default to 0, 1 and 2.
        Star2 = data.GetInt("star2", 1);
        Star3 = data.GetInt("star3", 2);
        Prefab = data.GetKey("prefab", "");
        ReqStars = data.GetInt("req_stars", 0);
        Reward = data.GetKey("reward", "");
        RewardVal = data.GetInt("reward_val", 0);
    }
}

internal static class ALevelStorage
{
    public static List<ALevelModel> Levels = new List<ALevelModel>();

    public static void Load()
    {
        var levels = utils.JSON.Parse(Resources.Load<TextAsset>("levels/alevels").text)["levels"].AsArray;
        for (var i = 0; i < levels.Count; ++i)
        {
            var model = new ALevelModel();
            model.Load(levels[i]);
            // Levels[i - 1] is the previous JSON entry only while Levels starts empty, because
            // Load appends to whatever the list already holds.
            model.ReqLevel = i > 0 ? Levels[i - 1].Name : "";
            Levels.Add(model);
        }
    }
}
