/// <summary>
/// Purchasable categories by the supply drop's names. Values are those of
/// PurchasablesInfo.CATEGORIES; PROGRESS is the first value past the item categories
/// (CATEGORIES.MAX), so categories at or above it are not aircraft parts.
/// </summary>
public enum ePurchasableCategories
{
    SUPPLY_DROP_PACKS = 16, // CATEGORIES.DROPS
    PROGRESS = 29,          // CATEGORIES.MAX
}
