/// <summary>
/// Save-data records for level results, ALevel scores, tasks and arcade tasks. Each record converts
/// to and from a JSON object with short keys. FromJson returns a default object for null data, and
/// each missing key falls back to a default. LevelScores stores its three reward flags as r1 to r3
/// integers.
/// </summary>
class LevelScores
{
    public bool[] Rewarded = new bool[3];
    public string Name;
    public float Achiev;
    public int Scores;
    public bool IsComplete;
    public int Loose;
    public int Coins;
    public int Blocks;

    public static LevelScores FromJson(utils.JSONNode data)
    {
        LevelScores ret = new LevelScores();
        // With null data no defaults are applied, so Name stays null rather than the empty string
        // a missing key would give.
        if (data != null)
        {
            ret.Name = data.GetKey("name", "");
            ret.Achiev = data.GetFloat("achiev", 0f);
            ret.Scores = data.GetInt("scores", 0);
            ret.IsComplete = data.GetBool("complete", false);
            // Any positive value reads as true. ToJson writes only 1 or 0, so a round trip keeps
            // the flags.
            ret.Rewarded[0] = data.GetInt("r1", 0) > 0;
            ret.Rewarded[1] = data.GetInt("r2", 0) > 0;
            ret.Rewarded[2] = data.GetInt("r3", 0) > 0;
            ret.Loose = data.GetInt("loose", 0);
            ret.Coins = data.GetInt("coins", 0);
            ret.Blocks = data.GetInt("blocks", 0);
        }
        return ret;
    }

    public static utils.JSONNode ToJson(LevelScores val)
    {
        var root = new utils.JSONClass();
        root.Add("name", val.Name);
        root.Add("achiev", val.Achiev);
        root.Add("scores", val.Scores);
        root.Add("complete", val.IsComplete);
        root.Add("r1", val.Rewarded[0] ? 1 : 0);
        root.Add("r2", val.Rewarded[1] ? 1 : 0);
        root.Add("r3", val.Rewarded[2] ? 1 : 0);
        root.Add("loose", val.Loose);
        root.Add("coins", val.Coins);
        root.Add("blocks", val.Blocks);
        return root;
    }
}
class ALevelScores
{
    public string Name;
    public int Scores;
    public bool Rewarded;

    public static ALevelScores FromJson(utils.JSONNode data)
    {
        ALevelScores ret = new ALevelScores();
        if (data != null)
        {
            ret.Name = data.GetKey("name", "");
            ret.Scores = data.GetInt("scores", 0);
            // Stored as a JSON boolean, unlike the integer flags of LevelScores.
            ret.Rewarded = data.GetBool("rewarded", false);
        }
        return ret;
    }
    public static utils.JSONNode ToJson(ALevelScores val)
    {
        var root = new utils.JSONClass();
        root.Add("name", val.Name);
        root.Add("scores", val.Scores);
        root.Add("rewarded", val.Rewarded);
        return root;
    }
}

class UserTask
{
    public TaskType Type;
    public int Value;
    public int Reward;
    public int Progress;
    public long Timer;

    public static UserTask FromJson(utils.JSONNode data)
    {
        UserTask ret = new UserTask();
        if (data != null)
        {
            // Type is written as the enum name by ToString and read back by GetEnum. Value uses
            // the key "val".
            ret.Type = data.GetEnum("type", TaskType.None);
            ret.Value = data.GetInt("val", 0);
            ret.Progress = data.GetInt("progress", 0);
            ret.Timer = data.GetLong("timer", 0);
            ret.Reward = data.GetInt("reward", 0);
        }
        return ret;
    }

    public static utils.JSONNode ToJson(UserTask val)
    {
        var root = new utils.JSONClass();
        root.Add("type", val.Type.ToString());
        root.Add("val", val.Value);
        root.Add("progress", val.Progress);
        root.Add("timer", val.Timer);
        root.Add("reward", val.Reward);
        return root;
    }
}

class UserArcadeTask
{
    /// <summary>
    /// Each record owns its own task model, so Task is never null after construction or FromJson.
    /// </summary>
    public ArcadeTaskModel Task = new ArcadeTaskModel();
    public long Timer;
    public bool IsComplete;

    public static UserArcadeTask FromJson(utils.JSONNode data)
    {
        var ret = new UserArcadeTask();
        if (data != null)
        {
            ret.Task.Type = data.GetEnum("type", ArcadeTaskType.None);
            ret.Task.Level = data.GetKey("level", "");
            ret.Task.Reward = data.GetInt("reward", 0);
            ret.Task.Value = data.GetInt("value", 0);
            ret.Timer = data.GetLong("timer", 0);
            // IsComplete is stored under the key "is".
            ret.IsComplete = data.GetBool("is", false);
        }
        return ret;
    }

    public static utils.JSONNode ToJson(UserArcadeTask val)
    {
        var root = new utils.JSONClass();
        root.Add("type", val.Task.Type.ToString());
        // A None task omits level, reward and value, so after a round trip they read back as ""
        // and 0 even if they had been set.
        if (val.Task.Type != ArcadeTaskType.None)
        {
            root.Add("level", val.Task.Level);
            root.Add("reward", val.Task.Reward);
            root.Add("value", val.Task.Value);
        }
        root.Add("timer", val.Timer);
        root.Add("is", val.IsComplete);
        return root;
    }
}
