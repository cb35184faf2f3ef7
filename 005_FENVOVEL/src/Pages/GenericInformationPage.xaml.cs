using FENVOVEL.Controls;
using FENVOVEL.models.Tab70.Common;
using FENVOVEL.MVVMVideoPlayer.Core;

namespace FENVOVEL.Pages;
public partial class GenericInformationPage : BasePage
{
	public GenericInformationPage()
	{
		// Builds the XAML toolbar and web view; no BindingContext is set here.
		InitializeComponent();
	}
}
