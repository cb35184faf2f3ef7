/*
 * Four retrieval modes; Default is 0, so an unset mode reads as Default.
 */
namespace FENVOVEL.Models.Enums;

public enum RetrievalMode
{
    Default,
    CacheFirst,
    CacheOnly,
    NetworkOnly
}
