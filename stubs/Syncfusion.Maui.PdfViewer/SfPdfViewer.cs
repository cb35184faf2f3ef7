// Stand-in for the NuGet package Syncfusion.Maui.PdfViewer: SfPdfViewer loads the PDF document given
// as DocumentSource (a stream), reads its page count from the PDF bytes (the "/Type /Page" objects)
// and shows it as text. It renders no page images. ShowScrollHead and ShowToolbars are kept as set.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Maui.Controls;

namespace Syncfusion.Maui.PdfViewer;

public class SfPdfViewer : ContentView
{
    public static readonly BindableProperty DocumentSourceProperty = BindableProperty.Create(
        nameof(DocumentSource), typeof(Stream), typeof(SfPdfViewer), null,
        propertyChanged: (b, _, n) => ((SfPdfViewer)b).LoadDocument((Stream)n));

    // "/Type /Page" not followed by a name character, so "/Type /Pages" (the page tree) is not counted.
    private static readonly Regex PageObject = new(@"/Type\s*/Page(?![A-Za-z0-9])", RegexOptions.Compiled);

    private readonly Label _label = new();

    public SfPdfViewer()
    {
        Content = _label;
    }

    /// <summary>The PDF document to show; read from its start when set.</summary>
    public Stream DocumentSource
    {
        get => (Stream)GetValue(DocumentSourceProperty);
        set => SetValue(DocumentSourceProperty, value);
    }

    /// <summary>Number of pages of the loaded document; 0 when none is loaded.</summary>
    public int PageCount { get; private set; }

    public bool ShowScrollHead { get; set; } = true;

    public bool ShowToolbars { get; set; } = true;

    private void LoadDocument(Stream stream)
    {
        PageCount = 0;
        if (stream != null)
        {
            if (stream.CanSeek)
                stream.Position = 0;
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            if (stream.CanSeek)
                stream.Position = 0;
            // Latin-1 maps each byte to one char, so the PDF's ASCII keywords are found as they are.
            PageCount = PageObject.Matches(Encoding.Latin1.GetString(copy.ToArray())).Count;
        }
        _label.Text = stream == null ? null : $"PDF document, {PageCount} page(s)";
        OnPropertyChanged(nameof(PageCount));
    }
}
