/*
 * Observable model for a map tile with a title, subtitle, image and button, plus a notification
 * toggle whose changes are passed to a callback. Each setter ignores a value equal to the current
 * one; otherwise it stores the value and raises a property change. IsNotificationEnabled also
 * invokes the callback given to the constructor.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace FENVOVEL.Models.DataTemplate
{
    public class MapImageData : ObservableModel
    {
        bool _isNotificationEnabled;
        string _title;
        string _subTitle;
        string _imageSource;
        string _buttonTextUnavailable;
        string _buttonImageSource;
        string _buttonImagePlaceholder;
        /// <summary>
        /// The button starts enabled; the constructor takes no value for it, so only a later set
        /// can disable it.
        /// </summary>
        bool _isButtonEnabled = true;
        ICommand _command;
        /// <summary>
        /// Set only by the constructor, through the private property below; it receives the new
        /// toggle value after each real change.
        /// </summary>
        Action<bool> _isNotificationEnabledChanged;

        /// <summary>
        /// IsNotificationEnabled is assigned before the callback is stored, so construction never
        /// fires it. With true, the field goes from false to true and a change is raised, but the
        /// callback is still null, so the invoke is skipped. With false, the setter stops at its
        /// guard.
        /// </summary>
        public MapImageData(string title, string subTitle, string imageSource, string buttonUnavailable, string buttonImageSource, string buttonImagePlaceholder, ICommand command, bool isNotificationEnabled, Action<bool> isNotificationEnabledChanged)
        {
            Title = title;
            SubTitle = subTitle;
            ImageSource = imageSource;
            ButtonTextUnavailable = buttonUnavailable;
            ButtonImageSource = buttonImageSource;
            ButtonImagePlaceholder = buttonImagePlaceholder;
            IsNotificationEnabled = isNotificationEnabled;
            IsNotificationEnabledChanged = isNotificationEnabledChanged;
            Command = command;
        }

        public string Title
        {
            get => _title;
            set
            {
                // Ordinal comparison is case-sensitive, so "Paris" to "paris" counts as a change;
                // null to null does not.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;
                _title = value;
                OnPropertyChanged();
            }
        }

        public string SubTitle
        {
            get => _subTitle;
            set
            {
                if (string.Equals(_subTitle, value, StringComparison.Ordinal))
                    return;
                _subTitle = value;
                OnPropertyChanged();
            }
        }

        public string ImageSource
        {
            get => _imageSource;
            set
            {
                if (string.Equals(_imageSource, value, StringComparison.Ordinal))
                    return;
                _imageSource = value;
                OnPropertyChanged();
            }
        }

        public string ButtonTextUnavailable
        {
            get => _buttonTextUnavailable;
            set
            {
                if (string.Equals(_buttonTextUnavailable, value, StringComparison.Ordinal))
                    return;
                _buttonTextUnavailable = value;
                OnPropertyChanged();
            }
        }

        public string ButtonImageSource
        {
            get => _buttonImageSource;
            set
            {
                if (string.Equals(_buttonImageSource, value, StringComparison.Ordinal))
                    return;
                _buttonImageSource = value;
                OnPropertyChanged();
            }
        }

        public string ButtonImagePlaceholder
        {
            get => _buttonImagePlaceholder;
            set
            {
                if (string.Equals(_buttonImagePlaceholder, value, StringComparison.Ordinal))
                    return;
                _buttonImagePlaceholder = value;
                OnPropertyChanged();
            }
        }

        public bool IsButtonEnabled
        {
            get => _isButtonEnabled;
            set
            {
                if (_isButtonEnabled == value)
                    return;
                _isButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        public bool IsNotificationEnabled
        {
            get { return _isNotificationEnabled; }
            set
            {
                // This guard means the callback runs only when the value really changes; setting
                // true twice calls it once.
                if (_isNotificationEnabled == value)
                    return;

                _isNotificationEnabled = value;
                OnPropertyChanged();

                // The callback runs after the change event and receives the new value. For a
                // change from true to false, bound views update first, then the callback gets
                // false.
                IsNotificationEnabledChanged?.Invoke(value);
            }
        }

        public ICommand Command
        {
            get => _command;
            // The private setter lets only this class set the command, so it is fixed once the
            // constructor returns.
            private set
            {
                // Equals(object, object) treats the same reference, or two commands that report
                // equality, as unchanged, so no event is raised.
                if (Equals(_command, value))
                    return;
                _command = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This private property is the only place that writes the callback field.
        /// </summary>
        Action<bool> IsNotificationEnabledChanged
        {
            get => _isNotificationEnabledChanged;
            set
            {
                if (Equals(IsNotificationEnabledChanged, value))
                    return;
                _isNotificationEnabledChanged = value;
                OnPropertyChanged();
            }
        }
    }
}
