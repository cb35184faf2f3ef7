using System.Collections.Generic;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Models.Data
{
    /// <summary>
    /// Full country data on top of the summary; every setter raises a change notification only when
    /// the value really differs.
    /// </summary>
    public class Country : CountrySummary
    {
        /// <summary>
        /// Gets or sets the linked Bz country.
        /// </summary>
        /// <value>The linked Bz country.</value>
        string _linkedBzCountryName;
        public string LinkedBzCountryName
        {
            get => _linkedBzCountryName;
            set
            {
                if (string.Equals(_linkedBzCountryName, value, System.StringComparison.Ordinal))
                    return;

                _linkedBzCountryName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the travel advice canonical URL.
        /// </summary>
        /// <value>The travel advice canonical URL.</value>
        string _travelAdviceCanonicalUrl;
        public string TravelAdviceCanonicalUrl
        {
            get => _travelAdviceCanonicalUrl;
            set
            {
                if (string.Equals(_travelAdviceCanonicalUrl, value, System.StringComparison.Ordinal))
                    return;

                _travelAdviceCanonicalUrl = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets or sets the travel advice modification date.
        /// </summary>
        /// <value>The travel advice modification date.</value>
        string _travelAdviceModificationDate;
        /// <summary>
        /// The modification date is kept as text and compared as a string, not parsed.
        /// </summary>
        public string TravelAdviceModificationDate
        {
            get => _travelAdviceModificationDate;
            set
            {
                if (string.Equals(_travelAdviceModificationDate, value, System.StringComparison.Ordinal))
                    return;

                _travelAdviceModificationDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the travel advice modifications.
        /// </summary>
        /// <value>The travel advice modifications.</value>
        string _travelAdviceModifications;
        public string TravelAdviceModifications
        {
            get => _travelAdviceModifications;
            set
            {
                if (string.Equals(_travelAdviceModifications, value, System.StringComparison.Ordinal))
                    return;

                _travelAdviceModifications = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the travel advice introduction content.
        /// </summary>
        /// <value>The travel advice introduction content.</value>
        IList<IContentItem> _travelAdviceIntroductionContent;
        public IList<IContentItem> TravelAdviceIntroductionContent
        {
            get => _travelAdviceIntroductionContent;
            set
            {
                // Lists are compared by reference, so changing items inside the same list raises
                // no notification; assign a new list to refresh the view.
                if (Equals(TravelAdviceIntroductionContent, value))
                    return;

                _travelAdviceIntroductionContent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the content of the raw travel advice introduction.
        /// </summary>
        /// <value>The content of the raw travel advice introduction.</value>
        string _rawTravelAdviceIntroductionContent;
        /// <summary>
        /// Raw text of the introduction, kept beside the parsed items.
        /// </summary>
        public string RawTravelAdviceIntroductionContent
        {
            get => _rawTravelAdviceIntroductionContent;
            set
            {
                if (string.Equals(_rawTravelAdviceIntroductionContent, value, System.StringComparison.Ordinal))
                    return;

                _rawTravelAdviceIntroductionContent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the image URL.
        /// </summary>
        /// <value>The image URL.</value>
        string _imageUrl;
        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                if (string.Equals(_imageUrl, value, System.StringComparison.Ordinal))
                    return;

                _imageUrl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the flag URL.
        /// </summary>
        /// <value>The flag URL.</value>
        string _flagUrl;
        public string FlagUrl
        {
            get => _flagUrl;
            set
            {
                if (string.Equals(_flagUrl, value, System.StringComparison.Ordinal))
                    return;
                _flagUrl = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the type of the douane country.
        /// </summary>
        /// <value>The type of the douane country.</value>
        DouaneCountryType _douaneCountryType;
        /// <summary>
        /// Enum value compared directly; setting the same type again does nothing.
        /// </summary>
        public DouaneCountryType DouaneCountryType
        {
            get => _douaneCountryType;
            set
            {
                if (_douaneCountryType == value)
                    return;
                _douaneCountryType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the content of the bz.
        /// </summary>
        /// <value>The content of the bz.</value>
        IList<ContentBlock> _bzContent;
        public IList<ContentBlock> BzContent
        {
            get => _bzContent;
            set
            {
                // Reference comparison; replace the list rather than editing it in place to notify
                // bindings.
                if (Equals(BzContent, value))
                    return;

                _bzContent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the content of the douane.
        /// </summary>
        /// <value>The content of the douane.</value>
        IList<ContentBlock> _douaneContent;
        public IList<ContentBlock> DouaneContent
        {
            get => _douaneContent;
            set
            {
                if (Equals(DouaneContent, value))
                    return;

                _douaneContent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the embassies.
        /// </summary>
        /// <value>The embassies.</value>
        IList<Embassy> _embassies;
        public IList<Embassy> Embassies
        {
            get => _embassies;
            set
            {
                // Reference comparison as above; embassies added to the existing list are not
                // announced.
                if (Equals(Embassies, value))
                    return;

                _embassies = value;
                OnPropertyChanged();
            }
        }
    }
}
