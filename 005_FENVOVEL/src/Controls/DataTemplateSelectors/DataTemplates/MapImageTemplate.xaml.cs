namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class MapImageTemplate : ContentView
{
	/// <summary>
	/// Built from its XAML only and picked for MapImage items.
	/// </summary>
	public MapImageTemplate()
	{
		InitializeComponent();
	}
}
