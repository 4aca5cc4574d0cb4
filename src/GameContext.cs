/*
 * Runs a race scene. On awake it sends the player to the loading scene until data is loaded,
 * otherwise it picks the mission prefab or level block. On start it builds a RunnerController
 * variant around a curved-world controller and sets it up with a level and the chosen flyer. Each
 * frame drives the controller only while the game screen is visible and unpaused. GameFinish ends
 * the run, updates tasks and scores when LevelData is set, saves, then switches to the task,
 * mission or win screen.
 */
using System.Linq;
using UnityEngine;
using VacuumShaders.CurvedWorld;
public enum BendDir {
    Default, TopLeft, BottomLeft, South, BottomRight, Top,
    Left, Right, None, Random
}
class GameContext : ScreenManager
{
    public static GameContext Instance { get; private set; }

    private RunnerController _road;

    private GameWnd _game;

    private AudioSource _gameMusic;

    public Transform PivotPoint;

    public BendDir Bend = BendDir.Random;

    public float Top = -0.4f;
    public float Bottom = -2.4f;
    public float LeftRight = -3.2f;

    public float BendSpeed = 0.12f;

    [Space(5f), Range(0.01f, 1f)]
    public float TimeScale = 1;

    [Space(5f)]
    public GameObject NitroFx;

    public GameObject RainFx;

    public CloudView Cloud;

    protected override void OnAwake()
    {
        base.OnAwake();

        if (!DataStorage.IsLoaded)
        {
            // Stores this scene's name in LoadingContext.LoadScene and loads the loading scene;
            // the early return skips all setup below, including Instance.
            LoadingContext.LoadScene = gameObject.scene.name;

            UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
            return;
        }

        Instance = this;
        CurManager = this;

        // A level or survive run clears the scene-assigned block and mission so they can't steer
        // the road choice. An arcade mission then supplies its own prefab.
        if (GameData.LevelData != null || GameData.IsSurvive) { _block = null; _mission = null; }

        if (GameData.ArcadeMission != null)
        {
            _mission = ResStorage.GetPrefab(GameData.ArcadeMission.Prefab);
        }

        _gameMusic = GetChild<AudioSource>("GameMusic");

        NitroFx.SetActive(false);
        RainFx.SetActive(false);
    }

    [Space(5f), SerializeField]
    private TextAsset _block;

    [Space(5f)]
    public bool ShowOverhuds;

    [SerializeField]
    private GameObject _mission;

    protected override void OnStart()
    {
        base.OnStart();

        var ctrl = gameObject.AddComponent<CurvedWorld_Controller>();
        ctrl.pivotPoint = PivotPoint;

        // An arcade run without LevelData uses ArcadeMissionController when a mission prefab
        // exists and ArcadeController otherwise; every other run uses RoadController.
        if (DataLoader.IsArcade && GameData.LevelData == null)
        {
            if (_mission != null)
            {
                // A run started without a mission looks up the one whose prefab path ends with
                // this prefab's name; it stays null if none matches.
                if (GameData.ArcadeMission == null) { Debug.Log("ArcadeMission =  1"); GameData.ArcadeMission = ALevelStorage.Levels.FirstOrDefault(x => x.Prefab.EndsWith("/" + _mission.name)); }

                _road = new ArcadeMissionController(ctrl);
                (_road as ArcadeMissionController).SetView(_mission.Clone());
            }
            else _road = new ArcadeController(ctrl);
        }
        else _road = new RoadController(ctrl);

        LoadRoad();
    }

    [HideInInspector]
    public LevelModel Level;

    private void LoadRoad()
    {
        // Only a null Level is filled. LevelData comes first, then a fixed arcade model (distance
        // 1910, daytime 12) when a mission exists, then the parsed _block JSON in arcade mode.
        // Survive runs keep null.
        if (Level == null)
        {
            if (GameData.LevelData != null) Level = GameData.LevelData;
            else if (!GameData.IsSurvive)
            {
                if (_mission != null)
                {
                    Level = new LevelModel();
                    Level.Siding = "arcade";
                    Level.Dist = 1910;
                    Level.Daytime = 12;
                }
                else if (DataLoader.IsArcade)
                {
                    var l = new LevelModel();
                    l.Load(utils.JSON.Parse(_block.text));
                    Level = l;
                }
            }
        }

        _road.Setup(Level, DataStorage.Flyers[DataStorage.Player.Flyer]);
    }

    public int CurScores
    {
        get; set;
    }

    public void OnApplicationPause(bool val)
    {
        if (_game != null && _game.Visible) _game.ShowPause();
    }

    void Update()
    {
        // Applied every frame, so any other change to Time.timeScale is overwritten.
        Time.timeScale = TimeScale;

        var delta = Time.deltaTime;

        // The game window is looked up once and cached; the road advances only while that screen
        // is visible and unpaused.
        if (CurScreen != null &&
            CurScreen.name == "game" &&
            CurScreen.Visible)
        {
            if (_game == null) _game = GetScreen("game") as GameWnd;

            if (_game != null && !_game.IsPause)
            {
                _road.DoUpdate(delta);
                return;
            }
        }
    }

    public void LoseGame()
    {
        _game.ShowLose();
    }

    public void GameFinish()
    {
        _road.GameOver();
        BeeController.Nitro = false;

        _game.Visible = false;

        int scores = 0;


        var level = GameData.LevelData;
        if (level != null)
        {
            // Scores and task progress change only when LevelData is set; other runs save and
            // switch screens with scores 0.
            scores = CurScores;
            float best = AchievController.GetBest(level.Achiev, _road.Achiev.Value, DataStorage.Player.GetScores(level.Name).Achiev);

            for (int i = 0; i < DataStorage.Player.Tasks.Count; i++)
            {
                var tsk = DataStorage.Player.Tasks[i];
                if (tsk.Type == TaskType.TakeScores) tsk.Progress += scores;
                if (tsk.Type == TaskType.NoBreak && !_road.Achiev.BreakUsed) tsk.Progress++;
            }

            DataStorage.Player.SaveScores(level.Name, scores, best, _road.Achiev.IsComplete(level.AchievVal), GameData.ContinueCounter, GameData.TakedCoins, 0);
        }

        Saver.DoSave();

        // The task end screen comes before the mission end screen, and the win screen gets the
        // scores only when neither is set.
        if (GameData.ArcadeTask != null)
        {
            SwitchScreen("task_end");
            return;
        }

        if (GameData.ArcadeMission != null)
        {
            SwitchScreen("mission_end");
            return;
        }

        SwitchScreen("end_win " + " " + scores);
    }

    public static RunnerController Controller
    {
        get
        {
            return Instance._road;
        }
    }

    public void SwitchMusic(bool game)
    {
        // With music on, leaving the game pauses the music and entering resumes or starts it; with
        // music off, it is always paused.
        if (Options.Instance.MusicOn)
        {
            if (!game)
            {
                if (_gameMusic.isPlaying) _gameMusic.Pause();
            }
            if (game)
            {
                if (_gameMusic.isPlaying) _gameMusic.UnPause();
                else _gameMusic.Play();
            }
        }
        else
        {
            if (_gameMusic.isPlaying) _gameMusic.Pause();
        }
    }

    public override bool IsSoundOn()
    {
        return Options.Instance.SoundsOn;
    }
}
