/*
 * Enumerates four kinds of content block list; Default comes first and so takes the enum's zero
 * value.
 */
using FENVOVEL.Common;
using FENVOVEL.Extensions;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils.Markup;

namespace FENVOVEL.ViewModels
{
    public enum ContentBlockListType
    {
        Default,
        Emergency,
        Welnebex,
        Douane
    }
}
