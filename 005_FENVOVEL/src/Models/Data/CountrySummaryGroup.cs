/*
 * A named list of country summaries whose items are copied from the list given at construction.
 */
namespace FENVOVEL.Models.Data;

public class CountrySummaryGroup : List<CountrySummary>
{
    public string Name { get; private set; }

    public CountrySummaryGroup (string name, List<CountrySummary> countries) : base(countries)
    {
        Name = name;
    }
}
