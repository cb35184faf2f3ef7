/*
 * Partial page class whose constructor only loads its markup-defined components.
 */
namespace FENVOVEL.Pages;
public partial class EmbassyDetailPage : BasePage
{
    public EmbassyDetailPage()
    {
        // Named markup elements stay null until this call runs.
        InitializeComponent();
    }
}
