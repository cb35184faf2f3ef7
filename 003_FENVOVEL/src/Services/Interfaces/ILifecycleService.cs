/*
 * Declares retrieval of a Mns2LifecycleResponse, optionally from cache, and a handler taking an
 * onSuccess callback and cache and failure flags that returns a bool.
 */
using System;
using System.Threading.Tasks;
using BraroNix.Lifecycle;

namespace FENVOVEL.Services.Interfaces
{
    public interface ILifecycleService
    {
        Task<Mns2LifecycleResponse> GetLifecycleResponseAsync(bool allowCache);
        Task<bool> HandleLifeCycleAsync(Func<Task> onSuccess, bool allowCache, bool allowFailure);
    }
}
