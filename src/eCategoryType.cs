/// <summary>
/// Purchasable categories by the store's names. Values are those of PurchasablesInfo.CATEGORIES.
/// </summary>
public enum eCategoryType
{
    STORE_PACKAGE = 23,     // CATEGORIES.STOREPACKAGES
}
