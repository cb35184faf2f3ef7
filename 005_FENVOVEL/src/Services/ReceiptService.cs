/*
 * Keeps receipt files (images or PDFs) in a "receipts" folder under the app storage folder. The
 * folder's contents are the only record of receipts: listing reads them back and sorts them, while
 * saving, importing, renaming and deleting change files directly. Each change that succeeds stamps
 * LastChangedConstants.ReceiptsLastChanged so other code can see the set has changed. Save and
 * rename ask the user for a name through a recursive prompt that repeats until the name is valid
 * or the user cancels. Import picks the next free numbered name from a translated template and
 * does not prompt.
 */
using System.Text;
using System.Text.RegularExpressions;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;
using FENVOVEL.Resources;

namespace FENVOVEL.Services
{
    public class ReceiptService : IReceiptService
    {
        private readonly IDialogService _dialogService;
        private readonly ITranslationService _translationService;
        private readonly IAnalyticsService _analyticsService;

        /// <summary>
        /// Every path built below is rooted here. Only the file name part of a Receipt.FilePath is
        /// reused, so a receipt is always looked up inside this folder.
        /// </summary>
        private readonly string _receiptPath = Path.Combine(SystemInfo.StorageFolderPath, "receipts");

        public ReceiptService(IDialogService dialogService, ITranslationService translationService,
            IAnalyticsService analyticsService)
        {
            _dialogService = dialogService;
            _translationService = translationService;
            _analyticsService = analyticsService;
        }

        /// <summary>
        /// The work runs synchronously and is wrapped in a completed task. A missing folder gives
        /// an empty list.
        /// </summary>
        public Task<IList<Receipt>> GetReceiptsAsync()
        {
            IList<Receipt> receiptList = [];

            try
            {
                if (Directory.Exists(_receiptPath))
                {
                    // EnumerateFiles returns paths that already contain the folder, so the Combine
                    // below keeps them as they are.
                    var receiptPathFiles = Directory.EnumerateFiles(_receiptPath);
                    foreach (var receiptFilePath in receiptPathFiles)
                    {
                        var fullPath = Path.Combine(_receiptPath, receiptFilePath);
                        var fileInfo = new FileInfo(fullPath);
                        // Name drops the extension text, so "Lunch.jpg" becomes "Lunch". Type
                        // comes from the extension, and a file with no extension keeps its whole
                        // name and gets FileType.Unknown.
                        receiptList.Add(new Receipt
                        {
                            FilePath = fullPath,
                            FileSize = fileInfo.Length,
                            Name = !string.IsNullOrEmpty(fileInfo.Extension)
                                ? fileInfo.Name?.Replace(fileInfo.Extension ?? "", "")
                                : fileInfo.Name,
                            Type = ExtensionToFileType(fileInfo.Extension),
                            CreationTime = fileInfo.CreationTime
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed loading files from filesystem, with exception: {e.Message}");
                // On failure the receipts read so far are returned, in folder order and not
                // sorted.
                return Task.FromResult(receiptList);
            }

            // Oldest first, by the file system's creation time.
            receiptList = receiptList.OrderBy(r => r.CreationTime).ToList();

            return Task.FromResult(receiptList);
        }

        /// <summary>
        /// Renames the file in place and changes the same Receipt object. Whenever nothing is
        /// renamed, the receipt comes back unchanged: no path, a missing file, a cancelled prompt,
        /// the same name or an IO error.
        /// </summary>
        public async Task<Receipt?> RenameReceiptAsync(Receipt? receipt)
        {
            // The page is tracked before any check, so it is recorded even when the call returns
            // early.
            _analyticsService.TrackPage("AB16 Naam wijzigen");

            if (string.IsNullOrEmpty(receipt?.FilePath))
            {
                return receipt;
            }

            var fileName = Path.GetFileName(receipt.FilePath);
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(receipt.FilePath);

            var fullPath = Path.Combine(_receiptPath, fileName);
            if (!File.Exists(fullPath))
            {
                return receipt;
            }

            // The current name is passed both as the prefilled text and as oldName. This marks the
            // prompt as a rename, so entering the same name counts as a cancel.
            var newName = await InputFileNameAsync(receipt.Type, fileNameWithoutExtension, fileNameWithoutExtension);
            if (string.IsNullOrWhiteSpace(newName))
            {
                return receipt;
            }

            try
            {
                var newFullPath = Path.Combine(_receiptPath, newName);
                // The extension comes from receipt.Type, not from the old file, so a receipt of
                // Unknown type loses its extension.
                newFullPath += FileTypeToExtension(receipt.Type);
                File.Move(fullPath, newFullPath);
                var fileInfo = new FileInfo(newFullPath);

                receipt.FilePath = newFullPath;
                receipt.FileSize = fileInfo.Length;
                receipt.Name = newName;
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed deleting file from filesystem, with exception: {e.Message}");
                return receipt;
            }

            // Set only after the move has succeeded.
            LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;

            return receipt;
        }

        /// <summary>
        /// Returns true when the file is gone, including when it was already missing. The
        /// confirmation dialog is shown only if there is a file to delete. Returns false for a null
        /// receipt, a cancel or a failed delete.
        /// </summary>
        public async Task<bool> DeleteReceiptAsync(Receipt? receipt)
        {
            _analyticsService.TrackPage("AB19 Kassabon verwijderen");

            if (string.IsNullOrEmpty(receipt?.FilePath))
            {
                return false;
            }

            var fileName = Path.GetFileName(receipt.FilePath);
            var fullPath = Path.Combine(_receiptPath, fileName);
            if (!File.Exists(fullPath))
            {
                return true;
            }

            var confirmDelete = await _dialogService.ConfirmAsync(
                _translationService.Translate(nameof(Translations.Receipt_Dialog_Confirm_Delete_Message)),
                _translationService.Translate(nameof(Translations.Receipt_Dialog_Confirm_Delete_Title)),
                _translationService.Translate(nameof(Translations.Generic_Delete)),
                _translationService.Translate(nameof(Translations.Generic_Cancel)));

            if (!confirmDelete)
            {
                return false;
            }

            try
            {
                File.Delete(fullPath);
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed deleting file from filesystem, with exception: {e.Message}");
                return false;
            }

            LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;

            return true;
        }

        /// <summary>
        /// Moves a file the caller has already written at imagePath into the receipts folder, under
        /// a name the user chooses.
        /// </summary>
        public async Task<Receipt?> SaveReceiptAsync(string imagePath, FileType fileType)
        {
            var fileExtension = FileTypeToExtension(fileType);

            try
            {
                if (!Directory.Exists(_receiptPath))
                {
                    Directory.CreateDirectory(_receiptPath);
                }

                var fileName = await InputFileNameAsync(fileType);
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    // When the user cancels, the file at imagePath is removed, so a captured image
                    // is not left behind. Null tells the caller nothing was saved.
                    File.Delete(imagePath);
                    return null;
                }

                var fullPath = Path.Combine(_receiptPath, fileName + fileExtension);
                File.Move(imagePath, fullPath);
                var fileInfo = new FileInfo(fullPath);
                var fileSize = fileInfo.Length;

                LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;

                // CreationTime is not set here, unlike in GetReceiptsAsync.
                return new Receipt
                    { FilePath = fullPath, FileSize = fileSize, Name = fileName, Type = fileType };
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed saving the image, with exception: {e.Message}");
            }

            return null;
        }

        /// <summary>
        /// Names the file without asking, through GenerateFileName. The method takes ownership of
        /// imageStream: the using block disposes it, so the caller must not use it afterwards.
        /// </summary>
        public Task<Receipt?> ImportReceiptAsync(Stream imageStream, FileType fileType)
        {
            var fileExtension = FileTypeToExtension(fileType);
            var fileName = GenerateFileName();
            var fullPath = Path.Combine(_receiptPath, fileName + fileExtension);

            try
            {
                if (!Directory.Exists(_receiptPath))
                {
                    Directory.CreateDirectory(_receiptPath);
                }

                using (var streamToSave = imageStream)
                {
                    using (var fileStream = File.Create(fullPath))
                    {
                        // The stream is rewound when it can be, so bytes the caller has already
                        // read are still copied. A stream that cannot seek is copied from its
                        // current position.
                        if (streamToSave.CanSeek)
                        {
                            streamToSave.Seek(0, SeekOrigin.Begin);
                        }

                        streamToSave.CopyTo(fileStream);
                    }
                }

                LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;

                var fileInfo = new FileInfo(fullPath);
                return Task.FromResult<Receipt?>(new Receipt
                    { FilePath = fullPath, FileSize = fileInfo.Length, Name = fileName, Type = fileType });
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed saving stream to filesystem, with exception: {e.Message}");
            }

            return Task.FromResult<Receipt?>(null);
        }

        /// <summary>
        /// Shows the name dialog and returns the text as entered, or null on cancel. oldName being
        /// non-null switches the dialog to rename mode. On invalid input, every error found is
        /// listed in one alert and the method calls itself again. The rejected text is prefilled,
        /// so the loop only ends on a valid name or a cancel.
        /// </summary>
        private async Task<string?> InputFileNameAsync(FileType fileType, string? currentName = null,
            string? oldName = null)
        {
            var isRename = oldName != null;

            var title = isRename
                ? _translationService.Translate(nameof(Translations.Receipt_Dialog_Rename_Title))
                : _translationService.Translate(nameof(Translations.Receipt_Dialog_Name_Title));
            var message = _translationService.Translate(nameof(Translations.Receipt_Dialog_Name_Message));
            var save = _translationService.Translate(nameof(Translations.Generic_Save));
            var placeholder = _translationService.Translate(nameof(Translations.Receipt_Dialog_Name_Placeholder));
            var minLength = 1;
            var maxLength = 60;
            // The prompt is marshalled to the UI thread because callers may be on a background
            // thread. maxLength is also passed to the dialog.
            var promptResult = await MainThread.InvokeOnMainThreadAsync(() =>
                _dialogService.PromptAsync(message, title, placeholder, currentName, maxLength, save,
                    null, true));
            // The comparison with oldName uses the raw, untrimmed text.
            if (!promptResult.accept || (isRename && promptResult.result == oldName))
            {
                return null;
            }

            // Validation runs on a trimmed copy, so "  " fails the minimum length check. The value
            // returned at the end is the untrimmed text.
            var input = promptResult.result?.Trim() ?? string.Empty;
            StringBuilder stringBuilder = new();
            if (input.Length < minLength)
            {
                stringBuilder.AppendLine(
                    string.Format(
                        _translationService.Translate(minLength == 1
                            ? nameof(Translations.Receipt_Dialog_Invalid_MinLength_Singular)
                            : nameof(Translations.Receipt_Dialog_Invalid_MinLength_Plural)), minLength));
            }

            if (input.Length > maxLength)
            {
                stringBuilder.AppendLine(string.Format(
                    _translationService.Translate(nameof(Translations.Receipt_Dialog_Invalid_MaxLength)), maxLength));
            }

            // The empty check is needed because the pattern's * matches an empty string.
            if (!string.IsNullOrEmpty(input) && !IsAlphaNumericWithSpacesDashesParenthesis(input))
            {
                stringBuilder.AppendLine(_translationService.Translate(nameof(Translations.Receipt_Dialog_Invalid_Characters)));
            }

            // The duplicate check runs only when the other checks have passed. It looks for the
            // name plus the extension of the requested type, so the same name with a different
            // type is allowed.
            if (stringBuilder.Length == 0 && File.Exists(Path.Combine(_receiptPath, input + FileTypeToExtension(fileType))))
            {
                stringBuilder.AppendLine(_translationService.Translate(nameof(Translations.Receipt_Dialog_Name_Exists)));
            }

            if (stringBuilder.Length > 0)
            {
                await _dialogService.AlertAsync(stringBuilder.ToString(),
                    _translationService.Translate(nameof(Translations.Generic_Notification)), null, true);
                // Recursion depth grows with each rejected attempt until the user enters a valid
                // name or cancels.
                return await InputFileNameAsync(fileType, promptResult.result, oldName);
            }

            return promptResult.result;
        }

        /// <summary>
        /// Formats the translated template with 1, 2, 3 and so on, and returns the first result
        /// that no folder entry uses as its name without extension. For example, if entries exist
        /// for counters 1 and 2 in any format, 3 is returned. Returns an empty string if reading
        /// the folder fails.
        /// </summary>
        private string GenerateFileName()
        {
            var fileName = string.Empty;

            var fileNameStartWithTemplate =
                _translationService.Translate(nameof(Translations.Receipt_New_File_Name_Template));

            try
            {
                if (!Directory.Exists(_receiptPath))
                {
                    Directory.CreateDirectory(_receiptPath);
                }

                var allFilesNames = Directory.GetFileSystemEntries(_receiptPath).ToList();
                List<string> formattedList = [];

                foreach (var file in allFilesNames)
                {
                    // Extensions are removed, so a PDF with a given base name also blocks that
                    // name for images. List.Contains compares with case.
                    formattedList.Add(Path.GetFileNameWithoutExtension(file));
                }

                var counter = 1;
                var nameFound = false;
                while (!nameFound)
                {
                    var genNumber = string.Format(fileNameStartWithTemplate, counter);
                    if (!formattedList.Contains(genNumber))
                    {
                        fileName = genNumber;
                        nameFound = true;
                    }

                    counter += 1;
                }
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed checking existing files, with exception: {e.Message}");
            }

            return fileName;
        }

        /// <summary>
        /// Any type other than the three listed maps to an empty extension.
        /// </summary>
        private string FileTypeToExtension(FileType fileType)
        {
            var fileExtension = fileType switch
            {
                FileType.Jpg => ".jpg",
                FileType.Pdf => ".pdf",
                FileType.Png => ".png",
                _ => string.Empty
            };

            return fileExtension;
        }

        private FileType ExtensionToFileType(string fileExtension)
        {
            // The extension is lowercased first, so ".JPG" matches. ".jpeg" and an empty extension
            // map to Unknown.
            var fileType = fileExtension.ToLower() switch
            {
                ".jpg" => FileType.Jpg,
                ".pdf" => FileType.Pdf,
                ".png" => FileType.Png,
                _ => FileType.Unknown
            };

            return fileType;
        }

        private bool IsAlphaNumericWithSpacesDashesParenthesis(string text)
        {
            // Dots, slashes and letters outside a–z are not in the class, so a name cannot carry
            // its own extension or a folder part.
            var reg = new Regex("^[a-zA-Z0-9\\s-_()]*$");
            return reg.IsMatch(text);
        }
    }
}
