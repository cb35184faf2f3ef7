/*
 * One unit in a conversion table: its abbreviation, description and decimal Factor.
 */
namespace FENVOVEL.Models.Data;

public class ConversionItem
{
    public string Abbreviation { get; set; }
    public string Description { get; set; }
    public decimal Factor { get; set; }
}
