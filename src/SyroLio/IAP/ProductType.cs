namespace SyroLio.IAP
{
    /// <summary>
    /// Same order as UnityEngine.Purchasing.ProductType, so a cast converts it.
    /// </summary>
    public enum ProductType
    {
        CONSUMABLE,
        NON_CONSUMABLE,
        SUBSCRIPTION
    }
}
