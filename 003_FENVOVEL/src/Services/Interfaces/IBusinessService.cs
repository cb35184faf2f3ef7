/*
 * Declares app-level hooks for initialization, resume and sleep, and exposes an HttpClient for
 * binary data.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace FENVOVEL.Services.Interfaces
{
    public interface IBusinessService
    {
        HttpClient BinaryDataHttpClient { get; }
        Task InitializeAppAsync();
        Task HandleAppResumeAsync();
        void HandleAppSleep();
    }
}
