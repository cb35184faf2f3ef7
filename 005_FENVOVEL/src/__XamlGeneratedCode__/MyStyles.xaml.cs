/*
 * Declares a resource dictionary linked to the styles markup in Resources/Styles/MyStyles.xaml,
 * compiled ahead of time rather than parsed at runtime, and hidden from editor completion lists.
 */
#pragma warning disable
using Microsoft.Maui.Controls.Xaml;

namespace __XamlGeneratedCode__ {
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Resources/Styles/MyStyles.xaml")]
    [global::Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(global::Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class __Type896063828B99A774 : global::Microsoft.Maui.Controls.ResourceDictionary {
      [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
      public __Type896063828B99A774 () {
        // Fills this dictionary with the resources declared in that markup, so every new instance
        // is populated when construction finishes.
        InitializeComponent();
      }
    }
}
