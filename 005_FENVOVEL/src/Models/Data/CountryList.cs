/*
 * A wrapper around a list of full Country records; the list stays null until it is set.
 */
namespace FENVOVEL.Models.Data;

public class CountryList
{
    public List<Country> Countries { get; set; }
}
