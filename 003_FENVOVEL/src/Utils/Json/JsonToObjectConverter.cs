/*
 * Loads an embedded JSON resource by its manifest name and deserializes it into T with both
 * content item converters registered, so single content items and content item arrays become
 * concrete types. Failures are logged and give default(T).
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using BraroNix.Logging;

namespace FENVOVEL.Utils.Json
{
    public static class JsonToObjectConverter
    {
        public static T GetObjectFromJsonFileName<T>(string jsonFilename)
        {
            T deserializedResult = default;

            var contentAsString = string.Empty;

            var converters = new JsonSerializerSettings
            {
                Converters = new List<JsonConverter>
                {
                    new ContentItemJsonConverter(),
                    new ContentItemListJsonConverter()
                }
            };

            try
            {
                // ResourceLoader returns null rather than throwing when the resource cannot be
                // read, so a missing resource usually ends at the empty check below.
                contentAsString = ResourceLoader.GetAsString(jsonFilename);
            }
            catch (Exception ex)
            {
                Logging.Log(LogLevel.Error, $"Failed loading embedded file {jsonFilename}, exception: {ex.Message}");
            }

            // Null or empty content skips deserialization and returns default(T), for example null
            // for a class type.
            if (!string.IsNullOrEmpty(contentAsString))
            {
                try
                {
                    deserializedResult = JsonConvert.DeserializeObject<T>(contentAsString, converters);
                }
                catch (Exception ex)
                {
                    Logging.Log(LogLevel.Error, $"Failed deserializing {jsonFilename}, exception: {ex.Message}");
                }
            }

            return deserializedResult;
        }
    }
}
