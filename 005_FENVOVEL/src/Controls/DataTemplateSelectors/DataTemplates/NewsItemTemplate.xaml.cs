/*
 * Loads the XAML dictionary holding the template for NewsItem entries.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class NewsItemTemplate : ResourceDictionary
{
	public NewsItemTemplate()
	{
		InitializeComponent();
	}
}
