/*
 * Builds the list behind the "more" screen. On initialization and on refresh it fetches a More
 * object from DataService, then assembles section headers and tappable rows in three blocks and
 * publishes them through ContentViews. The first two blocks come from optional content blocks on
 * More and drop out entirely when all of their blocks are missing, while the third block is fixed.
 * Each row carries its own command: it either opens a content-block detail page with its own
 * analytics page name, opens the settings or about page, or opens the platform store review page.
 */
using BraroNix.Forms.Command;
using BraroNix.Logging;
using FENVOVEL.Constants;
using FENVOVEL.Effects;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Models.Enums;
using FENVOVEL.ViewModels.Settings;
using Plugin.StoreReview;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;

namespace FENVOVEL.ViewModels
{
    public class MoreViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for More; replaced on every load and never null once a load has assigned
        /// it, because a null result falls back to a new instance.
        /// </summary>
        private More more;
        /// <summary>
        /// Holds ContentHeader and DefaultItemData instances mixed together, which is why the
        /// element type is object.
        /// </summary>
        private ObservableCollection<object> contentViews;

        public More More
        {
            get => more;
            private set
            {
                if (Equals(more, value))
                    return;

                more = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<object> ContentViews
        {
            get => contentViews;
            private set
            {
                // Each load builds a new collection instance that never equals the old one, so
                // every load raises one property-changed notification for the whole rebuilt list
                // instead of per-item collection events.
                if (Equals(ContentViews, value))
                    return;

                contentViews = value;
                OnPropertyChanged();
            }
        }

        public override void Prepare()
        {
            base.Prepare();

            Title = Translate("More_Title");
            // Page name reported for this screen; the detail pages opened from its rows are given
            // their own names instead.
            AnalyticsPageName = "MR01";
        }

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Refresh reloads the same way with RetrievalMode.Default, so both paths show the busy
            // state and rebuild the whole list.
            await LoadContentAsync(RetrievalMode.Default);
        }

        protected override async Task RefreshAsync()
        {
            await base.RefreshAsync();

            await LoadContentAsync(RetrievalMode.Default);
        }

        private async Task LoadContentAsync(RetrievalMode retrievalMode)
        {
            // IsBusy is toggled only for modes other than CacheOnly, so a cache-only load would
            // update the list without showing a busy indicator.
            if (retrievalMode != RetrievalMode.CacheOnly)
                IsBusy = true;

            // Retrieve more
            var moreResult = await DataService.GetMoreAsync(retrievalMode);

            // Falling back to a new More lets the Add...Block methods read its properties without
            // a null check.
            More = moreResult.Result ?? new More();

            var contentViews = new List<object>();

            // The call order fixes the on-screen order: Bz block, then Douane block, then Other
            // block, each header followed by its rows.
            AddBzBlock(contentViews);
            AddDouaneBlock(contentViews);
            AddOtherBlock(contentViews);

            // The list is wrapped only once it is complete, so bindings receive the finished list
            // in a single assignment.
            ContentViews = new ObservableCollection<object>(contentViews);

            if (retrievalMode != RetrievalMode.CacheOnly)
                IsBusy = false;
        }

        /// <summary>
        /// Adds a header plus up to two rows from More.AboutBzContent and More.ContactBzContent.
        /// The header is added only if at least one of them exists; for example, with About null
        /// and Contact present, the block is the header followed by a single contact row.
        /// </summary>
        private void AddBzBlock(List<object> contentViews)
        {
            var bzAbout = More.AboutBzContent;
            var bzContact = More.ContactBzContent;

            if (bzAbout == null && bzContact == null)
                return;

            // Header
            contentViews.Add(new ContentHeader
            {
                ContentItemType = ContentItemType.H1,
                Text = Translate("More_Bz")
            });

            // About us
            if (bzAbout != null)
            {
                // The about row shows the block's own title and opens the plain detail page; the
                // lambda captures bzAbout, so the command keeps pointing at the block from this
                // load until the list is rebuilt.
                contentViews.Add(new DefaultItemData
                {
                    Title = bzAbout.Title,
                    Icon = bzAbout.Icon,

                    Foreground = App.LightTheme.ListIconDouaneColor,
                    DarkForeground = App.DarkTheme.ListIconDouaneColor,

                    Command = new AsyncCommand(
                        async () =>
                        {
                            await OpenContentBlockDetailPageAsync(bzAbout, "MR04A");
                        })
                });
            }

            // Contact
            if (bzContact != null)
            {
                // Unlike the about row, the contact row opens the detail page under a translated
                // title instead of the block's own title.
                contentViews.Add(new DefaultItemData
                {
                    Title = bzContact.Title,
                    Icon = bzContact.Icon,

                    Foreground = App.LightTheme.ListIconDouaneColor,
                    DarkForeground = App.DarkTheme.ListIconDouaneColor,

                    Command = new AsyncCommand(
                        async () =>
                        {
                            await OpenContentBlockDetailWithContactsPageAsync(bzContact, Translate("More_Bz_Contact"), "MR04B");
                        })
                });
            }
        }

        /// <summary>
        /// Follows the Bz pattern with three optional blocks: about, border control and contact.
        /// The header appears when any one of the three is present, and rows appear only for the
        /// present ones, in that order.
        /// </summary>
        private void AddDouaneBlock(List<object> contentViews)
        {
            var douaneAbout = More.AboutDouaneContent;
            var douaneControle = More.DouaneBorderControlContent;
            var douaneContact = More.ContactDouaneContent;

            if (douaneAbout == null && douaneControle == null && douaneContact == null)
                return;

            // Header
            contentViews.Add(new ContentHeader
            {
                ContentItemType = ContentItemType.H1,
                Text = Translate("More_Douane")
            });

            // About us
            if (douaneAbout != null)
            {
                contentViews.Add(new DefaultItemData
                {
                    Title = douaneAbout.Title,
                    Icon = douaneAbout.Icon,

                    Foreground = App.LightTheme.ListIconDouaneColor,
                    DarkForeground = App.DarkTheme.ListIconDouaneColor,

                    Command = new AsyncCommand(
                        async () =>
                        {
                            await OpenContentBlockDetailPageAsync(douaneAbout, "MR05A");
                        })
                });
            }

            // Border control
            if (douaneControle != null)
            {
                // Border control opens the plain detail page, like the about row, titled with the
                // block's own title.
                contentViews.Add(new DefaultItemData
                {
                    Title = douaneControle.Title,
                    Icon = douaneControle.Icon,

                    Foreground = App.LightTheme.ListIconDouaneColor,
                    DarkForeground = App.DarkTheme.ListIconDouaneColor,

                    Command = new AsyncCommand(
                        async () =>
                        {
                            await OpenContentBlockDetailPageAsync(douaneControle, "MR05B");
                        })
                });
            }

            // Contact
            if (douaneContact != null)
            {
                // The contact row again uses the contacts variant with a translated page title.
                contentViews.Add(new DefaultItemData
                {
                    Title = douaneContact.Title,
                    Icon = douaneContact.Icon,

                    Foreground = App.LightTheme.ListIconDouaneColor,
                    DarkForeground = App.DarkTheme.ListIconDouaneColor,

                    Command = new AsyncCommand(
                        async () =>
                        {
                            await OpenContentBlockDetailWithContactsPageAsync(douaneContact, Translate("More_Douane_Contact"), "MR05C");
                        })
                });
            }
        }

        /// <summary>
        /// Added regardless of the More data, so the settings, about and feedback rows stay even
        /// when the fetch returned nothing. The feedback row uses a synchronous Command because its
        /// handler returns void. It is marked with an external-link accessory and the link
        /// accessibility trait because it opens the store rather than a page in the app.
        /// </summary>
        private void AddOtherBlock(List<object> contentViews)
        {
            // Header
            contentViews.Add(new ContentHeader
            {
                ContentItemType = ContentItemType.H1,
                Text = Translate("More_Other")
            });

            // Open settings
            contentViews.Add(new DefaultItemData
            {
                Title = Translate("More_Other_Settings"),
                Icon = "icon_settings",

                Foreground = App.LightTheme.ListIconDouaneColor,
                DarkForeground = App.DarkTheme.ListIconDouaneColor,

                Command = new AsyncCommand(OpenSettingsPageAsync)
            });

            // Open about app
            contentViews.Add(new DefaultItemData
            {
                Title = Translate("More_Other_About"),
                Icon = "icon_8037_reisdocument",

                Foreground = App.LightTheme.ListIconDouaneColor,
                DarkForeground = App.DarkTheme.ListIconDouaneColor,

                Command = new AsyncCommand(OpenAboutAppPageAsync)
            });

            // Open feedback
            contentViews.Add(new DefaultItemData
            {
                Title = Translate("More_Other_Feedback"),
                Icon = "icon_4138_vergroten_medewerkertevredenheid",

                Foreground = App.LightTheme.ListIconDouaneColor,
                DarkForeground = App.DarkTheme.ListIconDouaneColor,

                Accessory = "icon_external_link",
                Command = new Microsoft.Maui.Controls.Command(OpenOpenFeedbackPage),
                AccessibilityTrait = Accessibility.AccessibilityTrait.Link
            });
        }

        /// <summary>
        /// Opens ContentBlockDetailViewModel for a block, titled with the block's own Title. The
        /// caller's analytics name is passed through in the parameters, and the source is tagged
        /// MoreContact, as in the contacts variant.
        /// </summary>
        private async Task OpenContentBlockDetailPageAsync(ContentBlock contentBlock, string analyticsPagename)
        {
            var parameters = new ContentBlockDetailViewModelParameters
            {
                ContentBlockSource = ContentBlockSource.MoreContact,
                Title = contentBlock.Title,
                ContentBlock = contentBlock,
                AnalyticsPageName = analyticsPagename
            };

            await NavigationService.NavigateAsync<ContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(
                parameters);
        }

        /// <summary>
        /// Navigates the same way as OpenContentBlockDetailPageAsync, except that the page title
        /// comes from the caller instead of from the block.
        /// </summary>
        private async Task OpenContentBlockDetailWithContactsPageAsync(
            ContentBlock contentBlock, string title, string analyticsPagename)
        {
            var parameters = new ContentBlockDetailViewModelParameters
            {
                ContentBlockSource = ContentBlockSource.MoreContact,
                ContentBlock = contentBlock,
                Title = title,
                AnalyticsPageName = analyticsPagename
            };

            await NavigationService.NavigateAsync<ContentBlockDetailViewModel, ContentBlockDetailViewModelParameters>(
                parameters);
        }

        /// <summary>
        /// These navigations take no parameters; they back the settings and about rows.
        /// </summary>
        private async Task OpenSettingsPageAsync()
        {
            await NavigationService.NavigateAsync<SettingsViewModel>();
        }

        private async Task OpenAboutAppPageAsync()
        {
            await NavigationService.NavigateAsync<AboutAppViewModel>();
        }

        /// <summary>
        /// When the plugin reports support, opens the store review page, picking the App Store id
        /// on iOS and the Play Store id on every other platform. Otherwise it logs a warning naming
        /// the platform and opens nothing.
        /// </summary>
        private void OpenOpenFeedbackPage()
        {
            if (CrossStoreReview.IsSupported)
            {
                var storeId = DeviceInfo.Platform == DevicePlatform.iOS
                                  ? AppSettingsConstants.AppStoreId
                                  : AppSettingsConstants.PlayStoreId;


                CrossStoreReview.Current.OpenStoreReviewPage((string)storeId);
            }
            else
            {
                Logging.Log(LogLevel.Warning, $"Unable to launch app store: {DeviceInfo.Platform}");
            }
        }
    }
}
