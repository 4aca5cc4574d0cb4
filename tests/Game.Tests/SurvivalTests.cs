/*
 * Drives survival mode end to end. StartSurvival builds a menu with a map window and clicks its
 * survival button. It then lets the interim scene hand over to a freshly built runner scene and
 * returns the road controller exposed by GameContext. Run steps that controller in fixed
 * 0.1-second updates until a condition holds, and Laid reads back the blocks now in the scene,
 * judged by the first letter of each name and by z position. EndSurvival clears the survival flag
 * and reloads a runner scene that builds nothing, which is why every test calls it in finally.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[Collection("game")]
public class SurvivalTests
{
    [Fact]
    public void SurvivalFromTheMapLaysTheFirstWaveThenTheNextAsTheRoadRunsOutAndNeverFinishesByDistance()
    {
        try
        {
            var road = StartSurvival();
            // params/game's first wave [3,1,0] with params/blocks' 500-long blocks, laid end to end.
            Assert.Equal(new[] { "e", "e", "e", "n" }, Laid().Select(b => b.name.Substring(0, 1)));
            Assert.Equal(new[] { 0f, 500f, 1000f, 1500f }, Laid().Select(b => b.transform.position.z));

            // Steps the road until a fifth block exists, which happens only once the next wave is
            // laid.
            Run(road, () => Laid().Length > 4);
            var blocks = Laid();
            // The second wave [3,2,0] came once the bee reached the last block, and starts where it ends.
            Assert.True(blocks[3].transform.position.z <= road.Bee.Pos);
            Assert.Equal(new[] { "e", "e", "e", "n", "n" }, blocks.Skip(4).Select(b => b.name.Substring(0, 1)));
            // Checked with a 0.01 tolerance, since positions summed as floats need not give
            // exactly 500.
            Assert.InRange(blocks[4].transform.position.z - blocks[3].transform.position.z, 499.99f, 500.01f);

            // Far past any level's distance the run goes on.
            Run(road, () => road.CurDist > 5000);
            // A positive time and a visible bee show the run has not ended.
            Assert.True(road.GetCurTime() > 0 && road.Bee.Visible);
            Assert.Empty(Debug.Errors);
        }
        finally
        {
            // Runs even when an assertion throws, so the next test in the shared collection does
            // not start with survival still on.
            EndSurvival();
        }
    }

    [Fact]
    public void AfterTheLastWaveTheLastWaveRepeats()
    {
        try
        {
            var road = StartSurvival();
            // Waves [3,1,0], [3,2,0], [2,2,1], then [2,2,1] again.
            Run(road, () => Laid().Length > 14);
            var kinds = Laid().Select(b => b.name.Substring(0, 1)).ToArray();
            Assert.Equal(new[] { "e", "e", "n", "n", "h" }, kinds.Skip(9).Take(5));
            Assert.Equal(new[] { "e", "e", "n", "n", "h" }, kinds.Skip(14));
        }
        finally
        {
            EndSurvival();
        }
    }

    /// <summary>
    /// Taps the map's survival button, plays the interim scene into the runner and returns its
    /// road once GameContext has started it.
    /// </summary>
    static RunnerController StartSurvival()
    {
        Ui.RunnerPrefabs();
        DataLoader.SwitchToSurvive();
        GameData.ArcadeTask = null;
        GameData.ArcadeMission = null;
        GameContext context = null;
        EngineHost.RegisterScene("interim", () => new GameObject("interim").AddComponent<InterimContext>());
        EngineHost.RegisterScene("runner", () => context = BuildRunner());

        var menu = new GameObject("menu").AddComponent<ScreenManager>();
        var map = Ui.Add<MapWnd>(menu, "map", ("map0", typeof(MapPicContainer)), ("btn_survival0", typeof(Button)));
        map.Nodes = new[] { new GameObject("node_near"), new GameObject("node_middle"), new GameObject("node_far") };
        EngineHost.Frame();
        Ui.Click(map, "btn_survival0");
        // Up to 100 frames for the interim scene to load the runner; the registered builder sets
        // context when it runs.
        for (int i = 0; i < 100 && context == null; i++)
        {
            EngineHost.Frame();
        }
        // Errors logged during the scene hand-over are dropped; only the next frame, in which the
        // road starts, must log none.
        Debug.Errors.Clear();
        EngineHost.Frame();
        Assert.True(GameData.IsSurvive);
        Assert.Empty(Debug.Errors);
        return GameContext.Controller;
    }

    static GameContext BuildRunner()
    {
        new GameObject("camera").AddComponent<Camera>();
        new GameObject("player").AddComponent<PlayerLoader>();
        var go = new GameObject("runner");
        // Built inactive so NitroFx and RainFx are assigned before SetActive(true) wakes the
        // GameContext.
        go.SetActive(false);
        new GameObject("GameMusic").AddComponent<AudioSource>().transform.SetParent(go.transform);
        var context = go.AddComponent<GameContext>();
        context.NitroFx = new GameObject("nitro");
        context.RainFx = new GameObject("rain");
        go.SetActive(true);
        return context;
    }

    static void Run(RunnerController road, Func<bool> until)
    {
        // At most 10000 steps of 0.1 seconds, 1000 seconds of play; the assertion after the loop
        // fails the test if the condition never held.
        for (int i = 0; i < 10000 && !until(); i++)
        {
            road.DoUpdate(0.1f);
        }
        Assert.True(until());
    }

    static BlockView[] Laid() => Object.FindObjectsOfType<BlockView>();

    static void EndSurvival()
    {
        GameData.IsSurvive = false;
        // With a builder that does nothing, the reload that follows builds no new runner.
        EngineHost.RegisterScene("runner", () => { });
        SceneManager.LoadScene("runner");
        EngineHost.Frame();
    }
}
