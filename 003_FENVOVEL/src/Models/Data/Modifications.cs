/*
 * Maps each LastModifiedType to a nullable last-modified time.
 */
using FENVOVEL.Models.Enums;
using System;
using System.Collections.Generic;

namespace FENVOVEL.Models.Data
{
    public class Modifications
    {
        public Dictionary<LastModifiedType, DateTime?> LastModifiedStates { get; set; }
    }
}
