using System;

namespace FENVOVEL.Utils.Converters
{
    /// <summary>
    /// The types passed in are thrown away, so this attribute only serves as a marker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ValueConversionAttribute : Attribute
    {
        //The constructor takes the source type as argument
        public ValueConversionAttribute(Type input, Type output)
        {

        }

        //The optional ParameterType property gets or sets the
        //ConverterParameter type, if one is required.
        public Type ParameterType { get; set; }
    }
}
