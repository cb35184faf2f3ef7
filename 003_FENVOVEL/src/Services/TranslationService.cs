/*
 * Resolves text keys against a list of .resx resource managers, using the culture from the
 * preferred-language service. Resource files loaded later are searched first, so they override
 * earlier ones key by key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class TranslationService : ITranslationService
    {
        private readonly IPreferredLanguageService _preferredLanguageService;

        /// <summary>
        /// Translate never reads this property; lookups take their culture from
        /// _preferredLanguageService.CurrentCulture.
        /// </summary>
        public CultureInfo CultureInfo { get; set; } = SystemInfo.CurrentCultureInfo;

        private readonly IList<ResourceManager> _resourceManagers = new List<ResourceManager>();

        public TranslationService(IPreferredLanguageService preferredLanguageService)
        {
            this._preferredLanguageService = preferredLanguageService;
        }

        public void LoadResourceFile(Type resourceFileType)
        {
            try
            {
                ResourceManager resource = new ResourceManager(resourceFileType);

                // Inserting at index 0 makes the newest resource file win when several define the
                // same key.
                this._resourceManagers.Insert(0, resource);
            }
            catch (MissingManifestResourceException ex)
            {
                throw new ArgumentException($"Invalid ResourceFile of type '{resourceFileType}'", nameof(resourceFileType), ex);
            }
        }

        public string Translate(string id)
        {
            // Starts empty rather than null, so with no resource files loaded the loop never runs
            // and Translate returns an empty string without logging.
            string translation = string.Empty;

            if (string.IsNullOrEmpty(id))
            {
                return translation;
            }

            foreach (var resourceManager in this._resourceManagers)
            {
                translation = this.GetTranslationValue(resourceManager, id);
                if (translation != null)
                {
                    break;
                }
            }

            // If every manager returned null, the key itself becomes the visible text, e.g. a
            // missing "Generic_Save" shows as "Generic_Save".
            if (translation == null)
            {
                Logging.Log(LogLevel.Error, $"Key '{id}' was not found in any resources for culture '{this._preferredLanguageService.CurrentCulture.Name}'.");
                return id;
            }

            return translation;
        }

        private string GetTranslationValue(ResourceManager resourceManager, string id)
        {
            // GetString falls back through parent cultures to the neutral resources and returns
            // null only when no level defines the key.
            var translation = resourceManager.GetString(id, _preferredLanguageService.CurrentCulture);
            return translation;
        }
    }
}
