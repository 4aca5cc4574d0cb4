/*
 * Builds the level catalogues from resources. Load reads the "sets" array of levels/levels and
 * loads each named level file into its set. Every file-loaded level also goes into a private set
 * that GetBlock searches by name. Load then turns the easy, normal and hard lists of
 * DataStorage.Blocks into one-block levels, which GetDiffBlock picks from at random. Sets is keyed
 * by the JSON id, so a repeated id keeps only the last set read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One obstacle placement: a prefab name at a distance along the level.
/// </summary>
class ObstacleData
{
    public float dist;
    public string prefab;
}

class LevelModel
{
    public string Name;
    public int Honey;
    public string Icon;
    public float Dist;
    public int Daytime;
    public string Siding;
    public int CoinsCount;
    public int HelmetCount;
    public int UmbrellaCount;
    public AchievType Achiev;
    public int AchievVal;
    public int Star1;
    public int Star2;
    public int Star3;
    public int Mode;

    public List<ObstacleData> Blocks = new List<ObstacleData>();

    /// <summary>
    /// Expects a "settings" object and a "blocks" array. Missing settings keys fall back to
    /// defaults, such as distance 2500 and star thresholds 0, 500 and 1000.
    /// </summary>
    public void Load(utils.JSONNode data)
    {
        var settings = data["settings"];
        Icon = settings.GetKey("icon", "");
        Honey = settings.GetInt("honey", 400);
        Dist = settings.GetFloat("distance", 2500);
        Daytime = settings.GetInt("daytime", 0);
        Siding = settings.GetKey("siding", "");
        CoinsCount = settings.GetInt("coinsCount", 0);
        HelmetCount = settings.GetInt("helmetCount", 0);
        UmbrellaCount = settings.GetInt("umbrellaCount", 0);
        Achiev = settings.GetEnum("achiev_icon", AchievType.Dodge);
        AchievVal = settings.GetInt("achiev_val", 0);
        Mode = settings.GetInt("mode", 0);
        Star1 = settings.GetInt("star1", 0);
        Star2 = settings.GetInt("star2", 500);
        Star3 = settings.GetInt("star3", 1000);

        var ar = data["blocks"].AsArray;
        for (var i = 0; i < ar.Count; ++i)
        {
            var block = new ObstacleData();
            block.dist = ar[i].GetFloat("dist", 0);
            block.prefab = ar[i].GetKey("prefab", "");
            Blocks.Add(block);
        }
        // Leaves the blocks in ascending distance.
        Blocks.Sort((x,y) => {return x.dist.CompareTo(y.dist);});
    }
}

class SetModel
{
    public int Id;
    public string Name;

    public List<LevelModel> Levels = new List<LevelModel>();
}

static class LevelStorage
{
    /// <summary>
    /// _easy, _normal and _hard hold only generated one-block levels. _single collects every
    /// file-loaded level from all sets so GetBlock can look it up.
    /// </summary>
    private static readonly SetModel _easy = new SetModel();
    private static readonly SetModel _normal = new SetModel();
    private static readonly SetModel _hard = new SetModel();
    private static readonly SetModel _single = new SetModel();

    public static Dictionary<int, SetModel> Sets = new Dictionary<int, SetModel>();

    public static void Load()
    {
        var sets = utils.JSON.Parse(Resources.Load<TextAsset>("levels/levels").text)["sets"].AsArray;
        for (var i = 0; i < sets.Count; ++i)
        {
            SetModel s = new SetModel();
            s.Id = sets[i].GetInt("id", 0);
            s.Name = sets[i].GetKey("name", "");
            // Each array entry is a resource name under "levels/". For example, entry "x" loads
            // levels/x.
            var ar = sets[i].GetArray("levels");
            Load(s, "levels/", ar);
            Sets[s.Id] = s;
        }

        // These calls read DataStorage.Blocks, so its lists must be filled before
        // LevelStorage.Load runs.
        Load(_easy, DataStorage.Blocks.easy);
        Load(_normal, DataStorage.Blocks.normal);
        Load(_hard, DataStorage.Blocks.hard);
    }

    /// <summary>
    /// Each params/blocks entry becomes a one-block level: its prefab at distance 0, its len as the
    /// level's distance.
    /// </summary>
    private static void Load(SetModel set, List<BlockModel> blocks)
    {
        for (var i = 0; i < blocks.Count; ++i)
        {
            var level = new LevelModel();
            level.Name = blocks[i].prefab;
            level.Dist = blocks[i].len;
            level.Blocks.Add(new ObstacleData { prefab = blocks[i].prefab });
            // These generated levels go only into the difficulty set, never into _single, so
            // GetBlock cannot find them.
            set.Levels.Add(level);
        }
    }

    /// <summary>
    /// A missing resource is logged and skipped, so a set can hold fewer levels than its array
    /// names.
    /// </summary>
    private static void Load(SetModel set, string path, utils.JSONArray ar)
    {
        for (var i = 0; i < ar.Count; ++i)
        {
            var level = new LevelModel();
            var levelData = Resources.Load<TextAsset>(path + ar[i].Value);
            if (levelData == null)
            {
                Helper.LogError("Unknown block: " + path + ar[i].Value);
                continue;
            }
            level.Load(utils.JSON.Parse(levelData.text));
            // Name is set after level.Load and comes from the array entry, not from the file.
            // GetBlock matches on this value.
            level.Name = ar[i].Value;
            set.Levels.Add(level);
            // The same LevelModel instance is shared by its set and by _single, so a change made
            // through one shows in the other. A level named in two sets is loaded and added twice.
            _single.Levels.Add(level);
        }
    }

    /// <summary>
    /// Linear search by Name among the levels of every set; returns null when nothing matches.
    /// </summary>
    public static LevelModel GetBlock(string name)
    {
        // When the same name was loaded more than once, the first level loaded is returned.
        for(var i=0;i<_single.Levels.Count;++i)
        {
            if (_single.Levels[i].Name == name) return _single.Levels[i];
        }
        return null;
    }

    /// <summary>
    /// Takes Difficulty as an int. Any value other than Easy, Normal or Hard falls back to the easy
    /// set. An empty set makes Random.Range(0, 0) return 0, and the indexer then throws.
    /// </summary>
    public static LevelModel GetDiffBlock(int difficulty)
    {
        if (difficulty == (int) Difficulty.Easy)
        {
            return _easy.Levels[Random.Range(0, _easy.Levels.Count)];
        }

        if (difficulty == (int) Difficulty.Normal)
        {
            return _normal.Levels[Random.Range(0, _normal.Levels.Count)];
        }

        if (difficulty == (int) Difficulty.Hard)
        {
            return _hard.Levels[Random.Range(0, _hard.Levels.Count)];
        }

        return _easy.Levels[Random.Range(0, _easy.Levels.Count)];
    }
}
