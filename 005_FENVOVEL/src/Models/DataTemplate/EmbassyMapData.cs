/*
 * Embassies to place on a map, plus a flag that disables navigation from pins.
 */
using FENVOVEL.Models.Data;

namespace FENVOVEL.Models.DataTemplate;

public class EmbassyMapData
{
    public bool IsPinNavigationDisabled { get; set; }
    public IList<Embassy> Embassies { get; set; }
}
