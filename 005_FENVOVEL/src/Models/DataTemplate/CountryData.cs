/*
 * A template data type that adds nothing to CountrySummary; only its type sets it apart.
 */
using FENVOVEL.Models.Data;

namespace FENVOVEL.Models.DataTemplate;

public class CountryData : CountrySummary
{ }
