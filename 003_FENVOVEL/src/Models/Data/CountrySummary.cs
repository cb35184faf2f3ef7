/*
 * Observable country list entry whose setters raise change notifications only when the value
 * differs, comparing strings ordinally, dates with DateTime.Equals, and lists and commands with
 * Equals. Name feeds the computed NormalizedNameByCurrentLanguage and NameSort, so its setter also
 * notifies those. Members marked JsonIgnore are left out of Newtonsoft serialization: favorite,
 * notification and update state, the commands and the computed names.
 */
using FENVOVEL.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace FENVOVEL.Models.Data
{
    public class CountrySummary : ObservableModel
    {
        private int _id;
        private string _name;
        private string _normalizedName;
        private IList<string> _tags;
        private DateTime _lastModifiedUtc;
        private bool _isFavorite;
        private bool _isNotificationsEnabled;
        private string _requiresUpdateText;
        private bool _requiresUpdate;
        private ICommand _countryCommand;
        private ICommand _favoriteCommand;

        public int Id
        {
            get { return _id; }

            set
            {
                if (_id == value)
                {
                    return;
                }

                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get { return _name; }

            set
            {
                // The ordinal comparison is case-sensitive, so "a" replacing "A" counts as a
                // change.
                if (String.Equals(_name, value, StringComparison.Ordinal))
                {
                    return;
                }

                _name = value;
                // Dependent properties are announced before Name, so all three listeners see the
                // new value.
                OnPropertyChanged(nameof(NormalizedNameByCurrentLanguage));
                OnPropertyChanged(nameof(NameSort));
                OnPropertyChanged(nameof(Name));
            }
        }

        public string NormalizedName
        {
            get { return _normalizedName; }

            set
            {
                if (String.Equals(_normalizedName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _normalizedName = value;
                OnPropertyChanged(nameof(NormalizedName));
            }
        }

        public IList<string> Tags
        {
            get { return _tags; }

            set
            {
                // For List<string> or arrays, Equals compares references, so a new list with
                // identical contents still counts as a change.
                if (Equals(Tags, value))
                {
                    return;
                }

                _tags = value;
                OnPropertyChanged(nameof(Tags));
            }
        }

        public DateTime LastModifiedUtc
        {
            get { return _lastModifiedUtc; }

            set
            {
                // DateTime.Equals compares ticks only, so the same instant with a different Kind
                // raises no notification.
                if (DateTime.Equals(_lastModifiedUtc, value))
                {
                    return;
                }

                _lastModifiedUtc = value;
                OnPropertyChanged(nameof(LastModifiedUtc));
            }
        }

        [JsonIgnore]
        public bool IsFavorite
        {
            get { return _isFavorite; }

            set
            {
                if (_isFavorite == value)
                {
                    return;
                }

                _isFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }

        [JsonIgnore]
        public bool IsNotificationsEnabled
        {
            get { return _isNotificationsEnabled; }

            set
            {
                if (_isNotificationsEnabled == value)
                {
                    return;
                }

                _isNotificationsEnabled = value;
                OnPropertyChanged(nameof(IsNotificationsEnabled));
            }
        }

        [JsonIgnore]
        public string RequiresUpdateText
        {
            get { return _requiresUpdateText; }

            set
            {
                if (String.Equals(_requiresUpdateText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _requiresUpdateText = value;
                OnPropertyChanged(nameof(RequiresUpdateText));
            }
        }

        [JsonIgnore]
        public bool RequiresUpdate
        {
            get { return _requiresUpdate; }

            set
            {
                if (_requiresUpdate == value)
                {
                    return;
                }

                _requiresUpdate = value;
                OnPropertyChanged(nameof(RequiresUpdate));
            }
        }

        [JsonIgnore]
        public string NameSort => string.IsNullOrWhiteSpace(NormalizedNameByCurrentLanguage) ? "?" : NormalizedNameByCurrentLanguage[0].ToString().ToUpper();

        [JsonIgnore]
        public string NormalizedNameByCurrentLanguage => Name.GetNormalizedValue();

        [JsonIgnore]
        public ICommand CountryCommand
        {
            get { return _countryCommand; }

            set
            {
                if (Equals(_countryCommand, value))
                {
                    return;
                }

                _countryCommand = value;
                OnPropertyChanged(nameof(CountryCommand));
            }
        }

        [JsonIgnore]
        public ICommand FavoriteCommand
        {
            get { return _favoriteCommand; }

            set
            {
                if (Equals(_favoriteCommand, value))
                {
                    return;
                }

                _favoriteCommand = value;
                OnPropertyChanged(nameof(FavoriteCommand));
            }
        }
    }
}
