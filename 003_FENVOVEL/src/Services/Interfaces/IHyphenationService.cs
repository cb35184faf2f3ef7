/*
 * Declares one operation that takes text and returns it as a hyphenated string.
 */
namespace FENVOVEL.Services.Interfaces
{
    public interface IHyphenationService
    {
        string HyphenateText(string text);
    }
}
