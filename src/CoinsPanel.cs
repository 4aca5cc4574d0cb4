/*
 * Shows the coins collected during the current run as a signed count, or "0" when none have been
 * collected.
 */
using UnityEngine;
using UnityEngine.UI;

class CoinsPanel : ExtMonoBeh
{

    private Text _coins;
    void Awake()
    {
        _coins = GetChild<Text>("txt_coin");
    }

    private int _cache = -1;
    private int _cacheTaked = -1;
    void Update()
    {
        // Skips redrawing while both the coins-plus-collected sum and the collected count match
        // last frame's. Both caches start at -1, which forces a first draw.
        if (_cache == DataStorage.Player.Coins + GameData.TakedCoins && _cacheTaked == GameData.TakedCoins) return;

        _cache = DataStorage.Player.Coins + GameData.TakedCoins;
        _cacheTaked = GameData.TakedCoins;
        if (GameData.TakedCoins > 0)
        {
            _coins.text = "+" + GameData.TakedCoins;
        }
        else
        {
            _coins.text = "0";
        }
    }
}
