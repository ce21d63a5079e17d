/// <summary>
/// Parts a cloth is worn on. MainPanel loops 0..7 over the wearable parts.
/// </summary>
public enum ClothType
{
    Hair = 0,
    Dress = 1,
    Coat = 2,
    Shirt = 3,
    Trousers = 4,
    Socks = 5,
    Shose = 6,
    Ornament = 7,
    Suit,
    None,
}

public enum Gender
{
    FEMALE,
    MALE,
}

/// <summary>
/// Player levels, as the LevelInfo table numbers them.
/// </summary>
public enum Level
{
    primary = 1,
    middle,
    seniorMiddle,
    senior,
    highClass,
}

/// <summary>
/// Screens MainPanel switches to.
/// </summary>
public enum Panel
{
    GamePanel,
    LevelPanel,
    RankPanel,
    ShopPanel,
}
