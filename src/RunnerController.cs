/*
 * Runs one play session: it owns the flyer, the bonus pool and achievement tracking, scrolls six
 * roadside chunks, and bends the curved world between six preset directions. Setup must run first:
 * it loads the flyer, resets meters and time, rebuilds the roadside, then calls OnSetup for
 * subclasses. DoUpdate does nothing before Setup or after GameOver, since a _curTime below -0.5
 * marks no run. Otherwise it refills and drains the nitro and brake meters, ticks bonuses and the
 * flyer, and moves the world. When there is a level, it ends the run once the distance reaches
 * that level's length.
 */
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.CurvedWorld;

internal class RunnerController
{
	private readonly BeeController _bee = new BeeController();
	private readonly BonusController _bonuses = new BonusController();
	private readonly List<RoadChunk> _siding = new List<RoadChunk>();
	private readonly CurvedWorld_Controller _curve;

	private RoadChunk _sideSample;

	protected LevelModel Level;
	protected float EnvSpeed;

	private Vector2 _curBend = new Vector2(-4, -4);
	private BendDir _curBendDir;
	/// <summary>
	/// -1 means a bend is in progress; a positive value is the pause in seconds before the next one
	/// starts.
	/// </summary>
	private float _waitNextBend = -1;

	private readonly Vector2[] _bendDirs = new Vector2[6];

	private Vector2 _toBend;
	private BendDir _toBendDir;
	private Vector2 _toBendVel;

	private float _curTime = -1f;
	private float _curDist;


	protected float CurNitro;
	protected float CurBreak;

	private readonly AchievController _achievs = new AchievController();

	public RunnerController(CurvedWorld_Controller curve)
	{
		_curve = curve;

		_bonuses.OnFinishBonus += bonus => _bee.OnFinishBonus(bonus);
	}

	public void Setup(LevelModel level, string flyer)
	{
		_bee.Setup(flyer);
		_bee.Visible = false;

		Level = level;

		// Removes roadside chunks left from a previous run before new ones are cloned.
		HideRoad();

		if (Level != null)
		{
			_achievs.Setup(Level.Achiev);

			DayTimeSettings.ApplyClock(Level.Daytime);
		}

		// In arcade mode with a task, achievements are set up for that task's type, after any
		// level setup.
		if (DataLoader.IsArcade && GameData.ArcadeTask != null)
		{
			_achievs.Setup(GameData.UserArcadeTask.Task.Type);
		}

		_curBendDir = (BendDir)Random.Range(0, 6);
		_curBend = GetBendForDir(_curBendDir);
		_curve.SetBend(_curBend);

		CalcNextBend();

		_bonuses.Clear();

		_bee.Visible = true;
		_bee.GameStart();

		GameContext.Instance.RainFx.SetActive(false);

		_curTime = 0f;
		_curDist = 0f;
		CurNitro = 0f;
		CurBreak = 1f;

		_bee.Sounds.SetPlaying("fly", true);

		// A survival run has no level and flies by the campaign's forest.
		_sideSample = Helper.Load<RoadChunk>("enveronment/siding/" + (Level != null ? Level.Siding : "forest"));
		_sideSample.Visible = true;
		// Six chunks 60 apart cover positions 0 to 300; the sample is made visible only while the
		// clones are made.
		for (int i = 0; i < 6; i++)
		{
			RoadChunk rc = _sideSample.Clone();
			rc.name = _sideSample.name;
			rc.Pos = 60 * i;
			rc.Randomize();

			_siding.Add(rc);
		}
		_sideSample.Visible = false;

		OnSetup();
	}

	protected virtual void OnSetup()
	{
	}

	private void CalcNextBend()
	{
		if (GameContext.Instance.Bend == BendDir.Random)
		{
			// Random mode alternates: Default goes to South, South goes to any other direction,
			// Top goes to Default, and other directions go to Default or Top with even odds.
			if (_curBendDir == BendDir.Default)
			{
				_toBendDir = BendDir.South;
			}
			else
			{
				if (_curBendDir == BendDir.South)
				{
					// A pick equal to South is shifted by 1 to 4 places modulo 6, so the result
					// always differs from South.
					_toBendDir = (BendDir)Random.Range(0, 6);
					if (_toBendDir == _curBendDir)
					{
						_toBendDir = (BendDir)(((int)_toBendDir + Random.Range(1, 5)) % 6);
					}
				}
				else
				{
					_toBendDir = (Random.Range(0, 100) < 50 || _curBendDir == BendDir.Top) ? BendDir.Default : BendDir.Top;
				}
			}
		}
		else
		{
			_toBendDir = GameContext.Instance.Bend;
		}

		_toBend = GetBendForDir(_toBendDir);

		_toBendVel = _toBend - _curBend;
	}

	private Vector2 GetBendForDir(BendDir dir)
	{
		GameContext game = GameContext.Instance;
		_bendDirs[(int)BendDir.Default] = new Vector2(game.Top, 0);
		_bendDirs[(int)BendDir.Default + 1] = new Vector2(game.Top, -game.LeftRight);
		_bendDirs[(int)BendDir.Default + 2] = new Vector2(game.Bottom, -game.LeftRight);
		_bendDirs[(int)BendDir.Default + 3] = new Vector2(game.Bottom, 0);
		_bendDirs[(int)BendDir.Default + 4] = new Vector2(game.Bottom, game.LeftRight);
		_bendDirs[(int)BendDir.Default + 5] = new Vector2(game.Top, game.LeftRight);

		return _bendDirs[(int)dir];
	}

	/// <summary>
	/// Refreshes the direction table each frame so changes to the game's Top, Bottom and LeftRight
	/// values take effect mid-run.
	/// </summary>
	private void UpdateCurves(float dt)
	{
		GameContext game = GameContext.Instance;
		_bendDirs[(int)BendDir.Default] = new Vector2(game.Top, 0);
		_bendDirs[(int)BendDir.Default + 1] = new Vector2(game.Top, -game.LeftRight);
		_bendDirs[(int)BendDir.Default + 2] = new Vector2(game.Bottom, -game.LeftRight);
		_bendDirs[(int)BendDir.Default + 3] = new Vector2(game.Bottom, 0);
		_bendDirs[(int)BendDir.Default + 4] = new Vector2(game.Bottom, game.LeftRight);
		_bendDirs[(int)BendDir.Default + 5] = new Vector2(game.Top, game.LeftRight);

		_toBend = _bendDirs[(int)_toBendDir];

		if (GameContext.Instance.Bend == BendDir.Random)
		{
			if (_waitNextBend < -0.5f)
			{
				float oldCheckX = _curBend.x;
				float oldCheckY = _curBend.y;

				// Progress scales with the flyer's speed: at BendSpeed 1 and velocity 20, a bend
				// covers its whole distance in one second.
				_curBend += GameContext.Instance.BendSpeed * Time.deltaTime * _toBendVel * _bee.CurVel / 20f;
				// Arrival is detected when either axis crosses its target, shown by the sign of
				// the offset changing. The bend then snaps to the target, picks its next one and
				// waits 1.5 to 3 seconds.
				if (!Helper.IsEqual(Mathf.Sign(oldCheckX - _toBend.x), Mathf.Sign(_curBend.x - _toBend.x)) || !Helper.IsEqual(Mathf.Sign(oldCheckY - _toBend.y), Mathf.Sign(_curBend.y - _toBend.y)))
				{
					_curBend = _toBend;
					_curBendDir = _toBendDir;
					CalcNextBend();
					_waitNextBend = 1.5f + Random.Range(0f, 1.5f);
				}

				_curve.SetBend(_curBend);
			}
			else
			{
				_waitNextBend -= dt;
				if (_waitNextBend < 0)
				{
					_waitNextBend = -1;
				}
			}
		}
		else
		{
			_curve.SetBend(_bendDirs[(int)GameContext.Instance.Bend]);
		}

		for (int i = 0; i < _siding.Count; i++)
		{
			_siding[i].Pos -= dt * _bee.CurVel;
		}

		OnUpdateCurves(dt, _bee.CurVel);

		// Only the front chunk is checked. Once it is 90 units behind, it moves to the back by 60
		// times the chunk count, e.g. -91 + 360 = 269.
		float lastSidePos = _siding[0].Pos;
		if (lastSidePos < -90)
		{
			if (_siding[0].name != _sideSample.name)
			{
				Object.Destroy(_siding[0].gameObject);
				_sideSample.Visible = true;
				_siding[0] = _sideSample.Clone();
				_sideSample.Visible = false;
				_siding[0].name = _sideSample.name;
			}
			_siding[0].Pos = lastSidePos + _siding.Count * 60;
			_siding[0].Randomize();

			_siding.Add(_siding[0]);
			_siding.RemoveAt(0);
		}
	}

	protected virtual void OnUpdateCurves(float dt, float vel)
	{
	}

	public void DoUpdate(float dt)
	{
		if (_curTime < -0.5f)
		{
			return;
		}

		// nitro
		CurNitro += 0.01f * dt;
		CurNitro = Mathf.Clamp(CurNitro, 0f, 1f);

		CurBreak += 0.01f * dt;
		CurBreak = Mathf.Clamp(CurBreak, 0f, 1f);

		if (BeeController.Nitro)
		{
			CurNitro -= 0.1f * dt;
			if (CurNitro < 0f)
			{
				CurNitro = 0f;
				BeeController.Nitro = false;
			}
		}

		GameContext.Instance.NitroFx.SetActive(BeeController.Nitro);

		_bee.Sounds.SetPlaying("nitro", BeeController.Nitro);

		// break
		if (BeeController.Break)
		{
			CurBreak -= 0.1f * dt;
			if (CurBreak < 0f)
			{
				CurBreak = 0f;
				BeeController.Break = false;
			}
		}

		_bee.Sounds.SetPlaying("break", BeeController.Break);

		_bonuses.DoUpdate(dt);
		_bee.DoUpdate(dt);

		UpdateCurves(dt);

		_curTime += dt;
		// Distance counts the flyer's speed plus the constant environment speed, e.g. velocity 10
		// and EnvSpeed 6 give 16 units per second.
		_curDist += dt * (_bee.CurVel + EnvSpeed);

		_achievs.AddTime(dt);

		// A survival run has no end distance; it ends only by losing.
		if (Level != null && _curDist >= Level.Dist)
			GameContext.Instance.GameFinish();
	}

	public int CurDist
	{
		get { return Mathf.RoundToInt(_curDist); }
	}

	public virtual void CarsSoundPause(bool pause)
	{
		_bee.Sounds.SetPlaying("fly", !pause);
	}

	protected virtual void HideRoad()
	{
		for (int i = 0; i < _siding.Count; i++)
		{
			Object.Destroy(_siding[i].gameObject);
		}
		_siding.Clear();
	}

	public void GameOver()
	{
		_bee.Visible = false;
		_bee.GameOver();

		_curTime = -1f;
	}

	public BeeController Bee
	{
		get { return _bee; }
	}

	public BonusController Bonuses
	{
		get { return _bonuses; }
	}

	public int GetBeeSpeed()
	{
		return Mathf.RoundToInt(_bee.CurVel);
	}

	public int GetLevelMode()
	{
		return Level.Mode;
	}

	public int GetDodgeScores()
	{
		return Mathf.RoundToInt(_bee.GetDodgeScore());
	}

	public void TakeCoin()
	{
		GameData.TakedCoins++;
		_achievs.TakeCoin();
	}

	public void TakeStar()
	{
		GameData.TakedStars++;
	}

	public void TakeNitro()
	{
		// The bonus Duration is read as a percent of the meter, e.g. 25 adds 0.25.
		CurNitro += DataStorage.Params.GetBonus(BonusType.Nitro).Duration / 100f;
		CurNitro = Mathf.Clamp(CurNitro, 0f, 1f);
	}

	public void TakeBreak()
	{
		CurBreak += DataStorage.Params.GetBonus(BonusType.Break).Duration / 100f;
		CurBreak = Mathf.Clamp(CurBreak, 0f, 1f);
	}

	public virtual float TakeDodge(float val, CarType car)
	{
		return 0f;
	}

	public virtual KeyValuePair<float, CarType> GetDodge()
	{
		// -1 marks no pending dodge; subclasses return the ones they have queued.
		return new KeyValuePair<float, CarType>(-1f, CarType.Default);
	}

	public float GetNitro()
	{
		return CurNitro;
	}

	public float GetBreak()
	{
		return CurBreak;
	}

	public float GetDist()
	{
		// Fraction of the level flown, clamped to 0..1, e.g. 150 of 300 gives 0.5.
		return Mathf.Clamp(_curDist / Level.Dist, 0f, 1f);
	}

	public int GetCurTime()
	{
		return Mathf.RoundToInt(_curTime);
	}

	public AchievController Achiev
	{
		get { return _achievs; }
	}
}
