using System.Linq.Expressions;

namespace FENVOVEL.Services.Interfaces;

/// <summary>
/// The app's local database (see DatabaseService): cached content, favorites, notification
/// countries and settings.
/// </summary>
public interface IDatabaseService
{
    T? GetItem<T>(object key) where T : new();

    Task<T?> GetItemAsync<T>(object key) where T : new();

    Task<IList<T>> GetItemsAsync<T>(Expression<Func<T, bool>>? predExpr = null) where T : new();

    bool Insert(object item);

    Task<bool> InsertAllAsync<T>(IList<T> items) where T : new();

    bool InsertOrReplace(object item);

    Task<bool> InsertOrReplaceAsync(object item);

    Task<bool> InsertOrReplaceAllAsync<T>(IList<T> items) where T : new();

    Task<bool> DeleteAsync(object item);

    Task<bool> ClearTableAsync<T>() where T : new();
}
