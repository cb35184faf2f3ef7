/*
 * Generic result wrapper recording the data's origin, whether data and network were available, the
 * value itself, the nullable time of the last success, and error texts.
 */
using System;

namespace FENVOVEL.Models.Data
{
    public class DataResult<T>
    {
        public DataResultOrigin DataResultOrigin { get; set; }
        public bool IsDataAvailable { get; set; }
        public bool IsNetworkSuccess { get; set; }
        public T Result { get; set; }
        public DateTime? LastSuccess { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorMessage { get; set; }
    }
}
