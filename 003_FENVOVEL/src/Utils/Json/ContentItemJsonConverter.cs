using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BraroNix.Logging;
using System;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace FENVOVEL.Utils.Json
{
    public class ContentItemJsonConverter : BaseContentItemJsonCreationConverter<IContentItem>
    {
        /// <summary>
        /// Creates the concrete content item from its type field, then fills its properties from
        /// the same JSON.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var jObject = JObject.Load(reader);
            var currentItem = CreateContentItem(objectType, jObject);
            // Populate does not accept a null target, so an unknown item type gives null after the
            // error is logged.
            if (currentItem == null)
                return null;
            serializer.Populate(jObject.CreateReader(), currentItem);

            return currentItem;
        }
    }
}
