/*
 * Carries what the unit-selection view model needs: the items to list, the conversion kind, and a
 * callback that receives the chosen item.
 */
using System;
using FENVOVEL.Models.Data;
using System.Collections.Generic;

namespace FENVOVEL.ViewModels
{
    public class ConversionUnitSelectionParameters
    {
        public ICollection<ConversionItem> ConversionItems
        {
            get; set;
        }

        public ConversionType Type
        {
            get; set;
        }

        public Action<ConversionItem> Handler
        {
            get; set;
        }

    }
}
