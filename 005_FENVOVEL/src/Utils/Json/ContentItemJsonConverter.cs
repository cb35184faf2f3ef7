/*
 * Reads a JSON object into an IContentItem: the base class picks and creates the concrete instance
 * from the target type and the loaded object, then the serializer fills in its properties.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FENVOVEL.Models.Data.Content;

// ReSharper disable All

namespace FENVOVEL.Utils.Json;

public class ContentItemJsonConverter : BaseContentItemJsonCreationConverter<IContentItem> {

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
        if (reader.TokenType == JsonToken.Null)
            return null;

        // Loading the whole object first lets it be inspected for creation and then read again for
        // populating.
        var json = JObject.Load(reader);

        var target = CreateContentItem(objectType, json);
        // When no instance is created the result is null and nothing is populated.
        if (target == null)
            return null;
        serializer.Populate(json.CreateReader(), target);
        return target;
    }
}
