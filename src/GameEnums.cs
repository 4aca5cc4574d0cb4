/// <summary>
/// Pickups take 0..8, the indexes of the bonus pools; None and Any lie outside them.
/// </summary>
public enum BonusType
{
    Coin = 0, Star, Helmet, Umbrella, X2, Magnet, Nitro, Break, Undefined,
    None, Any
}

public enum CarType
{
    Default, Car, Bus, Bike, Coin, Helmet, Umbrella
}

/// <summary>
/// The coin continue is one value under three names, as LooseItem, NodeEnd and GameWnd call it.
/// </summary>
public enum LooseItemType
{
    ContinueCoin = 0,
    ContinueCoins = ContinueCoin,
    ContinueItem = ContinueCoin,
    ContinueJems,
    ContinueAd,
    Restart
}

public enum Equip
{
    None = 0, Helmet, Umbrella, Overall
}

public enum BeeColliderType
{
    Dead, Max
}

public enum InOut
{
    Free, In, Out
}

public enum Difficulty
{
    Easy = 0, Normal = 1, Hard = 2
}

public enum GameRunMode
{
    Survive, Arcade
}

/// <summary>
/// First is the default that marks no tutor; the real ones run from Attack to Count.
/// </summary>
public enum Tutor
{
    First = 0, Attack, Count
}
