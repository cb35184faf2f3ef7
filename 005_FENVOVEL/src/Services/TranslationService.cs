/*
 * Looks up translated strings by key across a stack of resource files, using the culture from the
 * preferred language service. Files loaded later are searched first. A key found in no file is
 * logged and returned as the text.
 */
using System.Globalization;
using System.Resources;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class TranslationService : ITranslationService
    {
        private readonly IList<ResourceManager> _resourceManagers = new List<ResourceManager>();
        private readonly IPreferredLanguageService _preferredLanguageService;

        public CultureInfo CultureInfo { get; set; } = SystemInfo.CurrentCultureInfo;

        public TranslationService(IPreferredLanguageService preferredLanguageService)
        {
            _preferredLanguageService = preferredLanguageService;
        }

        public void LoadResourceFile(Type resourceFileType)
        {
            try
            {
                var resourceManager = new ResourceManager(resourceFileType);
                // Inserting at index 0 puts the newest file first, so its strings take precedence
                // over files loaded earlier.
                _resourceManagers.Insert(0, resourceManager);
            }
            catch (MissingManifestResourceException missingManifestResourceException)
            {
                // The original exception is kept as the inner exception.
                throw new ArgumentException($"Invalid ResourceFile of type '{resourceFileType}'", nameof(resourceFileType), missingManifestResourceException);
            }
        }

        public string Translate(string id)
        {
            // With no resource files loaded, this empty string is returned unchanged and nothing
            // is logged.
            var translationValue = string.Empty;

            if (string.IsNullOrEmpty(id))
            {
                return translationValue;
            }

            foreach (var resourceManager in _resourceManagers)
            {
                translationValue = GetTranslationValue(resourceManager, id);

                if (translationValue != null)
                {
                    break;
                }
            }

            if (translationValue == null)
            {
                Logging.Log(LogLevel.Error, $"Key '{id}' was not found in any resources for culture '{_preferredLanguageService.CurrentCulture.Name}'.");
                return id;
            }

            return translationValue;
        }

        private string GetTranslationValue(ResourceManager resourceManager, string id)
        {
            // ResourceManager falls back from the culture to its parent cultures before returning
            // null.
            return resourceManager.GetString(id, _preferredLanguageService.CurrentCulture);
        }
    }
}
