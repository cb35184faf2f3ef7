/*
 * Code-behind for a XAML paragraph control: when a tagged link in its text is activated, the
 * link's href is passed to the hyperlink service taken from the app's service container.
 */
using Forms9Patch;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Elements;
using FENVOVEL.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ContentParagraphControl
{
    public ContentParagraphControl()
    {
        InitializeComponent();
    }

    private void HandleHyperlink(object sender, ActionTagEventArgs e)
    {
        // The service is looked up on every click, and this throws if none is registered.
        var hyperlinkService = App.Services.GetRequiredService<IHyperlinkService>();
        hyperlinkService.HandleHyperlinkAsync(e.Href);
    }
}
