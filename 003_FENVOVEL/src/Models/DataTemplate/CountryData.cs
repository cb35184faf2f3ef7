/*
 * Adds no members to CountrySummary; its constructor body is empty.
 */
using FENVOVEL.Models.Data;

namespace FENVOVEL.Models.DataTemplate
{
    public class CountryData : CountrySummary
    {
        public CountryData()
        {

        }
    }
}
