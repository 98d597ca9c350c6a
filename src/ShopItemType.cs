/// <summary>
/// Categorizes shop items; None is last at 6, so the default value 0 is Gems, not None.
/// </summary>
public enum ShopItemType
{
    Gems,
    Coins,
    Badges,
    Houses,
    Cars,
    Stickers,
    None
}
