using FENVOVEL.Models.DataTemplate;

namespace FENVOVEL.Controls;

/// <summary>
/// A reusable ContentView that displays a country-specific content block with navigation capabilities.
/// </summary>
public partial class BzCountryContentBlockControl : ContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="BzCountryContentBlockControl"/> class.
    /// </summary>
    public BzCountryContentBlockControl()
    {
        // Builds the XAML tree; all bindings resolve against the inherited BindingContext, so the
        // item must be set as this view's context.
        InitializeComponent();
    }

    /// <summary>
    /// Gets or sets the data binding for the control.
    /// </summary>
    private BzContentBlockData BzContentBlockData { get; set; }
}
