/*
 * A SQLite setting row keyed by Id. Its value is kept as a JSON string and converted on demand by
 * the generic getter and setter.
 */
using BraroNix.Logging;
using Newtonsoft.Json;
using SQLite;

namespace FENVOVEL.Models.Database;

public class Setting
{
    [PrimaryKey]
    public string Id { get; set; }
    public string JsonValue { get; set; }

    public T GetValue<T>()
    {
        var value = default(T);

        // A null or empty JsonValue returns default(T), such as null or 0. A failed
        // deserialization is logged and also returns default(T).
        if (string.IsNullOrEmpty(JsonValue))
        {
            return value;
        }

        try
        {
            value = JsonConvert.DeserializeObject<T>(JsonValue);
        }
        catch (Exception e)
        {
            Logging.Log(LogLevel.Error, $"Could not load Setting '{Id}', with exception: {e.Message}");
        }

        return value;
    }

    public void SetValue<T>(T value)
    {
        try
        {
            JsonValue = JsonConvert.SerializeObject(value);
        }
        catch (Exception e)
        {
            Logging.Log(LogLevel.Error, $"Could not save Setting '{Id}', with exception: {e.Message}");
        }
    }
}
