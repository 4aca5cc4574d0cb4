/*
 * Saveable player state under the "player" key: currencies, level and arcade scores, task slots,
 * owned flyers and achievement counters. Load either resets to defaults for an older save version
 * or reads every field, then pads empty task lists to three slots; Save writes the current version
 * back. Helpers ending in Saver.DoSave persist at once, while GainReward, Pay, BuyUpgrade and the
 * score setters only change memory. UpdateTasks refills expired empty task slots from DataStorage
 * and TasksStorage, and SyncScores posts the current level's score to the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using utils;

class PlayerModel : IWantSave
{
	public int Coins { get; private set; }
	public int Jems { get; private set; }
	public List<LevelScores> Scores;
	public List<ALevelScores> AScores;
	public int TaskResetTimer;
	public List<UserTask> Tasks;
	public List<UserArcadeTask> ArcadeTasks;
	public List<UserFlyer> Bugs;
	public bool OffAdv;
	public int Flyer;
	public int curFlyer;
	public bool IsLeft;
	public int[] Achieve = new int[4];

	/// <summary>
	/// Saves whose "ver" is below this value are discarded by Load and replaced with starting
	/// defaults.
	/// </summary>
	private int _ver = 3;
	public string Vid = "";
	public string Name = "";
	public bool AskControll;
	public bool ShowTapJoy;
	public int TaskCounter;
	public int ALevelStars;

	public PlayerModel()
	{
		WanterName = "player";
	}

	public override void Load(JSONNode data)
	{
		var saveVer = data.GetInt("ver");
		// Example: a save written with ver 2 keeps none of its lists or coins; the player restarts
		// with 500 coins and empty collections.
		if (saveVer < _ver)
		{
			Coins = 500;
			AskControll = true;
			ShowTapJoy = true;
			Scores = new List<LevelScores>();
			AScores = new List<ALevelScores>();
			Tasks = new List<UserTask>();
			ArcadeTasks = new List<UserArcadeTask>();
			Bugs = new List<UserFlyer>();
			IsLeft = false;
			AskControll = true;
		}
		else
		{
			Vid = data.GetKey("vid");
			Name = data.GetKey("name");
			Coins = data.GetInt("coins", 500);
			Jems = data.GetInt("jems");
			TaskCounter = data.GetInt("task_counter");
			Scores = data.GetList("scores", LevelScores.FromJson);
			AScores = data.GetList("ascores", ALevelScores.FromJson);
			Tasks = data.GetList("tasks", UserTask.FromJson);
			ArcadeTasks = data.GetList("atasks", UserArcadeTask.FromJson);
			Flyer = data.GetInt("flyer");
			Bugs = data.GetList("bugs", UserFlyer.FromJson);
			IsLeft = data.GetBool("is_left");
			AskControll = data.GetBool("ask_controll", true);
			ShowTapJoy = data.GetBool("show_tapjoy", true);
			OffAdv = data.GetBool("offadv");
			Achieve[0] = data.GetInt("achieve1");
			Achieve[1] = data.GetInt("achieve2");
			Achieve[2] = data.GetInt("achieve3");
			Achieve[3] = data.GetInt("achieve4");
		}

		// Runs on both branches so a fresh or emptied save always has three placeholder slots for
		// UpdateTasks to fill.
		if (Tasks.Count == 0)
		{
			for (int i = 0; i < 3; i++)
			{
				var task = new UserTask { Type = TaskType.None };
				Tasks.Add(task);
			}
		}
		if (ArcadeTasks.Count == 0)
		{
			for (int i = 0; i < 3; i++)
			{
				var task = new UserArcadeTask { Task = { Type = ArcadeTaskType.None } };
				ArcadeTasks.Add(task);
			}
		}
	}

	public override void Save(JSONNode data)
	{
		data.Add("ver", _ver);
		data.Add("vid", Vid);
		data.Add("name", Name);
		data.Add("coins", Coins);
		data.Add("jems", Jems);
		data.Add("task_counter", TaskCounter);
		data.Add("flyer", Flyer);

		data.Add("is_left", IsLeft);
		data.Add("ask_controll", AskControll);
		data.Add("show_tapjoy", ShowTapJoy);
		data.Add("offadv", OffAdv);

		data.Add("scores", Scores, LevelScores.ToJson);
		data.Add("ascores", AScores, ALevelScores.ToJson);
		data.Add("tasks", Tasks, UserTask.ToJson);
		data.Add("atasks", ArcadeTasks, UserArcadeTask.ToJson);
		data.Add("bugs", Bugs, UserFlyer.ToJson);

		data.Add("achieve1", Achieve[0]);
		data.Add("achieve2", Achieve[1]);
		data.Add("achieve3", Achieve[2]);
		data.Add("achieve4", Achieve[3]);
	}

	/// <summary>
	/// Keeps the best score and a sticky completion flag, but overwrites achievement, loose, coins
	/// and blocks with the latest run: stored 120 and a new 90 keeps 120 while the other fields
	/// take the new values.
	/// </summary>
	public void SaveScores(string levelName, int scores, float achiev,
		bool isComplete, int loose, int coins, int blocks)
	{
		for (int i = 0; i < Scores.Count; i++)
		{
			if (Scores[i].Name == levelName)
			{
				if (Scores[i].Scores < scores)
				{
					Scores[i].Scores = scores;
				}
				Scores[i].Achiev = achiev;
				if (!Scores[i].IsComplete)
				{
					Scores[i].IsComplete = isComplete;
				}
				Scores[i].Loose = loose;
				Scores[i].Coins = coins;
				Scores[i].Blocks = blocks;
				return;
			}
		}
		var sc = new LevelScores
		{
			Name = levelName,
			Achiev = achiev,
			Scores = scores,
			IsComplete = isComplete,
			Loose = loose,
			Coins = coins,
			Blocks = blocks
		};
		Scores.Add(sc);
	}

	/// <summary>
	/// When no entry matches, returns a fresh LevelScores that is not added to the list, so changes
	/// to it are not kept.
	/// </summary>
	public LevelScores GetScores(string levelName)
	{
		for (int i = 0; i < Scores.Count; i++)
		{
			if (Scores[i].Name == levelName)
			{
				return Scores[i];
			}
		}
		return new LevelScores();
	}

	/// <summary>
	/// Only raises an existing arcade score; a lower result leaves it unchanged.
	/// </summary>
	public void SaveAScores(string levelName, int scores)
	{
		for (int i = 0; i < AScores.Count; i++)
		{
			if (AScores[i].Name == levelName)
			{
				if (AScores[i].Scores < scores)
				{
					AScores[i].Scores = scores;
				}
				return;
			}
		}
		var sc = new ALevelScores
		{
			Name = levelName,
			Scores = scores
		};
		AScores.Add(sc);
	}

	public ALevelScores GetAScores(string levelName)
	{
		for (int i = 0; i < AScores.Count; i++)
		{
			if (AScores[i].Name == levelName)
			{
				return AScores[i];
			}
		}
		return new ALevelScores();
	}

	public void UpdateTasks()
	{
		// Collects whether any slot changed so both loops cost a single save at the end.
		bool needSave = false;
		for (int i = 0; i < Tasks.Count; i++)
		{
			var task = Tasks[i];
			if (task.Type == TaskType.None && task.Timer <= Helper.TimeStamp)
			{
				task.Timer = 0;
				// Range on ints excludes the upper bound, giving 1 to 10; the loop steps to the
				// next type, wrapping 10 to 0 and then to 1, until an unused type is found or 11
				// steps pass, after which the current type is kept.
				var type = UnityEngine.Random.Range(1, 11);
				for (int j = 0; Tasks.FirstOrDefault(x => x.Type == (TaskType) type) != null && j < 11; j++)
				{
					type = (type + 1) % 11;
					if (type == 0)
					{
						type++;
					}
				}
				task.Type = (TaskType) type;
				var prm = DataStorage.Params.Tasks[task.Type];
				task.Timer = 0;
				task.Progress = 0;
				// One index picks both value and reward so they stay paired.
				var rng = UnityEngine.Random.Range(0, prm.Values.Length);
				task.Value = prm.Values[rng];
				task.Reward = prm.Rewards[rng];
				needSave = true;
			}
		}

		for (int i = 0; i < ArcadeTasks.Count; i++)
		{
			var task = ArcadeTasks[i];
			if (task.Task.Type == ArcadeTaskType.None && task.Timer <= Helper.TimeStamp)
			{
				// Rerolls while the type is already held, or the reward exceeds what TaskCounter
				// allows: reward above 1 needs TaskCounter of at least 1, above 2 needs at least
				// 3. After ten rerolls it makes up to TasksStorage.Count further draws checking
				// only uniqueness, then keeps the last draw.
				var model = TasksStorage.GetRandomTask();
				var fnd = ArcadeTasks.FirstOrDefault(x => x.Task.Type == model.Type);
				var wtch = 0;
				while (fnd != null ||
				       model.Reward > 1 && TaskCounter == 0 ||
				       model.Reward > 2 && TaskCounter < 3)
				{
					model = TasksStorage.GetRandomTask();
					fnd = ArcadeTasks.FirstOrDefault(x => x.Task.Type == model.Type);
					wtch++;
					if (wtch <= 10) continue;

					for (int j = 0; j < TasksStorage.Count; j++)
					{
						model = TasksStorage.GetRandomTask();
						fnd = ArcadeTasks.FirstOrDefault(x => x.Task.Type == model.Type);
						if (fnd == null)
						{
							break;
						}
					}
					break;
				}
				task.Task = model;
				task.Timer = 0;
				task.IsComplete = false;
				needSave = true;
			}
		}

		if (needSave)
		{
			Saver.DoSave();
		}
	}

	public void AddCoins(int value)
	{
		Coins += value;
		Saver.DoSave();
	}

	/// <summary>
	/// Clamps at zero: 30 coins minus 50 leaves 0.
	/// </summary>
	public void SubCoins(int value)
	{
		if (Coins < value)
			Coins = 0;
		else
			Coins -= value;
		Saver.DoSave();
	}

	public void AddJems(int value)
	{
		Jems += value;
		Saver.DoSave();
	}

	public void SubJems(int value)
	{
		if (Jems < value)
			Jems = 0;
		else
			Jems -= value;
		Saver.DoSave();
	}

	/// <summary>
	/// Does nothing if the flyer is owned; otherwise charges the price in the currency given by
	/// price_type, and new upgrade levels start at zero so UpdateParams adds no steps.
	/// </summary>
	public void BuyBug(string id)
	{
		var prms = DataStorage.Bugs[id];
		var bug = Bugs.FirstOrDefault(x => x.Id == prms.id);
		if (bug != null)
		{
			return;
		}
		if (prms.price_type == (int) ResType.Coin)
		{
			Coins -= prms.price;
		}
		else if (prms.price_type == (int) ResType.Jem)
		{
			Jems -= prms.price;
		}
		var bg = new UserFlyer {
			Id = id,
			Ups = new int[prms.ups.Count]
		};
		bg.UpdateParams();
		Bugs.Add(bg);
		Saver.DoSave();
	}
	/// <summary>
	/// Same as BuyBug without charging any price.
	/// </summary>
	public void GetBug(string id)
	{
		var prms = DataStorage.Bugs[id];
		var bug = Bugs.FirstOrDefault(x => x.Id == prms.id);
		if (bug != null)
		{
			return;
		}
		var bg = new UserFlyer { Id = id,
			Ups = new int[prms.ups.Count]};
		bg.UpdateParams();
		Bugs.Add(bg);
		Saver.DoSave();
	}
	/// <summary>
	/// Raises the upgrade level and adds one step to the live parameter; returns the new level, or
	/// 0 when the flyer is not owned.
	/// </summary>
	public int BuyUpgrade(string id, int idx)
	{
		for (int i = 0; i < Bugs.Count; i++)
		{
			if (Bugs[i].Id == id)
			{
				Bugs[i].Ups[idx]++;
				var val = Bugs[i].Params.ups[idx].param;
				Bugs[i].Params.SetParamVal(val,Bugs[i].Params.GetParamVal(val)+Bugs[i].Params.ups[idx].step);
				return Bugs[i].Ups[idx];
			}
		}
		return 0;
	}

	public void GainReward(ResType type, int val, ResPlace desc)
	{
		if (val == 0)
		{
			return;
		}
		if (type == ResType.Coin)
		{
			Coins += val;
			return;
		}

		if (type == ResType.Jem)
		{
			Jems += val;
			return;
		}
	}

	public void Pay(ResType type, int val, ResPlace desc, string what = "pay")
	{
		if (val == 0)
		{
			return;
		}
		if (type == ResType.Coin)
		{
			Coins -= val;
			return;
		}
		if (type == ResType.Jem)
		{
			Jems -= val;
			return;
		}
	}

	/// <summary>
	/// Only a changed name is saved and triggers a score sync.
	/// </summary>
	public void SetName(string n)
	{
		if (Name != n)
		{
			Name = n;
			Saver.DoSave();
			SyncScores();
		}
	}
	
	public void SyncScores()
	{
		// Without a Vid nothing is sent.
		if (!string.IsNullOrEmpty(Vid))
		{
			var scorez = GetScoresForTop();
			// The signature hashes the same score fields sent in the query, in a fixed order with
			// fixed separators, so the values and their order must match.
			var skey = Helper.Md5Sum("fudog"
				+ scorez.Scores + "bouncer" + scorez.Loose
				+ "." + scorez.Coins
				+ "." + scorez.Blocks);
			
			Net.Request("save", null,
				"&vid=" + Vid +
				"&s=" + scorez.Scores +
				"&l=" + scorez.Loose +
				"&c=" + scorez.Coins +
				"&b=" + scorez.Blocks +
				"&skey=" + skey +
				"&n=" + Uri.EscapeDataString(Name)
			);
		}
	}

	/// <summary>
	/// Picks the current level's name, else "arcade", else "survivel" plus the set number, e.g. set
	/// 2 gives "survivel2"; it reads through DataStorage.Player rather than this instance.
	/// </summary>
	public LevelScores GetScoresForTop()
	{
		string levName;
		if (GameData.LevelData != null)
		{
			levName = GameData.LevelData.Name;
		}
		else if (DataLoader.IsArcade)
		{
			levName = "arcade";
		}
		else
		{
			levName = "survivel" + GameData.Set;
		}
		return DataStorage.Player.GetScores(levName);
	}

	/// <summary>
	/// Levels with a zero first threshold are skipped; each other level adds up to three stars,
	/// e.g. thresholds 100/200/300 and score 250 add 2.
	/// </summary>
	public void UpdateALevelStarsVal()
	{
		ALevelStars = 0;
		for (int i = 0; i < ALevelStorage.Levels.Count; i++)
		{
			if (ALevelStorage.Levels[i].Star1 == 0)
				continue;

			var scores = GetAScores(ALevelStorage.Levels[i].Name);
			if (scores.Scores >= ALevelStorage.Levels[i].Star1)
				ALevelStars++;
			if (scores.Scores >= ALevelStorage.Levels[i].Star2)
				ALevelStars++;
			if (scores.Scores >= ALevelStorage.Levels[i].Star3)
				ALevelStars++;
		}
	}
}
