/*
 * Display data for a map image with a title, subtitle, image, button images and texts, a command
 * and a notification toggle. A change to IsNotificationEnabled is reported through the callback
 * given at construction, not through PropertyChanged.
 */
using System.Windows.Input;

namespace FENVOVEL.Models.DataTemplate;

public class MapImageData : ObservableModel
{
    private bool _isNotificationEnabled;
    
    public bool IsButtonEnabled { get; set; } = true;

    public MapImageData(string title, string subTitle, string imageSource, string buttonUnavailable, string buttonImageSource, string buttonImagePlaceholder, ICommand command, bool isNotificationEnabled, Action<bool> isNotificationEnabledChanged)
    {
        Title = title;
        SubTitle = subTitle;
        ImageSource = imageSource;
        ButtonTextUnavailable = buttonUnavailable;
        ButtonImageSource = buttonImageSource;
        ButtonImagePlaceholder = buttonImagePlaceholder;
        // The callback is still null at this point, so setting the initial value does not invoke
        // it; only later changes are reported.
        IsNotificationEnabled = isNotificationEnabled;
        IsNotificationEnabledChanged = isNotificationEnabledChanged;
        Command = command;
    }

    public string Title { get; set; }
    public string SubTitle { get; set; }
    public string ImageSource { get; set; }
    public string ButtonTextUnavailable { get; set; }
    public string ButtonImageSource { get; set; }
    public string ButtonImagePlaceholder { get; set; }
    public bool IsNotificationEnabled
    {
        get => _isNotificationEnabled;
        set
        {
            // Setting the same value again returns early, so the callback fires only on a real
            // change. Starting from false, setting true twice invokes it once.
            if (_isNotificationEnabled == value)
                return;
                    
            _isNotificationEnabled = value;
            IsNotificationEnabledChanged?.Invoke(value);
        }
    }
    public ICommand Command { get; private set; }
    private Action<bool> IsNotificationEnabledChanged { get; set; }
}
