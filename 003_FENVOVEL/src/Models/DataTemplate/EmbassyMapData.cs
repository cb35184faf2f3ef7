/*
 * Holds the embassies to show on a map and a flag that disables pin navigation.
 */
using System.Collections.Generic;
using FENVOVEL.Models.Data;

namespace FENVOVEL.Models.DataTemplate
{
    public class EmbassyMapData
    {
        public IList<Embassy> Embassies { get; set; }

        public bool IsPinNavigationDisabled { get; set; }
    }
}
