/*
 * Tags a field with a resource key string, stored unchanged and read back through ResourceKey.
 */
using System;

namespace FENVOVEL.Utils.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ResourceKeyAttribute : Attribute
    {
        public string ResourceKey { get; }

        public ResourceKeyAttribute(string resourceKey)
        {
            ResourceKey = resourceKey;
        }
    }
}
