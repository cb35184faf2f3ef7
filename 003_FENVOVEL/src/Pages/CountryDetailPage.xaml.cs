/*
 * Constructs a Xamarin.Forms page, derived from BasePage, whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Pages
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class CountryDetailPage : BasePage
  {
    public CountryDetailPage()
    {
      // Builds the XAML-declared elements, so named elements are null until this runs.
      InitializeComponent();
    }
  }
}
