namespace Smiledealer.Core.Services.Vehicles
{
    /// <summary>
    /// Order by extended
    /// </summary>
    public enum OrderExtendedType
    {
        None,
        CountAsc,
        PriceAsc,
        CountAndPriceAsc
    }
}
