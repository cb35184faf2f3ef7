/*
 * Code-behind for a Xamarin.Forms view whose content is defined in its XAML.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FENVOVEL.Elements;
using FENVOVEL.Effects;

namespace FENVOVEL.Controls
{
    public partial class NewsItemControl : ContentView {
        public NewsItemControl (){
            // Builds the XAML-declared children; without it the view renders empty.
            InitializeComponent ();
        }
    }
}
