/*
 * A Xamarin.Forms view with no behaviour of its own; its children come from its compiled XAML.
 */
using FENVOVEL.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FENVOVEL.Controls
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
   public partial class DouaneCountryTypeControl : ContentView
   {
      public DouaneCountryTypeControl()
      {
         // Builds the children declared in XAML; without this call the view stays empty.
         InitializeComponent();
      }
   }
}
