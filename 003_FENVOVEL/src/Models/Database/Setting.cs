using BraroNix.Logging;
using Newtonsoft.Json;
using SQLite;

namespace FENVOVEL.Models.Database
{
    /// <summary>
    /// Key-value setting whose value is stored as JSON text and read back as any type.
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the json value.
        /// </summary>
        /// <value>The json value.</value>
        public string JsonValue { get; set; }

        /// <summary>
        /// Gets the value of this instance.
        /// </summary>
        /// <returns></returns>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public T GetValue<T>()
        {
            var value = default(T);

            // A null or empty value returns default(T), such as null or 0, without parsing.
            if (string.IsNullOrEmpty(JsonValue))
            {
                return value;
            }

            try
            {
                // On a parse failure the error is logged and default(T) is returned, so callers
                // cannot tell bad data from a missing value.
                value = JsonConvert.DeserializeObject<T>(JsonValue);
            }
            catch (System.Exception e)
            {
                Logging.Log(LogLevel.Error, $"Could not load Setting '{Id}', with exception: {e.Message}");
            }

            return value;
        }

        /// <summary>
        /// Sets the value of this instance.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="value">Value.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public void SetValue<T>(T value)
        {
            try
            {
                // If serialising fails the previous JsonValue is kept and only a log entry is
                // written.
                JsonValue = JsonConvert.SerializeObject(value);
            }
            catch (System.Exception e)
            {
                Logging.Log(LogLevel.Error, $"Could not save Setting '{Id}', with exception: {e.Message}");
            }
        }
    }
}
