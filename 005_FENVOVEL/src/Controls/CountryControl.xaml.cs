using FENVOVEL.Models.Data;
using BraroNix.Forms.Behaviors;
using BraroNix.Forms.Enums;
using CommunityToolkit.Mvvm.Input;
using FENVOVEL.Resources;

namespace FENVOVEL.Controls;

public partial class CountryControl : ContentView
{
    /// <summary>
    /// Main constructor for CountryControl.
    /// </summary>
    public CountryControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Occurs when binding context changes.
    /// </summary>
    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Get item from BindingContext
        CountrySummary = BindingContext as CountrySummary;
        
        // A context that is not a CountrySummary leaves the existing accessibility behaviors in
        // place.
        if (CountrySummary == null)
            return;

        // Set accessibility behavior of the whole control
        UpdateA11YBehavior();
    }

    /// <summary>
    /// Gets the item bound element.
    /// </summary>
    private CountrySummary CountrySummary { get; set; }

    /// <summary>
    /// Toggles the favorite state of the bound country.
    /// </summary>
    private void TappedFavorite(object sender, EventArgs e)
    {
        if (CountrySummary?.FavoriteCommand == null || !CountrySummary.FavoriteCommand.CanExecute(CountrySummary))
        {
            return;
        }

        CountrySummary.FavoriteCommand?.Execute(CountrySummary);
        // The spoken descriptions are built from IsFavorite, so they are rebuilt after the command
        // runs; otherwise the row and star would still announce the state from before the tap.
        UpdateA11YBehavior();
    }
    
    /// <summary>
    /// Opens the bound country.
    /// </summary>
    private void OnTapped(object sender, TappedEventArgs e)
    {
        // The star's own recognizer sits inside this view, so taps on it go to TappedFavorite.
        if (CountrySummary?.CountryCommand != null && CountrySummary.CountryCommand.CanExecute(CountrySummary))
        {
            CountrySummary.CountryCommand.Execute(CountrySummary);
        }
    }

    /// <summary>
    /// Update accessibility behavior of control
    /// </summary>
    private void UpdateA11YBehavior()
    {
        var favoriteText = CountrySummary.IsFavorite ? ", " + Translations.A11Y_Favorite : string.Empty;
        var favoriteButtonText = CountrySummary.IsFavorite ? CountrySummary.Name + " " + Translations.CountryDetail_TravelDeleteFavorite : CountrySummary.Name + " " + Translations.CountryDetail_TravelAddFavorite;

        // Set accessibility behavior of the whole control
        Behaviors.Clear();
        Behaviors.Add(new A11yBehavior
        {
            Role = A11yRole.Button,
            Description = CountrySummary.Name + favoriteText,
            HintText = CountrySummary.IsNotificationsEnabled ? Translations.A11Y_NotificationsEnabled : string.Empty
        });
        
        // The star gets its own behavior so it is announced as a separate button, naming the
        // action the next tap will perform: remove when already a favourite, add otherwise.
        FavoriteButton.Behaviors.Clear();
        FavoriteButton.Behaviors.Add(new A11yBehavior
        {
            Role = A11yRole.Button,
            Description = favoriteButtonText
        });
    }
}
