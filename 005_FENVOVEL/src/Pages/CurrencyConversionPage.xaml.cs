/*
 * Defines a page whose constructor only builds its XAML-declared content.
 */
namespace FENVOVEL.Pages;

#nullable disable
public partial class CurrencyConversionPage : BasePage
{
	public CurrencyConversionPage()
	{
		InitializeComponent();
	}
}
