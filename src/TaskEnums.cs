/// <summary>
/// Daily task types. None marks an empty slot; the ten real types take 1..10 because
/// PlayerModel.UpdateTasks draws them with Random.Range(1, 11). Saved and looked up by name.
/// </summary>
public enum TaskType
{
    None = 0,
    DodgeBike, DodgeBus, DodgeCar, DodgeScores, NoBreak,
    TakeCoins, TakeScores, UseHelmet, UseNitro, UseUmbrella
}

/// <summary>
/// Arcade task types, saved and parsed by name.
/// </summary>
public enum ArcadeTaskType
{
    None,
    DodgeBike, DodgeBus, DodgeCar, DodgeScores, NoBreak, TakeCoins, TakeScores,
    UseHelmet, UseNitro, UseUmbrella, DontUseUmbrella, BusGlass, CarGlass, MotoGlass,
    InTurbulence, OutTurbulence, MaxVel, MinTime
}

/// <summary>
/// Level achievement kinds; the names build the achiev_ text keys and icon paths.
/// </summary>
public enum AchievType
{
    Dodge, Motoglass, Busglass, Carglass, Nitro, Nobrakes, Maxvel, Noturbulent, Noumbrella, NoElectro
}

public enum AchieveType
{
    LevelCount
}
