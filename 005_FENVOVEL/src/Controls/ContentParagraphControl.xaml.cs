/*
 * Code-behind for a paragraph view that only builds its XAML-defined layout when constructed.
 */
using Microsoft.Maui.Graphics;

namespace FENVOVEL.Controls;

public partial class ContentParagraphControl : ContentView
{
	public ContentParagraphControl()
	{
		InitializeComponent();
	}
}
