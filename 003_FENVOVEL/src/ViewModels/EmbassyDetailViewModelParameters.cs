/*
 * Carries the embassy to show and the summary of its country.
 */
using FENVOVEL.Models.Data;

namespace FENVOVEL.ViewModels
{
    public class EmbassyDetailViewModelParameters
    {
        public CountrySummary CountrySummary { get; set; }
        public Embassy Embassy { get; set; }
    }
}
