/*
 * Covers the Receipts tab: adding a photo and naming it, listing stored files, renaming with
 * duplicate and invalid-name checks, deleting with confirmation, and opening a PDF or an image.
 * OpenReceipts creates the receipts folder under the host's app data directory and writes files
 * there before the tab opens, so the list starts from them. Do runs a view model command on the
 * main loop and then settles. Jpeg and Pdf build the small files the tests store.
 */
using System.Text;
using FENVOVEL.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.ImageEditor;

namespace FENVOVEL.Tests;

/// <summary>Receipts: add, list, rename and delete, view one.</summary>
public class ReceiptsTests
{
    [Fact]
    public void AddingAPhotoAsksItsNameAndTheListShowsIt()
    {
        using var app = OpenReceipts(out _);
        // NextPhoto is the file the simulated device returns for the next photo pick or capture.
        app.Host.NativeService.NextPhoto = Write(Path.GetTempFileName(), Jpeg());

        Do(app, vm => vm.AddReceiptCommand.Execute(null));
        Assert.Equal("ActionSheet: Choose an option [Choose from photos|Take a photo|Choose a PDF file|Cancel]", app.Host.Dialog);
        app.Host.AnswerDialog("Take a photo");
        Assert.Contains("== ReceiptPreviewPage: Add receipt", app.Screen());
        // After a photo is taken, the preview page opens and immediately prompts for a name.
        Assert.Equal("Prompt: Name receipt: Enter a name for this receipt. <Name> [Save|Cancel]", app.Host.Dialog);
        app.Host.AnswerDialog("Save", "Lunch");

        var screen = app.Screen();
        Assert.Contains("== ReceiptsPage: Receipts", screen);
        Assert.Contains($"Lunch\n", screen);
        Assert.Contains($"{DateTime.Now:dd-MM-yyyy} |", screen);
        Assert.Contains("Lunch has been added", screen);
        // The 16x8 photo turned a quarter by its EXIF tag is stored upright.
        using var stored = SkiaSharp.SKBitmap.Decode(Path.Combine(ReceiptsFolder(app), "Lunch.jpg"));
        // The stored file is 8 wide and 16 high: the 16x8 source turned a quarter, with the
        // orientation applied to the pixels.
        Assert.Equal((8, 16), (stored.Width, stored.Height));
    }

    [Fact]
    public void TheListShowsTheStoredReceiptsDeletesOneAndRefusesAnExistingName()
    {
        using var app = OpenReceipts(out var folder, "Lunch.jpg", "Dinner.jpg", "Ticket.pdf");
        // The list line shows the file's creation date and its size. 426 bytes is the length of
        // what Pdf(2) builds.
        Assert.Contains($"Ticket\n                    {File.GetCreationTime(Path.Combine(folder, "Ticket.pdf")):dd-MM-yyyy} | 426 bytes", app.Screen());
        // The list picks its icon by extension, so a stored .jpg and a .pdf show the "jpg" and
        // "pdf" images.
        var icons = app.Host.MainLoop.Invoke(() => app.Host.CurrentPage.GetVisualTreeDescendants().OfType<Image>().Select(x => (x.Source as FileImageSource)?.File).ToList());
        Assert.Contains("jpg", icons);
        Assert.Contains("pdf", icons);

        Do(app, vm => vm.DeleteReceiptCommand.Execute(vm.Receipts.Single(x => x.Name == "Ticket")));
        Assert.Contains("Do you want to delete this receipt?", app.Screen());
        app.Host.Tap("[Delete]");
        Assert.DoesNotContain("Ticket\n", app.Screen());
        Assert.Contains("Ticket has been deleted", app.Screen());

        Do(app, vm => vm.RenameReceiptCommand.Execute(vm.Receipts.Single(x => x.Name == "Lunch")));
        Assert.Equal("Prompt: Rename receipt: Enter a name for this receipt. <Lunch> [Save|Cancel]", app.Host.Dialog);
        app.Host.AnswerDialog("Save", "Dinner");
        // Renaming to a name another receipt already has is refused. After OK, the prompt comes
        // back, and the next answer is another try.
        Assert.Equal("Alert: Notice: A receipt with this name already exists. [OK]", app.Host.Dialog);
        app.Host.AnswerDialog("OK");
        app.Host.AnswerDialog("Save", "Breakfast");
        Assert.Contains("Breakfast\n", app.Screen());
        // Ticket was deleted and Lunch renamed, leaving Breakfast.jpg and the untouched
        // Dinner.jpg.
        Assert.Equal(["Breakfast.jpg", "Dinner.jpg"], Directory.GetFiles(folder).Select(Path.GetFileName).Order());
    }

    [Fact]
    public void AReceiptOpensAsPdfOrImageAndIsRenamedAndDeletedThere()
    {
        using var app = OpenReceipts(out var folder, "Ticket.pdf", "Lunch.jpg");

        app.Host.Tap("Ticket");
        // The receipt page counts the PDF's pages, which is 2 here from Pdf(2).
        Assert.Contains("== ReceiptPage: Ticket [Rename] [Delete]\n            PDF document, 2 page(s)", app.Screen());
        app.Host.Tap("Rename");
        app.Host.AnswerDialog("Save", "Train");
        Assert.Contains("== ReceiptPage: Train", app.Screen());
        app.Host.Tap("Delete");
        app.Host.Tap("[Delete]");
        Assert.Contains("== ReceiptsPage: Receipts", app.Screen());
        Assert.DoesNotContain("Train", app.Screen());
        Assert.Equal(["Lunch.jpg"], Directory.GetFiles(folder).Select(Path.GetFileName));

        app.Host.Tap("Lunch");
        var editor = app.Host.MainLoop.Invoke(() => app.Host.CurrentPage.GetVisualTreeDescendants().OfType<SfImageEditor>().Single());
        // An image receipt is shown in the editor straight from its stored file.
        Assert.Equal(Path.Combine(folder, "Lunch.jpg"), ((FileImageSource)editor.Source).File);
    }

    [Fact]
    public void AnInvalidNameShowsWhyAndNothingIsSaved()
    {
        using var app = OpenReceipts(out var folder);
        app.Host.NativeService.NextPhoto = Write(Path.GetTempFileName(), Jpeg());
        Do(app, vm => vm.AddReceiptCommand.Execute(null));
        app.Host.AnswerDialog("Choose from photos");

        // A name of only spaces fails the length rule. "Lunch!" fails the character rule, and the
        // prompt then comes back with the rejected text.
        app.Host.AnswerDialog("Save", "   ");
        Assert.Equal("Alert: Notice: The name must be at least 1 character long. [OK]", app.Host.Dialog);
        app.Host.AnswerDialog("OK");
        app.Host.AnswerDialog("Save", "Lunch!");
        Assert.Equal("Alert: Notice: Use only letters, digits, spaces, dashes, underscores and brackets. [OK]", app.Host.Dialog);
        app.Host.AnswerDialog("OK");
        Assert.Equal("Prompt: Name receipt: Enter a name for this receipt. <Lunch!> [Save|Cancel]", app.Host.Dialog);
        // Cancelling the prompt drops the photo entirely: no list entry and no file.
        app.Host.AnswerDialog("Cancel");

        Assert.Contains("No receipts yet", app.Screen());
        Assert.Empty(Directory.GetFiles(folder));
    }

    [Fact]
    public void DeleteCancelledInTheConfirmationKeepsTheReceipt()
    {
        using var app = OpenReceipts(out var folder, "Lunch.jpg");

        Do(app, vm => vm.DeleteReceiptCommand.Execute(vm.Receipts.Single()));
        app.Host.Tap("[Cancel]");

        Assert.Contains("Lunch\n", app.Screen());
        Assert.True(File.Exists(Path.Combine(folder, "Lunch.jpg")));
    }

    /// <summary>The Receipts tab behind the gate, with the receipts the device already stores.</summary>
    private static TestApp OpenReceipts(out string folder, params string[] stored)
    {
        var app = new TestApp();
        // CreateDirectory also succeeds if the folder exists; the full path is returned through
        // the out parameter.
        folder = Directory.CreateDirectory(ReceiptsFolder(app)).FullName;
        foreach (var name in stored)
        {
            // Names ending in ".pdf" get the two-page PDF; any other name gets the JPEG.
            Write(Path.Combine(folder, name), name.EndsWith(".pdf") ? Pdf(2) : Jpeg());
        }
        app.OpenMainTabs(returningUser: true);
        app.Host.SelectTab("Receipts");
        return app;
    }

    private static string ReceiptsFolder(TestApp app) => Path.Combine(app.Host.AppDataDirectory, "Storage", "receipts");

    /// <summary>Runs a command the Receipts page's controls are bound to, on its view model.</summary>
    private static void Do(TestApp app, Action<ReceiptsViewModel> command)
    {
        app.Host.MainLoop.Invoke(() => command((ReceiptsViewModel)app.Host.CurrentPage.BindingContext));
        // Settle lets work started by the command finish before the test reads the screen or
        // dialog.
        app.Host.Settle();
    }

    private static string Write(string path, byte[] bytes)
    {
        File.WriteAllBytes(path, bytes);
        return path;
    }

    /// <summary>A 16x8 grey baseline JPEG whose EXIF orientation (tag 0x0112) is 6: turned a quarter.</summary>
    private static byte[] Jpeg() => Convert.FromHexString(
        "FFD8" + "FFE10022457869660000" + "4D4D002A00000008" + "0001011200030000000100060000" + "00000000" +
        "FFDB004300" + string.Concat(Enumerable.Repeat("01", 64)) + "FFC0000B080008001001011100" +
        "FFC400140001" + new string('0', 32) + "FFC400141001" + new string('0', 32) +
        "FFDA000801010000003F00" + "0F" + "FFD9");

    /// <summary>A PDF with the pages, its cross-reference table pointing at each object.</summary>
    private static byte[] Pdf(int pages)
    {
        // Page objects are numbered from 3, after the catalog (1) and the page tree (2). With
        // pages 2, kids is "3 0 R 4 0 R".
        var kids = string.Join(" ", Enumerable.Range(3, pages).Select(x => $"{x} 0 R"));
        string[] objects = ["<< /Type /Catalog /Pages 2 0 R >>", $"<< /Type /Pages /Kids [{kids}] /Count {pages} >>",
            .. Enumerable.Repeat("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>", pages)];
        var pdf = new StringBuilder("%PDF-1.4\n");
        // Each offset is the builder's length before that object is written. ToList runs the lazy
        // Select right here, so the offsets are known before the xref position is read.
        var offsets = objects.Select((x, i) => { var offset = pdf.Length; pdf.Append($"{i + 1} 0 obj {x} endobj\n"); return offset; }).ToList();
        var xref = pdf.Length;
        // The table has one entry more than the objects, for the free object 0. Each object's
        // offset is padded to ten digits. With pages 2 that gives "0 5" and four in-use entries.
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(x => $"{x:D10} 00000 n \n")));
        // Size matches the table's entry count, Root points at the catalog, and startxref gives
        // where the table begins.
        pdf.Append($"trailer << /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        // ASCII writes one byte per character, so the character offsets recorded above are also
        // byte offsets in the file.
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}
