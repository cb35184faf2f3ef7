/*
 * Bundles a country with the time of its last successful retrieval and whether it was loaded from
 * cache.
 */
using System;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;

namespace FENVOVEL.ViewModels
{
    public class CountryDetailViewModelParameters
    {
        public Country Country { get; set; }
        public DateTime LastSuccess { get; set; }
        public bool IsLoadedFromCache { get; set; }
    }
}
