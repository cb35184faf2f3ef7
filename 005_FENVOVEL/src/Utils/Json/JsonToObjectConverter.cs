using System;
using System.Collections.Generic;
using BraroNix.Logging;
using Newtonsoft.Json;
using FENVOVEL.Resources;

namespace FENVOVEL.Utils.Json
{
    public static class JsonToObjectConverter
    {
        /// <summary>
        /// Deserializes json to a single object with with the Type, as specified in the generic parameter, from json.
        /// </summary>
        /// <typeparam name="T">The type of the objects to deserialize to.</typeparam>
        /// <param name="jsonFilename">Filename of embedded json file</param>
        /// <returns>Deserialized object, or <see langword="null"/> upon fail.</returns>
        public static T GetObjectFromJsonFileName<T>(string jsonFilename) {
            // Stays default(T) when loading or parsing fails, so callers must handle null for
            // reference types.
            var retVal = default(T);
            var json = string.Empty;

            // Both converters are registered so single items and item lists are resolved to
            // concrete types.
            var jsonSerializerSettings = new JsonSerializerSettings() {
                Converters = new List<JsonConverter>() {
                    new ContentItemJsonConverter(),
                    new ContentItemListJsonConverter()
                }
            };

            try {
                json = ResourceLoader.GetAsString(jsonFilename);
            }
            catch (Exception e) {
                Logging.Log(
                    LogLevel.Error,
                    logEntryLine: $"Failed loading embedded file {jsonFilename}, exception: {e.Message}"
                );
            }

            // An empty or unreadable file skips parsing and returns the default.
            if (!string.IsNullOrEmpty(json)) {
                try {
                    retVal = JsonConvert.DeserializeObject<T>(json, jsonSerializerSettings);
                }
                catch (Exception e) {
                    Logging.Log(
                        LogLevel.Error,
                        logEntryLine: $"Failed deserializing {jsonFilename}, exception: {e.Message}"
                    );
                }
            }

            return retVal;
        }
    }
}
