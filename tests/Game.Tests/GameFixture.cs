using System;
using System.IO;
using System.Reflection;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's statics load once per process: the loading scene is played through to the menu as
/// the start does, with prefs in a temporary file and the server stand-in on loopback.
/// </summary>
public sealed class GameFixture : IDisposable
{
    public readonly Stubs.GameServer Server;

    /// <summary>
    /// What the player had right after loading a save that holds only mission scores, before any
    /// test changed it.
    /// </summary>
    public readonly string[] NewFlyers;
    public readonly int NewTasks;
    public readonly int NewArcadeTasks;

    public readonly int LoadedMissionStars;

    public GameFixture()
    {
        var dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PREFS_FILE", Path.Combine(dir, "prefs.json"));
        PlayerPrefs.Reload();
        // Missions "1" and "2" scored 15 and 5.
        PlayerPrefs.SetString("save", "{\"player\":{\"ver\":3,\"ascores\":[{\"name\":\"1\",\"scores\":15},{\"name\":\"2\",\"scores\":5}]}}");
        Server = Stubs.GameServer.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
        bool menu = false;
        EngineHost.RegisterScene("loading", Program.BuildLoading);
        EngineHost.RegisterScene("menu", () => menu = true);
        SceneManager.LoadScene("loading");
        for (int i = 0; i < 3000 && !menu; i++)
        {
            EngineHost.Frame();
        }
        Assert.True(menu, "the loading scene never asked for the menu");
        NewFlyers = DataStorage.Player.Bugs.Select(b => b.Id).ToArray();
        NewTasks = DataStorage.Player.Tasks.Count(t => t.Type != TaskType.None);
        NewArcadeTasks = DataStorage.Player.ArcadeTasks.Count(t => t.Task.Type != ArcadeTaskType.None);
        LoadedMissionStars = DataStorage.Player.ALevelStars;
    }

    public void Dispose()
    {
        Server.Dispose();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>
/// Builds the few named children a screen or item looks up, before its Awake runs.
/// </summary>
public static class Ui
{
    /// <summary>
    /// A child object of parent (or a root object) carrying T, with one child per (name, type)
    /// pair; T's Awake runs once the children exist.
    /// </summary>
    public static T Add<T>(Component parent, string name, params (string name, Type type)[] kids) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        foreach (var kid in kids)
        {
            Kid(go, kid.name, kid.type);
        }
        var t = go.AddComponent<T>();
        go.SetActive(true);
        return t;
    }

    /// <summary>
    /// Clicks the named button under root as a player would.
    /// </summary>
    public static void Click(Component root, string name)
    {
        foreach (var b in root.GetComponentsInChildren<UnityEngine.UI.Button>(true))
        {
            if (b.name == name)
            {
                b.onClick.Invoke();
                return;
            }
        }
        throw new ArgumentException("no button " + name);
    }

    /// <summary>
    /// A child object of parent, carrying type when one is given.
    /// </summary>
    public static GameObject Kid(GameObject parent, string name, Type type = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        if (type != null)
        {
            go.AddComponent(type);
        }
        return go;
    }

    /// <summary>
    /// Blank placeholders where a run loads its prefabs: the current flyer with its hit box, its
    /// effects and sounds, the forest siding and the road blocks.
    /// </summary>
    public static void RunnerPrefabs()
    {
        var flyer = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.Flyer]].prefab;
        Prefab("flyers/" + flyer, typeof(BeeView), ("bee", typeof(Animation)), ("dead_box", typeof(BeeCollider)));
        Prefab("player_fx", typeof(PlayerFxes));
        Prefab("player_sounds", typeof(PlayerSounds));
        Prefab("enveronment/siding/forest", typeof(RoadChunk));
        foreach (var b in new[] { "e1", "e2", "n1", "n2", "h1" })
        {
            Prefab("blocks/" + b, typeof(BlockView));
        }
    }

    /// <summary>
    /// A blank inactive placeholder prefab at path, carrying type with the named kids and one
    /// child for each serialized object field it leaves empty; kept for the whole process.
    /// </summary>
    private static void Prefab(string path, Type type, params (string name, Type type)[] kids)
    {
        if (Resources.Assets.ContainsKey(path))
        {
            return;
        }
        var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        go.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(go);
        foreach (var k in kids)
        {
            var kid = Kid(go, k.name, k.type);
            if (k.type == typeof(BeeCollider))
            {
                kid.AddComponent<Collider>();
            }
        }
        var c = go.AddComponent(type);
        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
        {
            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null
                && (f.FieldType == typeof(GameObject) || f.FieldType.IsSubclassOf(typeof(Component))))
            {
                var k = Kid(go, f.Name);
                f.SetValue(c, f.FieldType == typeof(GameObject) ? k : (object)k.AddComponent(f.FieldType));
            }
        }
        if (c is RoadChunk chunk)
        {
            chunk.Nodes = new[] { Kid(go, "chunk") };
        }
        Resources.Assets[path] = go;
    }
}
