/*
 * Tracks one run's progress toward a single achievement or arcade task in _value, which gameplay
 * event methods such as DodgeCar, UseNitro and UseHelmet feed. A Setup overload must run first to
 * pick the goal and zero every counter. If an arcade task is set, IsComplete judges by it;
 * otherwise the achievement type decides. Several event methods also advance matching tasks in
 * DataStorage.Player.Tasks whatever the goal. For "no"-style goals, _value counts violations, so
 * success means it stayed at zero.
 */
using UnityEngine;

class AchievController {
	private AchievType _type;
	private ArcadeTaskType _arcade;
	private float _value;
	private bool _breakUsed;
	/// <summary>
	/// Holds nitro units not yet reported to user tasks. UseNitro keeps the fraction between calls
	/// so that small amounts add up.
	/// </summary>
	private float _taskNitro;

	public float Value {
		get {
			return _value;
		}
	}

	public bool BreakUsed {
		get {
			return _breakUsed;
		}
	}

	/// <summary>
	/// Sets _arcade to None, so IsComplete judges by _type alone.
	/// </summary>
	public void Setup(AchievType type) {
		_type = type;
		_arcade = ArcadeTaskType.None;
		_value = 0f;
		_breakUsed = false;
		_taskNitro = 0f;
	}

	/// <summary>
	/// _type goes back to Dodge, which only DodgeCar reads and only without a task, so an earlier
	/// achievement adds nothing to the task's _value.
	/// </summary>
	public void Setup(ArcadeTaskType type) {
		_type = AchievType.Dodge;
		_arcade = type;
		_value = 0f;
		_breakUsed = false;
		_taskNitro = 0f;
	}

	/// <summary>
	/// Adds the score only if the dodge fits the goal. Any dodge counts for the Dodge achievement
	/// or the DodgeScores task; the DodgeCar, DodgeBus and DodgeBike tasks count only the matching
	/// vehicle.
	/// </summary>
	public void DodgeCar(CarType car, float scores) {
		switch(_arcade) {
		case ArcadeTaskType.None:
			switch(_type) {
			case AchievType.Dodge:
				_value += scores;
				break;
			}
			break;
		case ArcadeTaskType.DodgeScores:
			_value += scores;
			break;
		case ArcadeTaskType.DodgeCar:
			if(car == CarType.Car) {
				_value += scores;
			}
			break;
		case ArcadeTaskType.DodgeBus:
			if(car == CarType.Bus) {
				_value += scores;
			}
			break;
		case ArcadeTaskType.DodgeBike:
			if(car == CarType.Bike) {
				_value += scores;
			}
			break;
		}
		// No early exit, so every matching task advances. Vehicle tasks count one per dodge, while
		// DodgeScores adds the score rounded down: 7.9 adds 7.
		for(int i = 0; i < DataStorage.Player.Tasks.Count; i++) {
			UserTask task = DataStorage.Player.Tasks[i];
			if(task.Type == TaskType.DodgeBike && car == CarType.Bike) {
				task.Progress++;
			}
			if(task.Type == TaskType.DodgeBus && car == CarType.Bus) {
				task.Progress++;
			}
			if(task.Type == TaskType.DodgeCar && car == CarType.Car) {
				task.Progress++;
			}
			if(task.Type == TaskType.DodgeScores) {
				task.Progress += Mathf.FloorToInt(scores);
			}
		}
	}

	/// <summary>
	/// Assigns rather than adds, because NoBreak and Nobrakes complete only while _value stays near
	/// zero, so any braking fails them.
	/// </summary>
	public void DoBreak(float val) {
		_breakUsed = true;
		switch(_arcade) {
		case ArcadeTaskType.NoBreak:
			_value = 1f;
			break;
		}
		switch(_type) {
		case AchievType.Nobrakes:
			_value = 1f;
			break;
		}
	}

	public void UseNitro(float val) {
		switch(_arcade) {
		case ArcadeTaskType.UseNitro:
			_value += val * 10f;
			break;
		}
		switch(_type) {
		case AchievType.Nitro:
			_value += val * 10f;
			break;
		}
		// Each UseNitro task gets only whole units, and the fraction stays here. With val 0.03
		// each call adds 0.3, so the fourth call reaches 1.2, reports 1 and keeps 0.2.
		_taskNitro += val * 10f;
		int intVal = Mathf.FloorToInt(_taskNitro);
		if(intVal > 0) {
			for(int i = 0; i < DataStorage.Player.Tasks.Count; i++) {
				UserTask task = DataStorage.Player.Tasks[i];
				if(task.Type == TaskType.UseNitro) {
					task.Progress += intVal;
				}
			}
			_taskNitro -= intVal;
		}
	}

	public void UseHelmet(CarType car) {
		switch(_arcade) {
		case ArcadeTaskType.UseHelmet:
			_value++;
			break;
		case ArcadeTaskType.BusGlass:
			if(car == CarType.Bus) {
				_value++;
			}
			break;
		case ArcadeTaskType.CarGlass:
			if(car == CarType.Car) {
				_value++;
			}
			break;
		case ArcadeTaskType.MotoGlass:
			if(car == CarType.Bike) {
				_value++;
			}
			break;
		}
		switch(_type) {
		case AchievType.Busglass:
			if(car == CarType.Bus) {
				_value++;
			}
			break;
		case AchievType.Carglass:
			if(car == CarType.Car) {
				_value++;
			}
			break;
		case AchievType.Motoglass:
			if(car == CarType.Bike) {
				_value++;
			}
			break;
		}
		// Stops at the first UseHelmet task, so only one such task advances per call, unlike the
		// dodge loop.
		for(int i = 0; i < DataStorage.Player.Tasks.Count; i++) {
			UserTask task = DataStorage.Player.Tasks[i];
			if(task.Type == TaskType.UseHelmet) {
				task.Progress++;
				break;
			}
		}
	}

	public void SetVelocity(float val) {
		switch(_arcade) {
		case ArcadeTaskType.MaxVel:
			if(val > _value) {
				_value = val;
			}
			break;
		}
		switch(_type) {
		case AchievType.Maxvel:
			if(val > _value) {
				_value = val;
			}
			break;
		}
	}

	/// <summary>
	/// Both umbrella tasks count uses. UseUmbrella needs enough of them to reach the target, while
	/// for DontUseUmbrella and Noumbrella a single use moves _value off zero and fails.
	/// </summary>
	public void UseUmbrella() {
		switch(_arcade) {
		case ArcadeTaskType.DontUseUmbrella:
		case ArcadeTaskType.UseUmbrella:
			_value++;
			break;
		}
		switch(_type) {
		case AchievType.Noumbrella:
			_value++;
			break;
		}
		for(int i = 0; i < DataStorage.Player.Tasks.Count; i++) {
			UserTask task = DataStorage.Player.Tasks[i];
			if(task.Type == TaskType.UseUmbrella) {
				task.Progress++;
				break;
			}
		}
	}

	/// <summary>
	/// InTurbulence needs enough entries to reach the target, while OutTurbulence and Noturbulent
	/// fail on the first.
	/// </summary>
	public void Turbulent() {
		switch(_arcade) {
		case ArcadeTaskType.InTurbulence:
		case ArcadeTaskType.OutTurbulence:
			_value++;
			break;
		}
		switch(_type) {
		case AchievType.Noturbulent:
			_value++;
			break;
		}
	}

	public void Electricity(float val) {
		switch(_type) {
		case AchievType.NoElectro:
			_value += val;
			break;
		}
	}

	public void TakeCoin() {
		switch(_arcade) {
		case ArcadeTaskType.TakeCoins:
			_value++;
			break;
		}
		for(int i = 0; i < DataStorage.Player.Tasks.Count; i++) {
			UserTask task = DataStorage.Player.Tasks[i];
			if(task.Type == TaskType.TakeCoins) {
				task.Progress++;
				break;
			}
		}
	}

	/// <summary>
	/// MinTime sums elapsed time, which must end at or below the target. TakeScores instead copies
	/// the current GameData.Scores total.
	/// </summary>
	public void AddTime(float val) {
		switch(_arcade) {
		case ArcadeTaskType.MinTime:
			_value += val;
			break;
		}
		switch(_arcade) {
		case ArcadeTaskType.TakeScores:
			_value = GameData.Scores;
			break;
		}
	}

	/// <summary>
	/// Merges this run into a stored best. Counting achievements keep the larger value, "no"-style
	/// ones the smaller, and any other type keeps old.
	/// </summary>
	public float CheckAchievBest(float old) {
		switch(_type) {
		case AchievType.Dodge:
		case AchievType.Motoglass:
		case AchievType.Busglass:
		case AchievType.Carglass:
		case AchievType.Maxvel:
			return Mathf.Max(_value, old);
		case AchievType.Nitro:
			return Mathf.Max(_value, old);
		case AchievType.Nobrakes:
		case AchievType.Noturbulent:
		case AchievType.Noumbrella:
		case AchievType.NoElectro:
			return Mathf.Min(_value, old);
		default:
			return old;
		}
	}

	public bool IsComplete(float target) {
		if(_arcade != ArcadeTaskType.None) {
			return IsComplete(_arcade, _value, target);
		}
		return IsComplete(_type, _value, target);
	}

	public static bool IsComplete(AchievType type, float val, float target) {
		switch(type) {
		case AchievType.Dodge:
		case AchievType.Nitro:
		case AchievType.Motoglass:
		case AchievType.Busglass:
		case AchievType.Carglass:
		case AchievType.Maxvel:
			// Rounds both sides, so 9.6 against a target of 10 counts as complete.
			return Mathf.RoundToInt(val) >= Mathf.RoundToInt(target);
		case AchievType.Nobrakes:
		case AchievType.Noturbulent:
		case AchievType.Noumbrella:
		case AchievType.NoElectro:
			// Ignores the target; the small tolerance absorbs float noise around zero.
			return val <= 0.001f;
		default:
			return false;
		}
	}

	public static bool IsComplete(ArcadeTaskType type, float val, float target) {
		switch(type) {
		case ArcadeTaskType.TakeCoins:
		case ArcadeTaskType.UseUmbrella:
		case ArcadeTaskType.UseHelmet:
		case ArcadeTaskType.MotoGlass:
		case ArcadeTaskType.BusGlass:
		case ArcadeTaskType.CarGlass:
		case ArcadeTaskType.DodgeBike:
		case ArcadeTaskType.DodgeBus:
		case ArcadeTaskType.DodgeCar:
		case ArcadeTaskType.DodgeScores:
		case ArcadeTaskType.InTurbulence:
		case ArcadeTaskType.MaxVel:
		case ArcadeTaskType.TakeScores:
		case ArcadeTaskType.UseNitro:
			return Mathf.RoundToInt(val) >= Mathf.RoundToInt(target);
		case ArcadeTaskType.NoBreak:
		case ArcadeTaskType.DontUseUmbrella:
		case ArcadeTaskType.OutTurbulence:
			return val <= 0.001f;
		case ArcadeTaskType.MinTime:
			// Lower is better here: a time of 45.4 rounds to 45 and passes a target of 45.
			return Mathf.RoundToInt(val) <= Mathf.RoundToInt(target);
		default:
			return false;
		}
	}

	public static float GetBest(AchievType type, float val0, float val1) {
		switch(type) {
		case AchievType.Dodge:
		case AchievType.Nitro:
		case AchievType.Motoglass:
		case AchievType.Busglass:
		case AchievType.Carglass:
		case AchievType.Maxvel:
			return Mathf.Max(val0, val1);
		case AchievType.Nobrakes:
		case AchievType.Noturbulent:
		case AchievType.Noumbrella:
		case AchievType.NoElectro:
			return Mathf.Min(val0, val1);
		default:
			return val0;
		}
	}
}
