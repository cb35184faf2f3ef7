/*
 * Code-behind for a MAUI ContentView whose visual content is declared in paired XAML.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace FENVOVEL.Controls;

public partial class CountryDetailsContentBlockControl : ContentView
{
    public CountryDetailsContentBlockControl()
    {
        // Loads the XAML-defined content; named elements are unset until this runs.
        InitializeComponent();
    }
}
