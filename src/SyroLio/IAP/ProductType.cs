namespace SyroLio.IAP
{
    /// <summary>
    /// Same values as UnityEngine.Purchasing.ProductType, so a cast converts it.
    /// </summary>
    public enum ProductType
    {
        CONSUMABLE
    }
}
