/*
 * Code-behind for a swipeable item: it loads its XAML, then calls HandleSwipeTreshold.
 */
namespace FENVOVEL.Controls.DataTemplateSelectors.DataTemplates;

public partial class ReceiptItemTemplate : SwipeBlock
{
    public ReceiptItemTemplate()
    {
        InitializeComponent();

        HandleSwipeTreshold();
    }
}
