/*
 * Page code-behind whose constructor builds the controls declared in its XAML markup.
 */
using FENVOVEL.Models;
using System.Text.Json;

namespace FENVOVEL.Pages;

public partial class ConversionPage : BasePage
{
    public ConversionPage()
    {
        InitializeComponent();
    }
}
