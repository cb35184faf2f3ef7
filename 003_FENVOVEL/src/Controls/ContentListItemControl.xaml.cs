/*
 * Shows one content list item and, whenever its binding context changes, sets accessibility
 * properties from the item's HTML text. Taps on hyperlinks in that text go to the app's hyperlink
 * service.
 */
using System;
using Forms9Patch;
using Microsoft.Extensions.DependencyInjection;
using FENVOVEL.Models.Data.Content;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ContentListItemControl : ContentView
  {
    public ContentListItemControl()
    {
      InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
      base.OnBindingContextChanged();
      // Accessibility is set only when the element has HTML text; otherwise nothing is added.
      if (!string.IsNullOrEmpty(ContentListItem.HtmlText))
      {
        var item = BindingContext as ContentListItem;
        AutomationProperties.SetIsInAccessibleTree(ContentListItem, true);

        if (Device.RuntimePlatform == Device.Android)
        {
          AutomationProperties.SetHelpText(ContentListItem, "Opsommings teken.");
        }
        else
        {
          // The spoken name is the index or a bullet, then the HTML-stripped text; with ShowIndex
          // true and Index 3, it reads "3, " plus the text.
          AutomationProperties.SetName(ContentListItem,
                                       (item.ShowIndex ? string.Format("{0}", item.Index) : "•") + ", " +
                                       ContentListItem.HtmlText.StripHtml());
        }
      }
    }

    void HandleHyperlink(object sender, ActionTagEventArgs e)
    {
      // The service is resolved on each tap, and the returned task is not awaited.
      var linkHandler = App.Services.GetRequiredService<IHyperlinkService>();
      linkHandler.HandleHyperlinkAsync(e.Href);
    }
  }
}
