using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using BraroNix.Logging;

namespace FENVOVEL.Utils.Json
{
    /// <summary>
    /// Use this JsonCreationConverter as a base for generic models based on <see cref="IContentItem"/> into a <see cref="IList"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BaseContentItemJsonCreationConverter<T> : Newtonsoft.Json.JsonConverter
    {
        /// <summary>
        /// A temporary placeholder needed for the set of <see cref="IContentItem"/>.
        /// </summary>
        private class ContentItemPlaceholder : IContentItem
        {
            /// <inheritdoc/>
            public ContentItemType ContentItemType { get; set; }
        }

        /// <inheritdoc/>
        public override bool CanConvert(Type objectType) => typeof(T).IsAssignableFrom(objectType);

        /// <inheritdoc/>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer) => throw new NotImplementedException();

        /// <inheritdoc/>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotImplementedException();
        
        /// <summary>
        /// Creates a <see cref="IContentItem"/> based on the first argument of the <see cref="JObject"/>-typed object.
        /// </summary>
        /// <param name="objectType">The type of <see cref="IContentItem"/></param>
        /// <param name="jObject">The temporary <see cref="JObject"/> representation.</param>
        /// <returns><see cref="IContentItem"/>, or <see langword="null"/> if the content item type could not be determined.</returns>
        protected IContentItem CreateContentItem(Type objectType, JObject jObject) {
            // Reads only ContentItemType from the element; every other property is filled later by
            // the caller.
            var contentItemPlaceholder = jObject.ToObject<ContentItemPlaceholder>();
            // Each case returns an empty instance of the matching concrete type, and the caller
            // populates it from the same JSON.
            switch (contentItemPlaceholder.ContentItemType) {
                case ContentItemType.H1:
                case ContentItemType.H2:
                case ContentItemType.H3:
                case ContentItemType.H4:
                case ContentItemType.H5:
                case ContentItemType.H6:
                    // The six heading levels share one class, so the level is copied across to
                    // keep them apart.
                    return new ContentHeader(){ ContentItemType = contentItemPlaceholder.ContentItemType };
                case ContentItemType.LI:
                    return new ContentListItem();
                case ContentItemType.UL:
                case ContentItemType.OL:
                    // The list type is kept because the list conversion reads it to decide between
                    // numbered and bulleted rows.
                    return new ContentList() { ContentItemType = contentItemPlaceholder.ContentItemType };
                case ContentItemType.P:
                    return new ContentParagraph();
                case ContentItemType.Button:
                    return new ContentButton();
                case ContentItemType.Spacer:
                    return new ContentSpacer();
                default:
                    // An unknown type is logged and null is returned instead of throwing, so the
                    // rest of the array can still be read.
                    Logging.Log(
                        logLevel: LogLevel.Error,
                        logEntryLine: "JSON Converter encountered IContentItem of unknown type!");
                    return null;
            }
        }
    }
}
