using System.Runtime.CompilerServices;

using Xamarin.Forms.Xaml;

[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute ("FENVOVEL.Resources.Styles.MyStyles.xaml", "Resources/Styles/MyStyles.xaml", typeof (global::__XamlGeneratedCode__.__Type8265561e653542cd8c5617219665df37))]

namespace __XamlGeneratedCode__ {
	/// <summary>
	/// Tool-generated from Resources/Styles/MyStyles.xaml; edits here are lost on the next build.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute ("Xamarin.Forms.Build.Tasks.XamlG", "16.10.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute ("Resources/Styles/MyStyles.xaml")]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::Xamarin.Forms.Xaml.XamlCompilation (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class __Type8265561e653542cd8c5617219665df37 : global::Xamarin.Forms.ResourceDictionary {
		/// <summary>
		/// Loads the compiled markup for this dictionary at runtime; the type name and the resource
		/// id in the assembly attribute must stay in step or the lookup fails.
		/// </summary>
		private void __InitComponentRuntime () {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (__Type8265561e653542cd8c5617219665df37));
		}
	}
}
