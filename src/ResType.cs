/// <summary>
/// Flyer price_type 1 is paid in coins and 2 in jems, 3 in videos (DataStorage.BUG_BUY_TYPE).
/// </summary>
public enum ResType
{
    Coin = 1, Jem = 2, Video = 3, IAP = 4
}

public enum ResPlace
{
    Store, Race, Stars, Ads, Arcade, Continue, EndAds, Level, Task, Equip, Upgrade
}

public enum Inapps
{
    jems1, jems2, jems3, remove_ads, subscription
}
