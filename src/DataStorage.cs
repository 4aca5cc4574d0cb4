/*
 * Holds the game's static data and loads it in a fixed order as a coroutine, pausing 0.1 s between
 * stages. The stages run as language, parameters, tasks, saved player and options, blocks, levels,
 * missions, cars, flyer parameters, then purchase products. The order matters because later stages
 * read earlier ones: player tasks are updated after the save loads, and owned flyers are refreshed
 * after the flyer table fills. IsLoaded turns true only at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using utils;

internal static class DataStorage
{
	private static Saver _saver;
	private static Lang _lang;

	public static PlayerModel Player = new PlayerModel();
	public static Options Options = new Options();
	public static ParamsModel Params = new ParamsModel();
	public static bool IsLoaded;
	public static List<OtherGame> OtherGames = new List<OtherGame>();

	public static Blocks Blocks;

	public static IEnumerator Load()
	{
		_lang = new Lang();
		_lang.Load();

		yield return new WaitForSeconds(0.1f);

		Params.Load();

		yield return new WaitForSeconds(0.1f);

		TasksStorage.Load();

		yield return new WaitForSeconds(0.1f);

		_saver = new Saver();
		_saver.AddWanter(Player);
		_saver.AddWanter(Options);
		_saver.Load();

		Player.UpdateTasks();

		yield return new WaitForSeconds(0.1f);

		Blocks = global::Blocks.Load();

		yield return new WaitForSeconds(0.1f);

		LevelStorage.Load();

		yield return new WaitForSeconds(0.1f);

		ALevelStorage.Load();
		// Mission stars are computed once the mission scores and the missions are loaded.
		Player.UpdateALevelStarsVal();

		yield return new WaitForSeconds(0.1f);

		CarStorage.Load();



		yield return new WaitForSeconds(0.1f);

		// The last flyer with price_type 0 is remembered as the free one, given to a player who
		// owns none.
		FlyerModel free = null;
		for (int i = 0; i < Flyers.Length; i++)
		{
			// Each id in Flyers names a JSON text asset under params/; the record gets that id and
			// a zero_score_speed one below max_speed, e.g. 20 gives 19.
			FlyerModel fly = JsonUtility.FromJson<FlyerModel>(Resources.Load<TextAsset>("params/" + Flyers[i]).text);
			fly.id = Flyers[i];
			fly.zero_score_speed = fly.max_speed - 1;

			if (fly.price_type == 0)
				free = fly;

			// Dictionary.Add throws on a repeated id, so Flyers must hold distinct names and Load
			// must run only once.
			Bugs.Add(fly.id, fly);
		}

		yield return new WaitForSeconds(0.1f);

		if (Player.Bugs.Count == 0 && free != null)
			Player.BuyBug(free.id);

		for (int i = 0; i < Player.Bugs.Count; i++)
		{
			Player.Bugs[i].UpdateParams();
		}

		yield return new WaitForSeconds(0.1f);

		LoadInappProducts();

		yield return new WaitForSeconds(0.1f);

		IsLoaded = true;
	}

	public enum BUG_BUY_TYPE { Free, Coins, Jems, Video, Endless }

	public static void LoadOtherGames(JSONArray ar)
	{
		OtherGames.Clear();

		for (int i = 0; i < ar.Count; i++)
		{
			// Null entries are skipped; each kept game starts loading its icon on the loader's
			// coroutine runner, so its Icon stays null until that finishes.
			if (ar[i] == null) continue;

			OtherGame og = new OtherGame();

			og.Url = ar[i].GetKey("url", "");
			og.Name = ar[i].GetKey("name", "");

			DataLoader.Instance.StartCoroutine(og.LoadPictureEnumerator(ar[i].GetKey("icon", "")));

			OtherGames.Add(og);
		}
	}

	public static Dictionary<string, FlyerModel> Bugs = new Dictionary<string, FlyerModel>();
	public static List<InappProduct> Inapps = new List<InappProduct>();
	public static string[] Flyers = { "bee0", "bug0", "dragonfly0", "bee1", "bug1", "dragonfly1", "bee2", "bug2", "dragonfly2" };

	private static void LoadInappProducts()
	{
		// Each product pairs a reward type and amount with a price type and amount; Purchase looks
		// products up by Sku.
		Inapps.Add(new InappProduct() { Sku = "adv_coins", Reward = ResType.Coin, Value = 80, BuyType = ResType.Video, BuyValue = 10 });

		Inapps.Add(new InappProduct() { Sku = "coins1", Reward = ResType.Coin, Value = 300, BuyType = ResType.Jem, BuyValue = 6 });
		Inapps.Add(new InappProduct() { Sku = "coins2", Reward = ResType.Coin, Value = 1600, BuyType = ResType.Jem, BuyValue = 30 });
		Inapps.Add(new InappProduct() { Sku = "coins3", Reward = ResType.Coin, Value = 5500, BuyType = ResType.Jem, BuyValue = 100 });

		Inapps.Add(new InappProduct() { Sku = "adv_jems", Reward = ResType.Jem, Value = 2, BuyType = ResType.Video, BuyValue = 5 });

		Inapps.Add(new InappProduct() { Sku = "jems1", Reward = ResType.Jem, Value = 30, BuyType = ResType.IAP, BuyValue = 6 });
		Inapps.Add(new InappProduct() { Sku = "jems2", Reward = ResType.Jem, Value = 100, BuyType = ResType.IAP, BuyValue = 18 });
		Inapps.Add(new InappProduct() { Sku = "jems3", Reward = ResType.Jem, Value = 270, BuyType = ResType.IAP, BuyValue = 45 });
	}

	public enum ConstVal
	{
		TIMER_VIDEO_BANK = 300,
		COMBO_MAX = 3
	}
}
