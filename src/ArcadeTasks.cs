/*
 * Loads the params/arcade_tasks JSON array into a private static list of task models. Callers read
 * the models by index or pick one at random. Each entry's type, value, reward and level come from
 * JSON keys with defaults.
 */
using System.Collections.Generic;
using UnityEngine;

class ArcadeTaskModel
{
    public ArcadeTaskType Type;
    public int Value;
    public int Reward;
    public string Level;

    public bool IsDodge()
    {
        // Exactly these four types count as dodge tasks.
        return Type == ArcadeTaskType.DodgeScores || Type == ArcadeTaskType.DodgeBike || Type == ArcadeTaskType.DodgeBus ||
               Type == ArcadeTaskType.DodgeCar;
    }
}
static class TasksStorage
{
    private static List<ArcadeTaskModel> _tasks = new List<ArcadeTaskModel>();

    public static void Load()
    {
        var ar = utils.JSON.Parse(Resources.Load<TextAsset>("params/arcade_tasks").text).AsArray;
        for (var i = 0; i < ar.Count; ++i)
        {
            var info = new ArcadeTaskModel();
            // A missing type key yields ArcadeTaskType.None.
            info.Type = ar[i].GetEnum("type", ArcadeTaskType.None);
            info.Value = ar[i].GetInt("value", 0);
            info.Reward = ar[i].GetInt("reward", 0);
            info.Level = ar[i].GetKey("level", "");
            _tasks.Add(info);
        }
    }

    public static ArcadeTaskModel GetRandomTask()
    {
        // The integer overload of Random.Range excludes its upper bound, so the index falls in
        // 0..Count-1. With no tasks loaded it returns 0 and the indexer throws.
        return _tasks[Random.Range(0, _tasks.Count)];
    }

    public static int Count { get { return _tasks.Count; } }

    public static ArcadeTaskModel Get(int idx)
    {
        return _tasks[idx];
    }
}
