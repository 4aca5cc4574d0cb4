/// <summary>
/// Holds the current run's shared state as static fields: level selection, score and pickup
/// counters, and equipped items. LevelData returns the chosen set's level when Set is 0 or more,
/// else ArcadeTask. Reset clears the counters. Use spends the first slot holding an item by setting
/// it to None and shifting that slot to the end, e.g. [Helmet, Umbrella, None] becomes [Umbrella,
/// None, None].
/// </summary>
internal static class GameData
{
	public static int Level;
	public static bool IsSurvive;
	public static int Scores;
	public static int TakedCoins;
	public static int TakedStars;
	public static int ContinueCounter;
	public static int EndlessVideoCount;

	public static LevelModel LevelData
	{
		get
		{
			if (Set >= 0)
			{
				return SetData.Levels[Level];
			}
			return ArcadeTask;
		}
	}

	public static int Set = -1;

	public static SetModel SetData
	{
		get
		{
			if (Set >= 0)
			{
				return LevelStorage.Sets[Set];
			}
			return null;
		}
	}

	public static void Reset()
	{
		Scores = 0;
		TakedCoins = 0;
		TakedStars = 0;
		ContinueCounter = 0;
		EndlessVideoCount = 0;
		HaveAdvContinue = true;
	}

	public static Equip[] Equips = new Equip[5];

	public static ALevelModel ArcadeMission;

	public static LevelModel ArcadeTask;

	public static UserArcadeTask UserArcadeTask;

	public static bool HaveAdvContinue;

	public static bool Use(Equip eq)
	{
		int ind = -1;
		for (int i = 0; i < Equips.Length; i++)
		{
			if (ind == -1 && Equips[i] == eq)
			{
				Equips[i] = Equip.None;
				ind = i;
				for (int j = i + 1; j < Equips.Length; j++)
				{
					Equip eqq = Equips[j];
					Equips[j] = Equips[j - 1];
					Equips[j - 1] = eqq;
				}
				break;
			}
		}

		return ind >= 0;
	}

	public static bool Equiped(Equip eq)
	{
		for (int i = 0; i < Equips.Length; i++)
		{
			if (Equips[i] == eq)
				return true;
		}
		return false;
	}
}
