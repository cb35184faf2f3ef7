/*
 * Code-behind for a XAML page deriving from BasePage; its constructor only builds the
 * markup-defined interface.
 */
using FENVOVEL.Controls;

namespace FENVOVEL.Pages;
public partial class GenericInformationPage : BasePage
{
	public GenericInformationPage()
	{
		InitializeComponent();
	}
}
