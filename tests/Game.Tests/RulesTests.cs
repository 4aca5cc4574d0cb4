/*
 * Checks lower-level rules the game leans on: the JSON helper's parsing and defaults, Saver's load
 * order, Lang's fallbacks, and the Net request layer against the game server. Ask turns the
 * callback-based Net.Request into a blocking call by running frames through MenuJobsTests.Until.
 * Top100Row is built on Ask and is also used by MenuJobsTests. Probe records what Saver hands a
 * wanter, and RepeatCmd counts how often a repeating command is sent and completed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using utils;
using Xunit;

[Collection("game")]
public class RulesTests
{
    /// <summary>
    /// Records what Saver hands it.
    /// </summary>
    class Probe : IWantSave
    {
        /// <summary>
        /// Stays null until Saver calls Load.
        /// </summary>
        public JSONNode Node;

        public Probe()
        {
            // The name this wanter's section is stored under.
            WanterName = "probe";
        }

        public override void Load(JSONNode data)
        {
            Node = data;
        }

        public override void Save(JSONNode data)
        {
        }
    }

    /// <summary>
    /// GetUrl runs once per send, so Sent counts attempts; with Repeat set, the Net test sees four
    /// sends for one completion.
    /// </summary>
    class RepeatCmd : NetGetCommand
    {
        public int Sent, Completed;
        public bool Ok = true;

        public RepeatCmd()
        {
            Repeat = true;
        }

        protected override string GetUrl()
        {
            Sent++;
            return "top100";
        }

        protected override void OnComplete()
        {
            Completed++;
            // Ok turns false only when the command neither succeeded nor got a payload.
            Ok = Success || Payload != null;
        }
    }

    static JSONNode Ask(string cmd, string args)
    {
        JSONNode got = null;
        bool done = false;
        // Callers pass args as extra query pairs starting with "&".
        Net.Request(cmd, n => { got = n; done = true; }, args);
        MenuJobsTests.Until(() => done);
        return got;
    }

    /// <summary>
    /// The row the server's top100 answer holds for vid, or null.
    /// </summary>
    internal static JSONNode Top100Row(string vid)
    {
        var top = Ask("top100", "").GetArray("top100");
        for (int i = 0; i < top.Count; i++)
        {
            // Returns the first row whose vid matches.
            if (top[i].GetKey("vid") == vid)
            {
                return top[i];
            }
        }
        return null;
    }

    [Fact]
    public void JsonRoundTripsAndReadsMissingOrMistypedValuesAsDefaults()
    {
        // The text holds an escaped quote and newline, a float, a mixed array and a null, and
        // ToString must give back exactly this text.
        const string text = "{\"a\":1,\"s\":\"q\\\"\\n\",\"b\":true,\"f\":1.5,\"ar\":[1,\"x\",3],\"o\":{\"x\":null}}";
        var n = JSON.Parse(text);
        Assert.Equal(text, n.ToString());
        Assert.Equal("q\"\n", n.GetKey("s"));
        Assert.Equal((1, 1.5f, true), (n.GetInt("a"), n.GetFloat("f"), n.GetBool("b")));

        // A missing key, out-of-range indexes at both ends, indexing into a number and a JSON null
        // all read as null.
        Assert.Null(n["zz"]);
        Assert.Null(n["ar"][3]);
        Assert.Null(n["ar"][-1]);
        Assert.Null(n["a"]["k"]);
        Assert.Null(n["o"]["x"]);

        // A value of the wrong kind gives the default, with no conversion: the string, the float
        // 1.5 and the object all return 7.
        Assert.Equal(7, n.GetInt("s", 7));
        Assert.Equal(7, n.GetInt("f", 7));
        Assert.Equal(7, n.GetInt("o", 7));
        Assert.True(n.GetBool("a", true));
        Assert.Equal(2f, n.GetFloat("b", 2f));
        Assert.Equal("d", n.GetKey("o", "d"));
        Assert.Equal("d", n.GetKey("zz", "d"));
        Assert.Equal(0, n.GetArray("a").Count);

        var lang = JSON.Parse("{\"l\":\"Russian\",\"bad\":\"Klingon\"}");
        Assert.Equal(SystemLanguage.Russian, lang.GetEnum("l", SystemLanguage.English));
        Assert.Equal(SystemLanguage.English, lang.GetEnum("bad", SystemLanguage.English));

        // An unreadable entry takes the default, so "x" becomes 9, while an existing array keeps
        // its own length of 3 even though 5 is asked. A missing key gives the requested 2
        // defaults.
        Assert.Equal(new[] { 1, 9, 3 }, n.GetIntArray("ar", 9, 5));
        Assert.Equal(new[] { 9, 9 }, n.GetIntArray("zz", 9, 2));

        // Saver adds each wanter's node again on every save, so a key added twice is replaced.
        n.Add("a", 2);
        // Still six keys: a, s, b, f, ar and o.
        Assert.Equal((2, 6), (n.GetInt("a"), n.Count));
    }

    [Fact]
    public void SaverWritesNothingBeforeLoadAndLoadsEveryWanterWithAnEmptyNodeWhenNothingIsSaved()
    {
        var saver = Saver.Instance;
        var text = PlayerPrefs.GetString("save");
        try
        {
            PlayerPrefs.SetString("save", "");
            var fresh = new Saver();
            var player = new PlayerModel();
            fresh.AddWanter(player);
            // The fresh Saver has not loaded yet, so saving leaves the stored text empty rather
            // than writing defaults into it.
            Saver.DoSave();
            Assert.Equal("", PlayerPrefs.GetString("save"));

            fresh.Load();
            // An empty save loads as a new player: 500 coins, both prompts on, three empty tasks
            // of each kind and no bugs.
            Assert.Equal(500, player.Coins);
            Assert.True(player.AskControll && player.ShowTapJoy);
            Assert.Equal(3, player.Tasks.Count(t => t.Type == TaskType.None));
            Assert.Equal(3, player.ArcadeTasks.Count(t => t.Task.Type == ArcadeTaskType.None));
            Assert.Empty(player.Bugs);

            // A wanter added after Load (as TutorManager adds its params) loads at once.
            var late = new Probe();
            fresh.AddWanter(late);
            Assert.NotNull(late.Node);
            // The late wanter gets an empty node, not null.
            Assert.Equal(0, late.Node.Count);
        }
        finally
        {
            typeof(Saver).GetProperty("Instance").SetValue(null, saver);
            PlayerPrefs.SetString("save", text);
        }
    }

    [Fact]
    public void LangReadsTheChosenTableFallsBackToEnglishAndToTheKey()
    {
        var cur = Lang.Instance.CurLang;
        try
        {
            Lang.Instance.SetLang(SystemLanguage.English);
            Assert.Equal("Yes", Lang.Get("txt_yes"));
            Lang.Instance.SetLang(SystemLanguage.Russian);
            Assert.Equal("Да", Lang.Get("txt_yes"));
            // A key missing from the table comes back as the key itself.
            Assert.Equal("no_such_key", Lang.Get("no_such_key"));
            Lang.Instance.SetLang(SystemLanguage.Korean);
            // A language without a table falls back to English.
            Assert.Equal(SystemLanguage.English, Lang.Instance.CurLang);
            Assert.Equal("Yes", Lang.Get("txt_yes"));
            Lang.Instance.SetLang(SystemLanguage.ChineseSimplified);
            Assert.Equal(SystemLanguage.Chinese, Lang.Instance.CurLang);
        }
        finally
        {
            Lang.Instance.SetLang(cur);
        }
    }

    [Fact]
    public void NetSavesARowTop100ReturnsAndFailedRequestsEndUnsuccessful()
    {
        // Saving a row gets an answer and the row then appears in top100; an unknown command
        // answers null.
        Assert.NotNull(Ask("save", "&vid=net-rule&s=5&n=Rule"));
        Assert.Equal("5", Top100Row("net-rule").GetKey("s"));
        Assert.Null(Ask("no_such_cmd", ""));

        var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        // Port 0 lets the system pick a free port, and stopping the listener leaves nothing on it,
        // so requests to it are refused.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        try
        {
            // The test relies on the server address being read from this variable when each
            // request is made.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
            var cmd = new RepeatCmd();
            cmd.DoIt();
            MenuJobsTests.Until(() => cmd.Completed > 0);
            // Four sends for one completion, ending with Ok false.
            Assert.Equal((4, 1, false), (cmd.Sent, cmd.Completed, cmd.Ok));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", url);
        }
    }
}
