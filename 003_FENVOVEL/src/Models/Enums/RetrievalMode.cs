/*
 * Four retrieval modes; Default is zero, so default(RetrievalMode) is Default.
 */
namespace FENVOVEL.Models.Enums
{
    public enum RetrievalMode
    {
        Default,
        CacheFirst,
        CacheOnly,
        NetworkOnly
    }
}
