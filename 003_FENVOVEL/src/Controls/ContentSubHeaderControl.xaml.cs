/*
 * Code-behind for a XAML sub-header control whose constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ContentSubHeaderControl
{
    public ContentSubHeaderControl()
    {
        InitializeComponent();
    }
}
