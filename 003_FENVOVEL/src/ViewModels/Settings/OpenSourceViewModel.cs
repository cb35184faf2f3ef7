/*
 * Builds the open-source credits list once, in Prepare. The list starts with a fixed flags
 * section. When the embedded JSON lists any libraries, it adds a header and one link row per
 * library. Every row shares LicenseClickedCommand, which opens the row's URL in the browser.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BraroNix.Forms.Command;
using static FENVOVEL.Effects.Accessibility;
using FENVOVEL.Models;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Utils.Json;
using FENVOVEL.ViewModels.Base;
using Microsoft.Maui.ApplicationModel;

namespace FENVOVEL.ViewModels.Settings
{
    public class OpenSourceViewModel : BaseViewModel
    {
        IList<object> _items;
        ICommand _licenseClickedCommand;

        public OpenSourceViewModel()
        {
            Title = Translate("OpenSource_Title");
            AnalyticsPageName = "MR02E";
            // The command receives each row's CommandParameter, which is the URL to open.
            LicenseClickedCommand = new AsyncCommand<string>(OpenLicenseUrl);
        }

        public IList<object> Items
        {
            get => _items;
            set
            {
                // Compares through the Items getter, which returns _items, so this is the same
                // check the other setters make on their field.
                if (Equals(Items, value))
                    return;

                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public ICommand LicenseClickedCommand
        {
            get => _licenseClickedCommand;
            set
            {
                if (Equals(_licenseClickedCommand, value))
                    return;

                _licenseClickedCommand = value;
                OnPropertyChanged(nameof(LicenseClickedCommand));
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            // A null result from the converter is replaced by an empty list. In that case only the
            // flags section is shown.
            var libraries = JsonToObjectConverter.GetObjectFromJsonFileName<IList<Library>>("FENVOVEL.Resources.Json.Opensource-packages.json") ?? new List<Library>();

            // Headers, paragraphs and link rows are different types, which is why the list is
            // typed as object.
            var items = new List<object>
            {
                new ContentHeader { Text = Translate("OpenSource_Flags_Header") },
                new ContentParagraph { Text = Translate("OpenSource_Flags_SubHeader") },
                new DefaultItemData
                {
                    Title = Translate("OpenSource_Flags_Button"),
                    Accessory = "icon_external_link",
                    Command = LicenseClickedCommand,
                    CommandParameter = "https://www.flaticon.com/authors/flags/square",
                    AccessibilityTrait = AccessibilityTrait.Link
                }
            };

            // The "Overig" header is added only when at least one library exists, so an empty JSON
            // list does not produce a header with nothing under it.
            if (libraries.Any())
            {
                items.Add(new ContentHeader { Text = "Overig", ContentItemType = ContentItemType.H1 });
                foreach (var library in libraries)
                {
                    // A library with a null or empty LicenseUrl still gets a row, but tapping it
                    // does nothing.
                    items.Add(new DefaultItemData
                    {
                        Title = library.Title,
                        Accessory = "icon_external_link",
                        Command = LicenseClickedCommand,
                        CommandParameter = library.LicenseUrl,
                        AccessibilityTrait = AccessibilityTrait.Link
                    });
                }
            }

            Items = items;
        }

        private async Task OpenLicenseUrl(string url)
        {
            // Empty or null URLs are ignored rather than passed to the browser.
            if (!string.IsNullOrEmpty(url))
                await Browser.OpenAsync(url);
        }
    }
}
