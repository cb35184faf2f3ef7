/*
 * Base class for Newtonsoft converters that build content items. CanConvert accepts T and any type
 * assignable to it. CreateContentItem reads the item type from the JSON and returns an empty
 * concrete IContentItem. Derived converters override ReadJson, call CreateContentItem and then
 * populate the returned object from the same JObject.
 */
using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using BraroNix.Logging;
using static FENVOVEL.Models.Data.Content.ContentItemType;

namespace FENVOVEL.Utils.Json
{
    public abstract class BaseContentItemJsonCreationConverter<T> : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(T).IsAssignableFrom(objectType);

        /// <summary>
        /// Both directions throw here; reading works only through a subclass override of ReadJson.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) => throw new NotImplementedException();

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotImplementedException();

        protected IContentItem CreateContentItem(Type objectType, JObject jObject)
        {
            // The private placeholder reads only ContentItemType, because the concrete type is not
            // known yet.
            var contentItemPlaceholder = jObject.ToObject<ContentItemPlaceholder>();
            switch (contentItemPlaceholder.ContentItemType)
            {
                case H1:
                case H2:
                case H3:
                case H4:
                case H5:
                case H6:
                    // All six heading levels share one class, so the level is copied onto the new
                    // object; lists do the same to tell UL from OL.
                    return new ContentHeader() { ContentItemType = contentItemPlaceholder.ContentItemType };

                case LI:
                    return new ContentListItem();

                case UL:
                case OL:
                    return new ContentList() { ContentItemType = contentItemPlaceholder.ContentItemType };
                
                case P:
                    return new ContentParagraph();

                case Button:
                    return new ContentButton();
                
                case Spacer:
                    return new ContentSpacer();
                
                // An unknown type is logged and returns null, and the derived readers treat null
                // as an item to skip.
                default:
                    Logging.Log(LogLevel.Error, "JSON Converter encountered IContentItem of unknown type!");
                    return null;
            }
        }

        private class ContentItemPlaceholder : IContentItem
        {
            public ContentItemType ContentItemType { get; set; }
        }
    }
}
