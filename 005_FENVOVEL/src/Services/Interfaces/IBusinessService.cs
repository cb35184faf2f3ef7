
namespace FENVOVEL.Services.Interfaces;

/// <summary>
/// BusinessService contains data handling and business logic for the application. It will connect to data sources and other services to
/// provide view models with data and logic. Business services handle in-memory and external data sources, which may include: web services,
/// local file systems, databases, rss feeds, configurations and other data. Common logic in this layer includes mapping to business objects.
/// A business service is a singleton, and shared between all ViewModels.
/// </summary>
public interface IBusinessService
{
    /// <summary>
    /// HttpClient for receiving binary data
    /// </summary>
    HttpClient BinaryDataHttpClient { get; }

    /// <summary>
    /// Sets up app services at startup. Resume and sleep mirror the app's lifecycle events.
    /// </summary>
    Task InitializeAppAsync();
    Task HandleAppResumeAsync();
    void HandleAppSleep();
}
