/*
 * Declares one member that returns the user's preferred language and region codes as an array.
 */
namespace FENVOVEL.Services.Interfaces
{
    public interface INativeTranslationService
    {
        string[] GetUserPreferredLanguageAndRegionCodes();
    }
}
