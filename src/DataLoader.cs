/*
 * Keeps a single persistent loader object that holds the game run mode, starts the data load and
 * handles in-app purchases. Awake keeps the first instance and destroys later ones. Start waits
 * for DataStorage.Load, then issues the login command and marks loading done. Purchase records a
 * paid transaction and credits its product, rewards and ad removal straight away, then saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using utils;
using UnityEngine.Analytics;
using System.Linq;
using Stores;

internal class DataLoader : ExtMonoBeh
{
	private bool _isLoaded;
	[SerializeField] private GameRunMode _gameRunMode;
	public static DataLoader Instance { get; private set; }

	public static void SwitchToArcade()
	{
		Instance._gameRunMode = GameRunMode.Arcade;
	}

	public static void SwitchToSurvive()
	{
		Instance._gameRunMode = GameRunMode.Survive;
	}

	public static bool IsSurvive
	{
		get { return Instance._gameRunMode == GameRunMode.Survive; }
	}

	public static bool IsArcade
	{
		get { return Instance._gameRunMode == GameRunMode.Arcade; }
	}

	#region Unity lifecycle
	private void Awake()
	{
		// A later copy is destroyed so the static Instance keeps pointing at the first one, which
		// survives scene loads.
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);

			gameObject.AddComponent<Net>();
			RemoteSettings.Updated += OnUpdateRemoteSettings;
		}
	}

	private IEnumerator Start()
	{
		yield return DataStorage.Load();
		yield return new WaitForSeconds(0.1f);

		new CmdLogin(null).DoIt();
		_isLoaded = true;
	}
	#endregion

	public bool IsLoaded
	{
		get { return _isLoaded; }
	}

	private void OnUpdateRemoteSettings()
	{
		// Each remote entry falls back to a built-in JSON object when the setting is absent, and
		// the list replaces DataStorage's other games.
		JSONArray ja = new JSONArray();
		ja.Add(JSON.Parse(RemoteSettings.GetString("other0", "{\"name\":\"bp\", \"icon\":\"http://games.example/icons/bbr_bp.png\", \"url\":\"https://play.google.com/store/apps/details?id=com.example.bp\"}")));
		ja.Add(JSON.Parse(RemoteSettings.GetString("other1", "{\"name\":\"bp\", \"icon\":\"http://games.example/icons/bbr_sparta.png\", \"url\":\"https://play.google.com/store/apps/details?id=com.example.sparta\"}")));
		ja.Add(JSON.Parse(RemoteSettings.GetString("other2", "{\"name\":\"bp\", \"icon\":\"http://games.example/icons/bbr_farsh.png\", \"url\":\"https://play.google.com/store/apps/details?id=com.example.farsh_inap\"}")));

		DataStorage.LoadOtherGames(ja);
	}

	private readonly Dictionary<string, string> _purchases = new Dictionary<string, string>();

	/// <summary>
	/// Asks the store for sku. A paid answer is recorded under its transaction and verified, which
	/// grants the product; the current screen then says whether the purchase went through.
	/// </summary>
	public static void Purchase(string sku, Action<bool> onDone)
	{
		InappManager.instance.Purchase(sku, (transactionId, paid) =>
		{
			if (paid)
			{
				Instance._purchases[transactionId] = sku;
				Instance.OnPurchaseVerified(transactionId, "purchased");
			}
			ScreenManager.CurManager.SwitchScreen(paid ? "message txt_shop_buysuccess" : "message txt_shop_buyfailed");
			if (onDone != null) onDone(paid);
		});
	}

	private void OnPurchaseVerified(string transactionId, string state)
	{
		// Only transactions recorded by Purchase are granted, and each is removed after granting,
		// so a repeated call for it does nothing.
		if (_purchases.ContainsKey(transactionId))
		{
			string sku = _purchases[transactionId];

			InappProduct product = DataStorage.Inapps.FirstOrDefault(x => x.Sku == sku);
			if (product != null)
			{
				DataStorage.Player.GainReward(product.Reward, product.Value, ResPlace.Store);
			}

			// Any verified purchase turns ads off, even one whose sku matches no product.
			DataStorage.Player.OffAdv = true;

			Analytics.CustomEvent("inapp_" + sku);

			_purchases.Remove(transactionId);
			Saver.DoSave();
		}
	}
}
