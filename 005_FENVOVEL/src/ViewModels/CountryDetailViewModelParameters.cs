/*
 * Groups a Country with a last-success time and a flag for whether it came from cache, as one
 * parameter object.
 */
using System;
using FENVOVEL.Models.Data;

namespace FENVOVEL.ViewModels
{
    public class CountryDetailViewModelParameters
    {
        public Country Country { get; set; }

        public DateTime LastSuccess { get; set; }

        public bool IsLoadedFromCache { get; set; }
    }
}
