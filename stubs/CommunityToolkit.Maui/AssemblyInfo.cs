// Stand-in for the NuGet package CommunityToolkit.Maui: maps the toolkit's XAML namespace
// (xmlns:toolkit="http://schemas.microsoft.com/dotnet/2022/maui/toolkit") to the CLR namespace of
// the one type the app's XAML uses under it, toolkit:Popup.
using Microsoft.Maui.Controls;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]
