/*
 * Builds a swipeable carousel of content blocks and keeps its position, navigation flags and page
 * tracking in step. Prepare turns each block of the parameter list into a carousel item, with
 * embassy blocks wrapped in a list item. It then sets the source data and, last, the starting
 * position. Any change of CarouselPosition, whether from binding or from the previous and next
 * commands through UpdateCarouselPosition, reports a page view for the new item.
 * UpdateCarouselPosition locks swiping and both navigation flags for a short pause, so that quick
 * taps do not stack moves.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using BraroNix.Forms.Command;
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.DataTemplate;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.ViewModels
{
    public class CarouselContentBlockDetailViewModel : ContentBlockDetailViewModel
    {
        /// <summary>
        /// CarouselPosition indexes into this collection, whose items are added in
        /// ContentSourceList order.
        /// </summary>
        private ObservableCollection<object> _content = new ObservableCollection<object>();
        private bool _carouselViewIsSwipeable;

        private ContentBlockSource _contentBlockSource;
        /// <summary>
        /// Starts at -1, outside any index, so the first assignment in Prepare differs even when it
        /// is 0 and runs the change handling and tracking.
        /// </summary>
        private int _carouselPosition = -1;
        private bool _carouselHasPrevious = false;
        private bool _carouselHasNext = false;
        private string _shareUrl;
        /// <summary>
        /// Set while UpdateCarouselPosition runs, so a second call made during its delay returns at
        /// once.
        /// </summary>
        private bool _isChangingPosition;
        /// <summary>
        /// Taken from the parameters; OnCarouselPositionChanged reads it as a Country for the
        /// country sources.
        /// </summary>
        private object _sourceObject;

        public CarouselContentBlockDetailViewModel(IHyperlinkService hyperlinkService)
            : base(hyperlinkService)
        {
        }

        public ObservableCollection<object> Content
        {
            get { return _content; }
            set
            {
                // Also raises CarouselPositionText, because that text uses Content.Count.
                if (!Equals(Content, value))
                {
                    _content = value;
                    OnPropertyChanged(nameof(CarouselPositionText));
                    OnPropertyChanged();
                }
            }
        }

        public bool CarouselViewIsSwipeable
        {
            get
            {
                return _carouselViewIsSwipeable;
            }
            set
            {
                if (_carouselViewIsSwipeable != value)
                {
                    _carouselViewIsSwipeable = value;
                    OnPropertyChanged(nameof(CarouselViewIsSwipeable));
                }
            }
        }

        public ContentBlockSource ContentBlockSource
        {
            get
            {
                return _contentBlockSource;
            }
            private set
            {
                if (_contentBlockSource != value)
                {
                    _contentBlockSource = value;
                    OnPropertyChanged(nameof(ContentBlockSource));
                }
            }
        }

        public int CarouselPosition
        {
            get
            {
                return _carouselPosition;
            }
            set
            {
                if (_carouselPosition != value)
                {
                    _carouselPosition = value;
                    OnPropertyChanged(nameof(CarouselPositionText));
                    // Tracking for the new item runs before PropertyChanged is raised for
                    // CarouselPosition itself.
                    OnCarouselPositionChanged();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// One-based: position 2 with 5 items gives "3 / 5", and the initial -1 gives "0 / n".
        /// </summary>
        public string CarouselPositionText => $"{CarouselPosition + 1} / {Content.Count}";

        public bool CarouselHasPrevious
        {
            get
            {
                return _carouselHasPrevious;
            }
            set
            {
                if (_carouselHasPrevious != value)
                {
                    _carouselHasPrevious = value;
                    OnPropertyChanged(nameof(CarouselHasPrevious));
                }
            }
        }

        public bool CarouselHasNext
        {
            get
            {
                return _carouselHasNext;
            }
            set
            {
                if (_carouselHasNext != value)
                {
                    _carouselHasNext = value;
                    OnPropertyChanged(nameof(CarouselHasNext));
                }
            }
        }

        public string ShareUrl
        {
            get
            {
                return _shareUrl;
            }
            set
            {
                if (!string.Equals(_shareUrl, value, StringComparison.Ordinal))
                {
                    _shareUrl = value;
                    OnPropertyChanged(nameof(ShareUrl));
                }
            }
        }

        public override void Prepare(ContentBlockDetailViewModelParameters parameters)
        {
            base.Prepare();

            Title = parameters.Title ?? parameters.ContentBlock.Title;

            AnalyticsPageName = parameters.AnalyticsPageName;

            // The bound int is used as a step added to the current position, just as the item
            // commands pass -1 and 1.
            CarouselPositionUpdateCommand = new AsyncCommand<int>((position) => UpdateCarouselPosition(position));

            if (parameters.ContentSourceList != null)
            {
                foreach (ContentBlock contentBlock in parameters.ContentSourceList)
                {
                    if (contentBlock is EmbassyContentBlock embassyContentBlock)
                    {
                        var embassyData = new ObservableCollection<object>(embassyContentBlock.Content);

                        // Embassy items carry no HTML and hide the carousel title, while the title
                        // and embassy content travel in EmbassyListData.
                        var carouselData = new CarouselViewData()
                        {
                            Html = string.Empty,
                            Title = contentBlock.Title,
                            HideTitle = true,
                            PositionText = $"{contentBlock.Order + 1} / {parameters.ContentSourceList.Count}",
                            IsPreviousEnabled = contentBlock.Order >= 1,
                            IsNextEnabled = contentBlock.Order + 1 < parameters.ContentSourceList.Count,
                            PreviousCommand = new AsyncCommand(() => UpdateCarouselPosition(-1)),
                            NextCommand = new AsyncCommand(() => UpdateCarouselPosition(1)),
                            ShareUrl = contentBlock.CanonicalUrl
                        };

                        var itemData = new EmbassyListData()
                        {
                            Title = contentBlock.Title,
                            Content = embassyData,
                            ShareUrl = contentBlock.CanonicalUrl,
                            CarouselViewData = carouselData
                        };

                        Content.Add(itemData);
                    }
                    else
                    {
                        // PositionText and the enable flags come from the block's Order against
                        // the list size, not from its index in Content: with 3 blocks, Order 0
                        // gives "1 / 3", previous off and next on, and Order 2 gives "3 / 3" with
                        // next off.
                        var data = new CarouselViewData()
                        {
                            Html = contentBlock.RawContent,
                            Title = contentBlock.Title,
                            PositionText = $"{contentBlock.Order + 1} / {parameters.ContentSourceList.Count}",
                            IsPreviousEnabled = contentBlock.Order >= 1,
                            IsNextEnabled = contentBlock.Order + 1 < parameters.ContentSourceList.Count,
                            PreviousCommand = new AsyncCommand(() => UpdateCarouselPosition(-1)),
                            NextCommand = new AsyncCommand(() => UpdateCarouselPosition(1)),
                            ShareUrl = contentBlock.CanonicalUrl
                        };

                        Content.Add(data);
                    }
                }
            }

            CarouselViewIsSwipeable = true;
            // The null-conditional fallbacks give the default enum value and a null URL when
            // ContentBlock is missing, and IsShareable follows the URL.
            ContentBlockSource = parameters?.ContentBlock?.ContentBlockSource ?? default(ContentBlockSource);
            CanonicalUrl = parameters?.ContentBlock?.CanonicalUrl;
            IsShareable = CanonicalUrl != null;
            _sourceObject = parameters.SourceObject;

            // Source data and Content must be in place before the position is set, because the
            // position setter uses them at once for tracking.
            ConfigureSourceParameters(parameters);

            CarouselPosition = parameters?.ContentBlock?.Order ?? default(int);
        }

        /// <summary>
        /// Left empty, so no view-created event is sent; page views come from
        /// OnCarouselPositionChanged instead.
        /// </summary>
        protected override void TrackViewCreatedEvent()
        {
        }

        private async Task UpdateCarouselPosition(int value)
        {
            // A call made while a move is in progress is dropped, not queued.
            if (_isChangingPosition) return;

            _isChangingPosition = true;
            CarouselViewIsSwipeable = false;
            CarouselHasPrevious = false;
            CarouselHasNext = false;

            // Moves only when the current position lies inside Content; for example, at 0 of 3
            // with value 1 it becomes 1, and both flags below turn true.
            if (CarouselPosition < Content.Count && CarouselPosition >= 0)
            {
                CarouselPosition += value;
            }

            CarouselHasPrevious = CarouselPosition >= 1;
            CarouselHasNext = CarouselPosition + 1 < Content.Count;

            // Swiping stays off for 350 ms after the move before the guard is cleared.
            await Task.Delay(350);
            CarouselViewIsSwipeable = true;
            _isChangingPosition = false;
        }

        private void OnCarouselPositionChanged()
        {
            // Out-of-range positions, including the initial -1, track nothing.
            if (CarouselPosition < 0 || CarouselPosition >= Content.Count) return;

            // Only items that implement IDataTemplate are tracked, and their title goes into the
            // page name.
            if (Content[CarouselPosition] is IDataTemplate dataTemplate)
            {
                string pageUrl = string.Empty;

                // The page-name prefix depends on the source, and the country sources also need a
                // Country source object; otherwise pageUrl stays empty and that empty name is
                // still sent.
                if (ContentBlockSource == ContentBlockSource.EmergencyInfo)
                {
                    pageUrl = $"HN03 {dataTemplate.Title}";
                }
                else if (ContentBlockSource == ContentBlockSource.CountryBz && _sourceObject is Country country)
                {
                    pageUrl = $"WSA05 {country?.Name} Welnebex {dataTemplate.Title}";
                }
                else if (ContentBlockSource == ContentBlockSource.CountryDouane && _sourceObject is Country country2)
                {
                    pageUrl = $"WSA05 {country2?.Name} Douane {dataTemplate.Title}";
                }

                AnalyticsService.TrackPage(pageUrl, null);
            }
        }
    }
}
