/*
 * Fills a detail screen for one content block from its navigation parameters. Prepare copies the
 * title, analytics name, block and canonical URL into bindable properties.
 * ConfigureSourceParameters then branches on the parameters' source to adjust analytics naming,
 * share text, title visibility or button commands. Every setter skips unchanged values, so only
 * real changes raise property notifications. The source step runs last and can overwrite the
 * Title, AnalyticsPageName and CanonicalUrl that Prepare set earlier.
 */
using System;
using System.Collections.Generic;
using BraroNix.Forms.Command;
using FENVOVEL.Models;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.ViewModels
{
    public class ContentBlockDetailViewModel : BaseViewModel<ContentBlockDetailViewModelParameters>
    {
        public ContentBlockDetailViewModel(IHyperlinkService hyperlinkService)
        {
            _hyperlinkService = hyperlinkService;   
        }
        
        public AsyncCommand<int> CarouselPositionUpdateCommand
        {
            get => _carouselPositionUpdateCommand;
            set
            {
                if (Equals(CarouselPositionUpdateCommand, value))
                {
                    return;
                }

                _carouselPositionUpdateCommand = value;
                OnPropertyChanged(nameof(CarouselPositionUpdateCommand));
            }
        }

        public bool IsShareable
        {
            get => _isShareable;
            set
            {
                if (_isShareable == value)
                {
                    return;
                }

                _isShareable = value;
                OnPropertyChanged(nameof(IsShareable));
            }
        }

        public string ShareHelpText
        {
            get => _shareHelpText;
            set
            {
                if (string.Equals(_shareHelpText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _shareHelpText = value;
                OnPropertyChanged(nameof(ShareHelpText));
            }
        }

        public string CanonicalUrl
        {
            get => _canonicalUrl;
            set
            {
                if (string.Equals(_canonicalUrl, value, StringComparison.Ordinal))
                {
                    return;
                }

                _canonicalUrl = value;
                OnPropertyChanged(nameof(CanonicalUrl));
            }
        }

        public List<object> Content
        {
            get => _content;
            private set
            {
                if (Equals(Content, value))
                {
                    return;
                }

                _content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        public object ContentBlock
        {
            get => _contentBlock;
            set
            {
                if (Equals(_contentBlock, value))
                {
                    return;
                }

                _contentBlock = value;
                OnPropertyChanged(nameof(ContentBlock));
            }
        }

        public bool HideTitle
        {
            get => _hideTitle;
            set
            {
                if (_hideTitle == value)
                {
                    return;
                }

                _hideTitle = value;
                OnPropertyChanged(nameof(HideTitle));
            }
        }

        public override void Prepare(ContentBlockDetailViewModelParameters parameters)
        {
            base.Prepare();

            // An explicit parameter title wins; otherwise the block's own title is used. Title
            // must be set before ConfigureSourceParameters, because the country branch builds the
            // analytics name from it.
            Title = parameters.Title ?? parameters.ContentBlock.Title;
            AnalyticsPageName = parameters.AnalyticsPageName;
            ContentBlock = parameters.ContentBlock;
            // A one-item list holding this view model itself, giving a list-based view a single
            // entry bound to this object.
            Content = new List<object> { this };

            CanonicalUrl = parameters?.ContentBlock?.CanonicalUrl;
            // Shareability is derived from the block's URL at this point. Of the source branches,
            // only the Default one recomputes it after changing CanonicalUrl.
            IsShareable = CanonicalUrl != null;
            ConfigureSourceParameters(parameters);
        }

        protected override void TrackViewCreatedEvent()
        {
            // The tracked page name joins the analytics name and the title with a space, so
            // AnalyticsPageName "A" and Title "B" give "A B". The parameter dictionary is copied
            // into a new instance before it is passed on.
            AnalyticsService.TrackPage($"{AnalyticsPageName} {Title}", new Dictionary<string, string>(AnalyticsPageParameterDictionary));
        }

        public void ConfigureSourceParameters(ContentBlockDetailViewModelParameters parameters)
        {
            // Sources with no matching case keep the values Prepare already set. This includes the
            // explicit group of MoreBzContent, MoreDouaneContent, MoreDouaneBorderControl and
            // Embassy.
            switch (parameters.ContentBlockSource)
            {
                case ContentBlockSource.CountryBz:
                case ContentBlockSource.CountryDouane:
                    ConfigureForCountrySource(parameters);
                    break;
                case ContentBlockSource.EmergencyInfo:
                    ConfigureForEmergencyInfoSource(parameters);
                    break;
                case ContentBlockSource.MoreContact:
                    ConfigureForContactSource(parameters);
                    break;
                case ContentBlockSource.NewsItem:
                case ContentBlockSource.MoreAbout:
                    ConfigureForOtherSource();
                    break;
                case ContentBlockSource.MoreBzContent:
                case ContentBlockSource.MoreDouaneContent:
                case ContentBlockSource.MoreDouaneBorderControl:
                case ContentBlockSource.Embassy:
                    break;
                case ContentBlockSource.Default:
                    ConfigureForDefaultSource(parameters);
                    break;
            }
        }

        public void ConfigureForCountrySource(ContentBlockDetailViewModelParameters parameters)
        {
            var country = parameters.SourceObject as Country;
            // The format is chosen from the content block's own ContentBlockSource, and both
            // formats take the country name and the current Title. A missing or non-Country source
            // object gives a null name, which string.Format renders as blank.
            string prefix = parameters.ContentBlock.ContentBlockSource == ContentBlockSource.CountryBz ? "WSA05 {0} Welnebex {1}" : "WSA05 {0} Douane {1}";
            AnalyticsPageName = string.Format(prefix, country?.Name, Title);

            // Replaces the block URL set in Prepare with the country's travel advice URL.
            // IsShareable keeps the value Prepare derived from the block URL.
            CanonicalUrl = country?.TravelAdviceCanonicalUrl;

            ShareHelpText = string.Format(Translate("ContentBlockDetail_Share_Country_Travel_Advice_Accessibility"), country?.Name);
        }

        void ConfigureForEmergencyInfoSource(ContentBlockDetailViewModelParameters parameters)
        {
            // Overrides the title chosen in Prepare, while the analytics name still uses the
            // block's own title.
            Title = Translate("EmergencyInfo_Title");
    
            AnalyticsPageName = string.Format("HN03 {0}", parameters.ContentBlock.Title);

            ShareHelpText = Translate("ContentBlockDetail_Share_Accessibility");
        }

        void ConfigureForContactSource(ContentBlockDetailViewModelParameters parameters)
        {
            // Only ContentButton items are touched. Each gets a command bound to a Hyperlink built
            // now from its type, text and URI, so later edits to the button do not change what the
            // command opens.
            foreach (var contentBlockContent in parameters.ContentBlock.Content)
            {
                if (contentBlockContent is ContentButton contentButton)
                {
                    var contentButtonHyperlink = new Hyperlink()
                    {
                        HyperlinkType = contentButton.ContentButtonType,
                        Title = contentButton.Text,
                        Url= contentButton.Uri
                    };
                
                    contentButton.HyperlinkCommand = new AsyncCommand(async () => await _hyperlinkService.HandleHyperlinkAsync(contentButtonHyperlink));
                }
            }

            HideTitle = true;
        }

        void ConfigureForOtherSource()
        {
            HideTitle = true;
        }

        void ConfigureForDefaultSource(ContentBlockDetailViewModelParameters parameters)
        {
            // The block's URL is preferred and the parameters' URL is the fallback. For example, a
            // null block URL with a parameter URL set yields that URL and IsShareable true; both
            // null yields false.
            CanonicalUrl = parameters?.ContentBlock?.CanonicalUrl ?? parameters?.CanonicalUrl;
            IsShareable = CanonicalUrl != null;
        }

        AsyncCommand<int> _carouselPositionUpdateCommand;
        bool _isShareable;
        string _shareHelpText;
        string _canonicalUrl;
        List<object> _content;
        object _contentBlock;
        bool _hideTitle;

        readonly IHyperlinkService _hyperlinkService;
    }
}
