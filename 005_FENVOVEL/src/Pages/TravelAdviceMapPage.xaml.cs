namespace FENVOVEL.Pages
{

	/// <summary>
	/// The page that displays a map of the country with the corresponding travel advice color scheme
	/// </summary>
	public partial class TravelAdviceMapPage : BasePage
	{
		public TravelAdviceMapPage()
		{
			// Loads the XAML layout; its bindings resolve against the BindingContext.
			InitializeComponent();
		}
	}
}
