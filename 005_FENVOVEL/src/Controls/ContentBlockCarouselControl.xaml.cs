/*
 * Builds the content block carousel from its XAML, adding no logic of its own.
 */
using FENVOVEL.Elements;

namespace FENVOVEL.Controls;
public partial class ContentBlockCarouselControl : ContentView
{
    public ContentBlockCarouselControl()
    {
        InitializeComponent();
    }
}
