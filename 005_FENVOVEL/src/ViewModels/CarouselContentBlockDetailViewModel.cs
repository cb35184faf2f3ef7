/*
 * Turns a list of content blocks into swipeable carousel pages, and reports analytics and prepares
 * sharing for whichever page is showing. Prepare must run first: it fills Content, records the
 * block's source and the source object, and sets the starting page last. Each change of
 * CarouselPosition then looks up that page and rebuilds the share request that
 * ShareSelectedItemCommand later sends.
 */
namespace FENVOVEL.ViewModels;

using BraroNix.Logging;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Models.Data;
using Models.Data.Content;
using Models.DataTemplate;
using Services.Interfaces;
using System.Collections.ObjectModel;
using Command = Microsoft.Maui.Controls.Command;

public class CarouselContentBlockDetailViewModel : ContentBlockDetailViewModel
{
    /// <summary>
    /// Chooses which analytics title pattern OnCarouselPositionChanged uses.
    /// </summary>
    private ContentBlockSource _contentBlockSource;
    private ObservableCollection<object> _content = new();
    private object _sourceObject;
    /// <summary>
    /// Stays null until a page that implements IDataTemplate has been shown, and sharing is skipped
    /// while it is null.
    /// </summary>
    private ShareTextRequest _shareTextRequest;

    /// <summary>
    /// -1 means no page is selected; the setter does not run page tracking for it.
    /// </summary>
    private int _carouselPosition = -1;

    public CarouselContentBlockDetailViewModel(IHyperlinkService hyperlinkService) : base(hyperlinkService)
    {
    }

    public ObservableCollection<object> Content
    {
        get => _content;
        private set
        {
            _content = value;
            OnPropertyChanged(nameof(Content));
        }
    }

    /// <summary>
    /// Each read of this property builds a new Command, and that Command reads _shareTextRequest
    /// only when it runs.
    /// </summary>
    public Command ShareSelectedItemCommand =>
        new Command(async () =>
        {
            try
            {
                if (IsShareable && _shareTextRequest != null)
                {
                    await Share.RequestAsync(_shareTextRequest);
                }
            }
            catch (Exception exception)
            {
                // Share failures are logged and tracked instead of being thrown out of the
                // command.
                Logging.Log(LogLevel.Warning, $"{exception.GetType()} - {exception.Message}");
                AnalyticsService.TrackHandledException(exception);
            }
        });

    public int CarouselPosition
    {
        get => _carouselPosition;
        set
        {
            _carouselPosition = value;
            OnPropertyChanged(nameof(CarouselPosition));

            // A page lookup would be out of range at -1, so that value only updates the binding.
            if (value != -1)
            {
                OnCarouselPositionChanged();
            }
        }
    }

    public override void Prepare(ContentBlockDetailViewModelParameters parameters)
    {
        base.Prepare();

        AnalyticsPageName = parameters.AnalyticsPageName;

        if (parameters.ContentSourceList != null)
        {
            foreach (var contentBlock in parameters.ContentSourceList)
            {
                // Embassy blocks become list pages that carry their own items, with an empty,
                // hidden-title carousel entry used for sharing; every other block becomes one HTML
                // page.
                if (contentBlock is EmbassyContentBlock embassyContentBlock)
                {
                    Content.Add(new EmbassyListData
                    {
                        Title = contentBlock.Title,
                        Content = new ObservableCollection<object>(embassyContentBlock.Content),
                        ShareUrl = contentBlock.CanonicalUrl,
                        CarouselViewData = new CarouselViewData
                        {
                            Html = string.Empty,
                            Title = contentBlock.Title,
                            HideTitle = true,
                            ShareUrl = contentBlock.CanonicalUrl
                        }
                    });
                }
                else
                {
                    Content.Add(new CarouselViewData
                    {
                        Html = contentBlock.RawContent,
                        Title = contentBlock.Title,
                        ShareUrl = contentBlock.CanonicalUrl
                    });
                }
            }
        }

        _contentBlockSource = parameters?.ContentBlock?.ContentBlockSource ?? default;

        CanonicalUrl = parameters?.ContentBlock?.CanonicalUrl ?? parameters?.CanonicalUrl;
        IsShareable = CanonicalUrl != null;

        _sourceObject = parameters.SourceObject;
        ConfigureSourceParameters(parameters);

        // Set after Content is filled, because the setter indexes Content straight away. With no
        // ContentBlock, the carousel opens at page 0.
        CarouselPosition = parameters?.ContentBlock?.Order ?? 0;
    }

    /// <summary>
    /// Empty on purpose: each carousel page is tracked in OnCarouselPositionChanged instead.
    /// </summary>
    protected override void TrackViewCreatedEvent()
    {
    }

    private void OnCarouselPositionChanged()
    {
        // Pages that don't implement IDataTemplate get no tracking and leave the previous share
        // request in place.
        var detail = Content[CarouselPosition] as IDataTemplate;

        if (detail != null)
        {
            // track carousel page view
            var analyticsPageTitle = string.Empty;

            if (_contentBlockSource == ContentBlockSource.EmergencyInfo)
            {
                analyticsPageTitle = $"HN03 {detail.Title}";
            }
            else if (_contentBlockSource == ContentBlockSource.CountryBz || _contentBlockSource == ContentBlockSource.CountryDouane)
            {
                // Example: for CountryBz with a country named "Spain" and a page titled "Visa",
                // the title is "WSA05 Spain Welnebex Visa". Any other source sends an empty title.
                if (_sourceObject is Country country)
                {
                    var sourceTitle = _contentBlockSource == ContentBlockSource.CountryBz ? "WSA05 {0} Welnebex {1}" : "WSA05 {0} Douane {1}";
                    analyticsPageTitle = string.Format(sourceTitle, country?.Name, detail.Title);
                }
            }

            AnalyticsService.TrackPage(analyticsPageTitle);

            _shareTextRequest = new ShareTextRequest
            {
                Title = detail.Title,
                Uri = detail.ShareUrl ?? CanonicalUrl
            };
        }
    }
}
