/*
 * Code-behind whose constructor only loads the control's XAML-defined content through
 * InitializeComponent.
 */
namespace FENVOVEL.Controls
{
    public partial class EmptyCountryControl
    {
        public EmptyCountryControl()
        {
            InitializeComponent();
        }
    }
}
