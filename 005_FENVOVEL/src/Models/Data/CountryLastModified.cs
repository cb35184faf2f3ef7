/*
 * Pairs a country id with an optional UTC last-modified timestamp.
 */
namespace FENVOVEL.Models.Data;

public class CountryLastModified
{
    public int Id { get; set; }
    public DateTime? OpenDataLastModifiedDateTimeUtc { get; set; }
}
