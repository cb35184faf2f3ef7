namespace FENVOVEL.Services.Interfaces;

/// <summary>
/// Must be configured before any tracking calls are made. Page names may use "/" to mark nesting.
/// </summary>
public interface IAnalyticsService
{
    Task ConfigureBraroNixAsync();

    /// <summary>
    /// Determines if this is the first start in this session of the app since it was last backgrounded/in memory or not.
    /// </summary>
    /// <param name="isResume"></param>
    /// <returns></returns>
    Task TrackAppStartupAsync(bool isResume);

    /// <summary>
    /// Track a page view
    /// </summary>
    /// <param name="pageName">The name of the page. Separate with "/" for sub pages, (for example: "City1 Page/Overview")</param>
    /// <param name="parameters">Add parameters: dimensions, goals or other.</param>
    void TrackPage(string pageName, IDictionary<string, string> parameters = null);

    /// <summary>
    /// Track an event
    /// </summary>
    /// <param name="category">Category</param>
    /// <param name="action">The action being tracked</param>
    /// <param name="name">Optional name for the event description</param>
    /// <param name="value">Optional value that describes the event. For example, the index in a selection. Default will be empty (no value).</param>
    /// <param name="parameters"></param>
    void TrackEvent(string category, string action, string name = null, float? value = default(float?), IDictionary<string, string> parameters = null);

    /// <summary>
    /// Reports an exception that was caught and handled, with optional extra context parameters.
    /// </summary>
    void TrackHandledException(Exception exception, IDictionary<string, string> parameters = null);

    // toggle analytics on or off
    Task ToggleAnalyticsAsync (bool enableAnalytics);
}
