/*
 * Parses params/game into one model. The model holds price and reward arrays, task parameters
 * keyed by type, survival waves, bonuses and achievement parameters. Load fills everything in one
 * pass and is meant to run once. Tasks.Add throws on a type already present, and each list
 * appends.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rewards is requested with Values.Length as the last argument, tying its size to that of Values.
/// </summary>
class TaskParam
{
    public TaskType Type;
    public int[] Values;
    public int[] Rewards;
    public string MinLevel;
}

/// <summary>
/// Enemy counts for one survival wave, one per difficulty.
/// </summary>
class WaveModel
{
    public int EasyCount;
    public int NormalCount;
    public int HardCount;
}

class ParamsModel
{
    public Dictionary<TaskType, TaskParam> Tasks = new Dictionary<TaskType, TaskParam>();
        
    public int[] HelmetPrice;
    public int[] UmbrellaPrice;
    public int[] SuitPrice;
    public int[] StarReward;
    public int[] RibbonPrice;
    public int[] UpgradePrice;

    public int TaskSpeedupPrice;
    private readonly List<BonusModel> _bonuses = new List<BonusModel>();

    public List<WaveModel> Waves = new List<WaveModel>();
    public List<AchieveParam> Achieve = new List<AchieveParam>();

    public void Load()
    {
        var root = utils.JSON.Parse(Resources.Load<TextAsset>("params/game").text);
        HelmetPrice = root.GetIntArray("helmet_price", 10, 3);
        UmbrellaPrice = root.GetIntArray("umbrella_price", 10, 3);
        SuitPrice = root.GetIntArray("suit_price", 10, 3);
        StarReward = root.GetIntArray("star_rewards", 10, 3);
        TaskSpeedupPrice = root.GetInt("task_speedup_price", 300);
        RibbonPrice = root.GetIntArray("ribbon_price", 30, 3);
        UpgradePrice = root.GetIntArray("upgrade_price", 5, 10);

        var tasks = root.GetArray("tasks");
        for (var i = 0; i < tasks.Count; ++i)
        {
            var task = tasks[i];
            var param = new TaskParam();
            param.Type = task.GetEnum("type", TaskType.None);
            param.Values = task.GetIntArray("values", 10, 1);
            param.Rewards = task.GetIntArray("rewards", 1, param.Values.Length);
            param.MinLevel = task.GetKey("minlevel", "");
            // Dictionary.Add throws ArgumentException when two entries share a type. This includes
            // two entries without a type key, which both default to None.
            Tasks.Add(param.Type, param);
        }

        var survive = root.GetArray("survive");
        for (var i = 0; i < survive.Count; ++i)
        {
            // Each survive entry is a positional array of easy, normal and hard counts. For
            // example, [3,1,0] gives 3 easy, 1 normal and 0 hard.
            var ar = survive[i].AsArray;
            var w = new WaveModel();
            w.EasyCount = ar[0].AsInt;
            w.NormalCount = ar[1].AsInt;
            w.HardCount = ar[2].AsInt;
            Waves.Add(w);
        }

        // The survive variable is reused for the bonuses array and then for the achieve array.
        survive = root.GetArray("bonuses");
        for (var i = 0; i < survive.Count; ++i)
        {
            var b = new BonusModel();
            b.Bonus = survive[i].GetEnum("type", BonusType.Any);
            b.Duration = survive[i].GetFloat("duration", 0);
            b.Weight = survive[i].GetInt("weight", 0);
            _bonuses.Add(b);
        }

        survive = root.GetArray("achieve");
        for (var i = 0; i < survive.Count; ++i)
        {
            var task = survive[i];
            var param = new AchieveParam();
            param.Type = task.GetEnum("type", AchieveType.LevelCount);
            param.Values = task.GetIntArray("values", 1, 6);
            param.Rewards = task.GetIntArray("rewards", 1, param.Values.Length);
            Achieve.Add(param);
        }
    }

    public BonusModel GetBonus(BonusType bonus)
    {
        // Returns the first bonus of that type. When none matches, List.Find returns the type's
        // default value.
        return _bonuses.Find((x) => { return x.Bonus == bonus; });
    }

    /// <summary>
    /// Returns the private list itself rather than a copy, so changes made through this IList reach
    /// the model.
    /// </summary>
    public IList<BonusModel> Bonuses { get { return _bonuses; } }
}
