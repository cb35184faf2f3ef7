/*
 * Reads a JSON array of content items into a flat List<IContentItem>. Each element becomes a
 * concrete item through CreateContentItem and is populated from its JSON, and elements of unknown
 * type are dropped. Each UL or OL list is replaced by one ContentListItem per entry, so list
 * entries become separate elements of the result, each carrying its number and first/last markers.
 */
using System.Collections.Generic;
using System.Linq;
using BraroNix.Logging;
using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Device = Xamarin.Forms.Device;

namespace FENVOVEL.Utils.Json
{
    public class ContentItemListJsonConverter : BaseContentItemJsonCreationConverter<IList<IContentItem>>
    {
        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            // The array is loaded as a general token, but each child is then loaded as a JObject,
            // so every element must be a JSON object.
            var jArray = JToken.Load(reader);
            var resultList = new List<IContentItem>();

            foreach (var token in jArray.Children())
            {
                var jObject = JObject.Load(token.CreateReader());
                var currentItem = CreateContentItem(objectType, jObject);
                // Null means an unknown ContentItemType, which has already been logged.
                if (currentItem == null)
                    continue;

                serializer.Populate(jObject.CreateReader(), currentItem);

                // Decompose a list into separate items
                if (currentItem is ContentList currentList)
                {
                    // A list with null or empty Items adds nothing, so it leaves no trace in the
                    // result.
                    var items = ConvertContentListToIndividualItems(currentList);
                    if (items.Any())
                        resultList.AddRange(items);
                }
                else
                {
                    resultList.Add(currentItem);
                }
            }

            return resultList;
        }

        public IList<ContentListItem> ConvertContentListToIndividualItems(ContentList contentList)
        {
            // Only Text is copied from each entry; other properties of the original list items are
            // not carried over.
            var newList = new List<ContentListItem>();

            bool orderedList = contentList.ContentItemType == ContentItemType.OL;

            if (contentList.Items?.Any() == true)
            {
                for (var i = 0; i < contentList.Items.Count; i++)
                {
                    var item = contentList.Items.ElementAt(i);
                    // Example: an OL of three entries yields Index 1, 2, 3, with IsFirstItem on
                    // the first and IsLastItem on the third. A UL gives Index 0 to every entry,
                    // and a one-entry list sets both flags on that entry.
                    newList.Add(new ContentListItem()
                    {
                        Text = item.Text,
                        Index = orderedList ? i + 1 : 0,
                        IsFirstItem = i == 0,
                        IsLastItem = i + 1 == contentList.Items.Count,
                        ContentListItemType = orderedList ? ContentListItemType.OrderedList : ContentListItemType.UnorderedList
                    });
                }
            }

            return newList;
        }
    }
}
