/*
 * Code-behind for a MAUI page; its constructor only loads the XAML-defined layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace FENVOVEL.Pages;

public partial class CountryDetailPage : BasePage
{
    public CountryDetailPage()
    {
        InitializeComponent();
    }
}
