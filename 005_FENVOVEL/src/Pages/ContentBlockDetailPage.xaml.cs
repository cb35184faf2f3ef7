/*
 * MAUI page deriving from BasePage; its constructor only builds the XAML-declared layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using FENVOVEL.Controls;

namespace FENVOVEL.Pages;

public partial class ContentBlockDetailPage : BasePage
{
    public ContentBlockDetailPage()
    {
        InitializeComponent();
    }
}
