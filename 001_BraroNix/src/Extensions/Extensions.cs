using BraroNix.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BraroNix.Extensions
{
    public static class Extensions
    {
        /// <summary>
        /// Starts the task without awaiting it; a failure is logged instead of lost.
        /// </summary>
        /// <param name="continueOnCapturedContext">Whether the failure is handled on the caller's context</param>
        public static async void RunInBackground(this Task task, bool continueOnCapturedContext = true)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex)
            {
                Logging.Logging.Log(LogLevel.Error, $"Background task failed: {ex}");
            }
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T>? source) => source == null || !source.Any();

        /// <summary>
        /// Indented JSON, or the text as it is when it is no JSON.
        /// </summary>
        public static string ToReadableJson(this string json)
        {
            try
            {
                return JToken.Parse(json).ToString(Formatting.Indented);
            }
            catch (JsonException)
            {
                return json;
            }
        }

        public static void Log(this string message, LogLevel logLevel = LogLevel.Error) => Logging.Logging.Log(logLevel, message);
    }
}
