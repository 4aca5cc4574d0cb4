/*
 * Extends the runner road for arcade mode, active only when DataLoader.IsArcade is set.
 * ArcadeBlockView pieces are laid out ahead, scrolled toward zero each frame, scored as they pass,
 * and topped up from ArcadeBlockStorage. Between pieces it places a weighted random bonus and
 * short coin trails. Both come from per-BonusType pools of CarView, which are hidden rather than
 * destroyed. HideRoad clears the blocks and hides every pooled view.
 */
using System.Collections.Generic;
using UnityEngine;
using VacuumShaders.CurvedWorld;

class ArcadeController : RunnerController {
	private const int BlockDist = 20;

	private int _counter;
	private readonly List<ArcadeBlockView> _arcades = new List<ArcadeBlockView>();
	/// <summary>
	/// Both arrays are indexed by (int)BonusType, so every bonus type used must have a value below
	/// 9.
	/// </summary>
	private readonly CarView[] _bonusSamples = new CarView[9];
	private readonly List<CarView>[] _bonusPool = new List<CarView>[9];

	public ArcadeController(CurvedWorld_Controller curve) :
		base(curve) {
	}

	/// <summary>
	/// Begins with one block at 80 units, then nine refills of three or four pieces each.
	/// </summary>
	protected override void OnSetup() {
		base.OnSetup();
		if(DataLoader.IsArcade) {
			ArcadeBlockStorage.Reset();
			_counter = 0;
			ArcadeBlockView a = ArcadeBlockStorage.GetBlock();
			a.Pos = 80f;
			_arcades.Add(a);
			for(int i = 0; i < 9; i++) {
				AddNewArcadeBlock();
			}
		}
	}

	private void AddNewArcadeBlock() {
		int circle = ArcadeBlockStorage.Circle;
		// Spacing shrinks as Circle grows, with a floor of 5. Circle 3 gives step 17, so the new
		// pieces sit at last+17, +34, +51 and +68; Circle 18 would give 2, which is raised to 5.
		int step = BlockDist - circle;
		if(step < 5) {
			step = 5;
		}
		ArcadeBlockView last = _arcades[_arcades.Count - 1];
		ArcadeBlockView env0 = ArcadeBlockStorage.GetRandomEnv();
		env0.Pos = last.Pos + step;
		_arcades.Add(env0);
		ArcadeBlockView row = ArcadeBlockStorage.GetRandomEnv();
		row.Pos = last.Pos + step * 2;
		_arcades.Add(row);

		// Half the time, picks one bonus by weight. With weights 3 and 1, rnd runs from 0 to 3:
		// values 0–2 select the first and 3 the second.
		if(Random.Range(0, 100) < 50) {
			int sum = 0;
			for(int i = 0; i < DataStorage.Params.Bonuses.Count; i++) {
				sum += DataStorage.Params.Bonuses[i].Weight;
			}
			int rnd = Random.Range(0, sum);
			sum = 0;
			for(int i = 0; i < DataStorage.Params.Bonuses.Count; i++) {
				sum += DataStorage.Params.Bonuses[i].Weight;
				if(sum > rnd) {
					BonusType type = DataStorage.Params.Bonuses[i].Bonus;
					BonusPointView point = row.GetRandomInPoint(type);
					if(point != null) {
						GetBonus(type).Setup(point.transform.position);
					}
					break;
				}
			}
		}

		ArcadeBlockView env1 = ArcadeBlockStorage.GetRandomEnv();
		env1.Pos = last.Pos + step * 3;
		_arcades.Add(env1);
		ArcadeBlockView arcade = ArcadeBlockStorage.GetBlock();
		if(arcade != null) {
			arcade.Visible = true;
			arcade.Pos = last.Pos + step * 4;
			_arcades.Add(arcade);

			SpawnRandomCoins(env0, row);
			SpawnRandomCoins(row, env1);
		}
	}

	private void SpawnRandomCoins(ArcadeBlockView env0, ArcadeBlockView env1) {
		// Random.Range with int bounds excludes the maximum, so each gap gets zero or one trail.
		int count = Random.Range(0, 2);
		BonusPointView[] points = new BonusPointView[count];
		for(int i = 0; i < count; i++) {
			BonusPointView point = env0.GetRandomOutPoint(BonusType.Coin);
			if(point != null && System.Array.IndexOf(points, point) == -1) {
				Vector3 center = point.transform.position;
				float length = env1.Pos - env0.Pos;
				Spline spline = new Spline();
				spline.SetPoint(0, center - Vector3.forward * 10);
				spline.SetPoint(1, center);
				spline.SetPoint(2, center + Vector3.forward * length);
				spline.SetPoint(3, center + Vector3.forward * (length + 10));
				// Samples five coins at spline parameters 0.1 to 0.74, in steps of 0.16.
				for(int j = 0; j < 5; j++) {
					GetBonus(BonusType.Coin).Setup(spline.GetHermite(0.1f + 0.16f * j));
				}
			}
		}
	}

	private CarView GetBonus(BonusType bonus) {
		int idxs = (int)bonus;
		if(_bonusPool[idxs] == null) {
			_bonusPool[idxs] = new List<CarView>();
		}
		// Reuses the first hidden view. Only if none is free is a new one cloned from a sample
		// that is loaded once; the sample is shown just for the clone and hidden again.
		List<CarView> pool = _bonusPool[idxs];
		for(int i = 0; i < pool.Count; i++) {
			if(!pool[i].Visible) {
				pool[i].Visible = true;
				return pool[i];
			}
		}
		if(_bonusSamples[idxs] == null) {
			_bonusSamples[idxs] = Helper.Clone<CarView>(ResStorage.GetPrefab("arcade/" + bonus.ToString().ToLower()));
		}
		_bonusSamples[idxs].Visible = true;
		CarView result = _bonusSamples[idxs].Clone<CarView>();
		pool.Add(result);
		_bonusSamples[idxs].Visible = false;
		return result;
	}

	protected override void OnUpdateCurves(float dt, float vel) {
		float dp = dt * vel;
		if(DataLoader.IsArcade) {
			for(int i = 0; i < _arcades.Count; i++) {
				// A block counts as ahead while Pos is at or above zero, within 0.001. On the
				// frame it flips to behind, its Score is added, doubled while X2 is active. Blocks
				// below zero are hidden, counted in Blocks, and dropped by RemoveAll.
				bool wasPassed = _arcades[i].Pos > 0f || Helper.IsEqual(_arcades[i].Pos, 0f, 0.001f);
				_arcades[i].Pos -= dp;
				bool isPassed = _arcades[i].Pos > 0f || Helper.IsEqual(_arcades[i].Pos, 0f, 0.001f);
				if(wasPassed != isPassed) {
					GameContext.Instance.CurScores += _arcades[i].Score * (Bonuses.IsActive(BonusType.X2) ? 2 : 1);
				}
				if(_arcades[i].Pos < 0f) {
					_arcades[i].Visible = false;
					_counter++;
				}
			}
			_arcades.RemoveAll(x => !x.Visible);
			int counter = 0;
			// Refills until the farthest block is at least 500 ahead, with at most 10 refills per
			// frame. The Count check guards the read of the last element.
			while(_arcades.Count > 0 && _arcades[_arcades.Count - 1].Pos < 500f && counter < 10) {
				counter++;
				AddNewArcadeBlock();
			}

			for(int i = 0; i < _bonusPool.Length; i++) {
				List<CarView> pool = _bonusPool[i];
				if(pool != null) {
					for(int j = 0; j < pool.Count; j++) {
						CarView view = pool[j];
						if(view.Visible) {
							view.DoUpdate(dt, vel, 0f, 0f);
							if(Bonuses.IsActive(BonusType.Magnet) && view.Type == CarType.Coin && !view.IsFly && Mathf.Abs(view.Pos - Bee.Pos) < 5f) {
								view.FlyToPlayer(PlayerLoader.Loader.View.transform);
							}
							if(view.Pos < 0f) {
								view.Visible = false;
							}
						}
					}
				}
			}
		}
	}

	public override void CarsSoundPause(bool pause) {
		base.CarsSoundPause(pause);
	}

	protected override void HideRoad() {
		base.HideRoad();
		for(int i = 0; i < _arcades.Count; i++) {
			_arcades[i].Visible = false;
		}
		_arcades.Clear();
		for(int i = 0; i < _bonusPool.Length; i++) {
			List<CarView> pool = _bonusPool[i];
			if(pool != null) {
				for(int j = 0; j < pool.Count; j++) {
					pool[j].Visible = false;
				}
			}
		}
	}

	public int Blocks {
		get {
			return _counter;
		}
	}
}
