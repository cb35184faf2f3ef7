/*
 * Defines a BasePage subclass whose constructor only loads its XAML-declared content.
 */
#nullable disable
using Microsoft.Maui.Controls;
using FENVOVEL.Controls;

namespace FENVOVEL.Pages;

public partial class WeightConversionPage : BasePage
{
    public WeightConversionPage()
    {
        this.InitializeComponent();
    }
}
