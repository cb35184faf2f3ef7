using FENVOVEL.Models.Data.Content;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FENVOVEL.Utils.Json;

public class ContentItemListJsonConverter : BaseContentItemJsonCreationConverter<IList<IContentItem>>
{
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
            return null;

        // Loads the whole array so each element can be read twice: once to pick the concrete type
        // and once to fill it.
        var jArray = JToken.Load(reader);
        var contentItemList = new List<IContentItem>();

        foreach (var child in jArray.Children())
        {
            // A fresh reader per child lets the element be inspected without moving the outer
            // reader.
            var jObject = JObject.Load(child.CreateReader());
            var contentItem = CreateContentItem(objectType, jObject);
            if (contentItem == null)
                continue;
            // Populate fills the instance chosen by CreateContentItem, so the type switch decides
            // which properties are read.
            serializer.Populate(jObject.CreateReader(), contentItem);

            // We create ContentListItems instead of a ContentList because that makes it easier in XAML to generate item
			// for each item in the list instead of one item for the whole list
			if (contentItem is ContentList contentList) {
				// A list with no items adds nothing, so an empty UL or OL leaves no row behind.
				IList<ContentListItem> contentListItems = ConvertContentListToIndividualItems(contentList);
				if (contentListItems.Any())
					contentItemList.AddRange(contentListItems);
			} else {
				contentItemList.Add(contentItem);
			}
        }

        // Lists appear here as flattened rows, so the result can hold more items than the JSON
        // array had elements.
        return contentItemList;
    }

    /// <summary>
    /// Converts <see cref="ContentList"/> to a list of <see cref="ContentListItem"/>
    /// How this works:
    /// 1. Setting the ContentListItemType to Ordered or Unordered (based on the list type)
    /// 2. Loop over the list items in the content list and create new ContentListItems (based on existing list items)
	/// 3. When the current iteration gets an ordered list, the Index will be set (needed in XAML)
	/// 4. Setting IsFirstItem and IsLastItem in the ContentListItem
	/// 6. Add the newly created list items to the results
    /// 7. Return results
    /// </summary>
    public IList<ContentListItem> ConvertContentListToIndividualItems(ContentList contentList)
    {
        var listItems = new List<ContentListItem>();
        // Only OL counts as ordered; every other list type is shown as unordered with Index 0.
        var isOrderedList = contentList.ContentItemType == ContentItemType.OL;
        
        if (contentList.Items?.Any() == true)
        {
            for (var i = 0; i < contentList.Items.Count; i++)
            {
                var item = contentList.Items.ElementAt(i);
                
                listItems.Add(new ContentListItem()
                {
                    Text = item.Text,
                    Index = isOrderedList ? i+1 : 0,
                    IsFirstItem = i == 0,
                    IsLastItem = i + 1 == contentList.Items.Count,
                    ContentListItemType = isOrderedList ? ContentListItemType.OL : ContentListItemType.UL
                });
            }
        }

        return listItems;
    }
}
