/*
 * Declares one awaitable method, TryMigrationIfNeccessaryAsync, which returns a Task.
 */
using System.Threading.Tasks;

namespace FENVOVEL.Services.Interfaces
{
    public interface IMigrationService
    {
        Task TryMigrationIfNeccessaryAsync();
    }
}
