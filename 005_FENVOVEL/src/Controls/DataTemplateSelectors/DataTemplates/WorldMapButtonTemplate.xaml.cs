namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates
{
	public partial class WorldMapButtonTemplate : ContentView
	{
		/// <summary>
		/// Built from its XAML only and picked for WorldMapButton items.
		/// </summary>
		public WorldMapButtonTemplate()
		{
			InitializeComponent();
		}
	}
}
