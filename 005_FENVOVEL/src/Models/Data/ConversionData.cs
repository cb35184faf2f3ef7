/*
 * Groups the conversion tables for currency, volume and weight with the UTC time they were last
 * updated.
 */
namespace FENVOVEL.Models.Data;

public class ConversionData
{
    public DateTime LastUpdatedUtc { get; set; }
    public IList<ConversionItem> CurrencyItems { get; set; }
    public IList<ConversionItem> VolumeItems { get; set; }
    public IList<ConversionItem> WeightItems { get; set; }
}
