/*
 * Maps each last-modified category to an optional timestamp.
 */
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models.Data;

public class Modifications
{
    public Dictionary<LastModifiedType, DateTime?> LastModifiedStates { get; set; }
}
