/*
 * Manages receipt files (images or PDFs) kept in a "receipts" folder under the app's storage path.
 * It lists, saves, imports, renames and deletes them. Listing reads metadata straight from the
 * folder, so the file system is the only store. Every method that changes a file stamps
 * LastChangedConstants.ReceiptsLastChanged with the current UTC time once the change succeeds.
 * Save and rename get a name from InputFileNameAsync, which validates the input and re-prompts
 * until the name passes or the user cancels; import takes the next free name from
 * GenerateFileName. File errors are caught and logged, and the method then returns a partial list,
 * null, false or the unchanged receipt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BraroNix.Logging;
using BraroNix.SystemInfo;
using FENVOVEL.Constants;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    public class ReceiptService : IReceiptService
    {
        private readonly IDialogService _dialogService;
        private readonly ITranslationService _translationService;
        private readonly IAnalyticsService _analyticsService;
        /// <summary>
        /// Root folder for all stored receipts; rename and delete rebuild every receipt path under
        /// it, and the save, import and name-generation paths create it when it is missing.
        /// </summary>
        private readonly string _receiptPath = Path.Combine(SystemInfo.StorageFolderPath, "receipts");

        public ReceiptService(IDialogService dialogService, ITranslationService translationService, IAnalyticsService analyticsService)
        {
            this._dialogService = dialogService;
            this._translationService = translationService;
            this._analyticsService = analyticsService;
        }

        /// <summary>
        /// Get all stored receipts retrieved from the File System.
        /// </summary>
        /// <returns>Receipts list.</returns>
        public Task<IList<Receipt>> GetReceiptsAsync()
        {
            // Created before the try so the catch can return whatever was collected before the
            // failure; a missing folder also yields an empty list.
            IList<Receipt> receipts = new List<Receipt>();
            try
            {
                if (Directory.Exists(this._receiptPath))
                {
                    var fileSystemEntries = Directory.EnumerateFiles(_receiptPath);

                    foreach (var fileSystemEntry in fileSystemEntries)
                    {
                        // EnumerateFiles returns entries that already include _receiptPath; when
                        // that path is absolute the entries are rooted, and Path.Combine then
                        // returns them unchanged.
                        var fullPath = Path.Combine(this._receiptPath, fileSystemEntry);
                        var fileInfo = new FileInfo(fullPath);
                        // Name drops the extension and Type is matched case-insensitively, e.g.
                        // "lunch.JPG" gives Name "lunch" and Type Jpg; an unrecognised extension
                        // gives FileType.Unknown.
                        var receipt = new Receipt
                        {
                            FilePath = fullPath,
                            FileSize = fileInfo.Length,
                            Name = !string.IsNullOrEmpty(fileInfo.Extension) ? fileInfo.Name?.Replace(fileInfo.Extension ?? "", "") : fileInfo.Name,
                            Type = this.ExtensionToFileType(fileInfo.Extension),
                            CreationTime = fileInfo.CreationTime,
                        };
                        receipts.Add(receipt);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed loading files from filesystem, with exception: {e.Message}");
                // Returns the partial list unsorted, skipping the ordering below.
                return Task.FromResult(receipts);
            }

            // Orders receipts oldest first by file creation time.
            receipts = receipts.OrderBy(r => r.CreationTime).ToList();
            return Task.FromResult(receipts);
        }

        /// <summary>
        /// Update the name of an existing Receipt.
        /// </summary>
        /// <param name="receipt">The Receipt to update.</param>
        /// <returns>The updated Receipt.</returns>
        public async Task<Receipt> RenameReceiptAsync(Receipt receipt)
        {
            _analyticsService.TrackPage("AB16 Naam wijzigen");

            // A null receipt, or one with no path, is handed back as is without any dialog.
            if (string.IsNullOrEmpty(receipt?.FilePath))
            {
                return receipt;
            }

            // Only the file name of the stored path is kept and looked up in the receipt folder,
            // so the file is found there by name wherever the old path pointed.
            var previousFileName = Path.GetFileName(receipt.FilePath);
            var previousName = Path.GetFileNameWithoutExtension(receipt.FilePath);
            var fullPath = Path.Combine(this._receiptPath, previousFileName);
            if (!File.Exists(fullPath))
            {
                return receipt;
            }

            // The current name is passed both as the prefill and as the old name, so the prompt
            // returns null when the user cancels or leaves the name unchanged, and the receipt
            // then comes back untouched.
            var newFileName = await this.InputFileNameAsync(receipt.Type, previousName, previousName);
            if (string.IsNullOrWhiteSpace(newFileName))
            {
                return receipt;
            }

            try
            {
                var fileName = Path.Combine(this._receiptPath, newFileName);
                // The extension comes from receipt.Type, not from the old file name, e.g. Type Pdf
                // and the name "taxi" give taxi.pdf in the receipt folder; Type Unknown gives a
                // file with no extension.
                fileName += this.FileTypeToExtension(receipt.Type);
                File.Move(fullPath, fileName);
                var fileInfo = new FileInfo(fileName);
                // The same Receipt instance is updated in place and returned, so callers holding
                // it see the new path and name.
                receipt.FilePath = fileName;
                receipt.FileSize = fileInfo.Length;
                receipt.Name = newFileName;
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed deleting file from filesystem, with exception: {e.Message}");
                return receipt;
            }

            // Stamped only after a successful move; every early return above leaves the timestamp
            // unchanged.
            LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;

            return receipt;
        }

        /// <summary>
        /// Delete an existing Receipt from the File System.
        /// </summary>
        /// <param name="receipt">The Receipt to delete.</param>
        /// <returns>True is deleted successfully.</returns>
        public async Task<bool> DeleteReceiptAsync(Receipt receipt)
        {
            this._analyticsService.TrackPage("AB19 Kassabon verwijderen");

            if (string.IsNullOrEmpty(receipt?.FilePath))
            {
                return false;
            }

            // As in rename, only the file name is used, and it is looked up inside the receipt
            // folder.
            var fileName = Path.GetFileName(receipt.FilePath);
            var fullPath = Path.Combine(this._receiptPath, fileName);
            if (!File.Exists(fullPath))
            {
                // File doesn't exist, maybe it was already deleted.
                return true;
            }

            // Deletion waits for the user to confirm in a dialog; declining returns false without
            // touching the file.
            var shouldDelete = await this._dialogService.ConfirmAsync(
                this._translationService.Translate("Receipt_Dialog_Confirm_Delete_Message"),
                this._translationService.Translate("Receipt_Dialog_Confirm_Delete_Title"),
                this._translationService.Translate("Generic_Delete"),
                this._translationService.Translate("Generic_Cancel"));

            if (!shouldDelete)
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

            // Reached only after File.Delete returned without throwing.
            LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;
            return true;
        }

        /// <summary>
        /// Action to take when user wants to save a previously selected image.
        /// </summary>
        /// <param name="imagePath">The path of the image to save.</param>
        /// <param name="fileType">The type of the image.</param>
        /// <returns>Receipt data for display.</returns>
        public async Task<Receipt> SaveReceiptAsync(string imagePath, FileType fileType)
        {
            // The loading indicator and a fixed 500 ms pause come before any file work.
            // HideLoading runs again before the name prompt so the indicator is gone while the
            // user types, and the finally block hides it once more on every exit.
            this._dialogService.ShowLoading();
            await Task.Delay(TimeSpan.FromMilliseconds(500));

            // An unknown file type maps to an empty extension, so the saved file then has none.
            var fileExtension = this.FileTypeToExtension(fileType);

            try
            {
                // First, make sure the folder exists for saving
                if (!Directory.Exists(this._receiptPath))
                {
                    Directory.CreateDirectory(this._receiptPath);
                }

                this._dialogService.HideLoading();

                // Ask user to enter a name for the new file
                var fileName = await this.InputFileNameAsync(fileType);
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    // User pressed cancel, abort and remove original file.
                    File.Delete(imagePath);
                    return null;
                }

                // User saved, move file to final location.
                string destinationFile = Path.Combine(this._receiptPath, fileName + fileExtension);
                // File.Move removes the file at imagePath, so on success the image exists only
                // under its new name; it throws if the destination already exists, which lands in
                // the catch and yields null.
                File.Move(imagePath, destinationFile);
                var fileInfo = new FileInfo(destinationFile);
                var sizeInBytes = fileInfo.Length;
                LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;

                return new Receipt
                {
                    FilePath = destinationFile,
                    FileSize = sizeInBytes,
                    Name = fileName,
                    Type = fileType,
                };
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed saving the image, with exception: {e.Message}");
            }
            finally
            {
                this._dialogService.HideLoading();
            }

            // Reached only after an exception was caught and logged.
            return null;
        }

        /// <summary>
        /// Save an imported stream as a new receipt.
        /// </summary>
        /// <param name="imageStream">The stream of data to save.</param>
        /// <param name="fileType">The file type.</param>
        /// <returns>The receipt data for display.</returns>
        public Task<Receipt> ImportReceiptAsync(Stream imageStream, FileType fileType)
        {
            // Runs synchronously and wraps its result in an already completed Task.
            var fileExtension = this.FileTypeToExtension(fileType);

            // Generate a unique file name
            var fileName = this.GenerateFileName();
            var destinationFile = Path.Combine(this._receiptPath, fileName + fileExtension);
            try
            {
                // First, make sure the folder exists for saving
                if (!Directory.Exists(this._receiptPath))
                {
                    Directory.CreateDirectory(this._receiptPath);
                }

                // Copy the stream to the final location.
                using (imageStream)
                {
                    // File.Create overwrites any file already at this path; the generated name was
                    // unused when GenerateFileName listed the folder.
                    using (var outputFileStream = File.Create(destinationFile))
                    {
                        // Rewinds seekable streams so that a stream read elsewhere is still copied
                        // from its first byte; a non-seekable stream is copied from its current
                        // position.
                        if (imageStream.CanSeek)
                        {
                            imageStream.Seek(0, SeekOrigin.Begin);
                        }

                        imageStream.CopyTo(outputFileStream);
                    }
                }

                LastChangedConstants.ReceiptsLastChanged = DateTime.UtcNow;
                return Task.FromResult(new Receipt
                {
                    FilePath = destinationFile,
                    FileSize = new FileInfo(destinationFile).Length,
                    Name = fileName,
                    Type = fileType,
                });
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed saving stream to filesystem, with exception: {e.Message}");
            }

            // Null tells the caller the import failed.
            return Task.FromResult<Receipt>(null);
        }

        /// <summary>
        /// Show an alert and ask for a name to use when saving a new image.
        /// </summary>
        /// <param name="fileType">The file type of the to be named entity.</param>
        /// <param name="currentName">The current name if this is a rename popup.</param>
        /// <param name="oldName">The old name is this is a rename popup.</param>
        /// <returns>User entered name.</returns>
        private async Task<string> InputFileNameAsync(FileType fileType, string currentName = null, string oldName = null)
        {
            // Rename mode is detected from oldName alone; it picks the rename title and makes an
            // unchanged name count as a cancel.
            var isRename = oldName != null;
            var title = isRename ? this._translationService.Translate("Receipt_Dialog_Rename_Title") : this._translationService.Translate("Receipt_Dialog_Name_Title");
            var message = this._translationService.Translate("Receipt_Dialog_Name_Message");
            var okButton = this._translationService.Translate("Generic_Save");
            var placeholder = this._translationService.Translate("Receipt_Dialog_Name_Placeholder");
            var minLength = 1;
            // maxLength is also handed to the prompt, and the checks below still enforce 1 to 60
            // characters after trimming.
            var maxLength = 60;
            (var ok, var newName) = await this._dialogService.PromptAsync(message, title, placeholder, currentName, maxLength, okButton);
            // Cancel, or a rename whose text exactly equals the old name, returns null; text that
            // differs only by surrounding spaces goes on to validation.
            if (!ok || (isRename && newName == oldName))
            {
                return null;
            }

            // Validation runs on the trimmed text, e.g. "  bon  " is checked as "bon" (3
            // characters), and every failing rule adds a line to one combined message.
            var trimmedValue = newName?.Trim() ?? string.Empty;
            var validationMessage = new StringBuilder();
            if (trimmedValue.Length < minLength)
            {
                var messageMinLength = minLength == 1 ? this._translationService.Translate("Receipt_Dialog_Invalid_MinLength_Singular") : this._translationService.Translate("Receipt_Dialog_Invalid_MinLength_Plural");
                validationMessage.AppendLine(string.Format(messageMinLength, minLength));
            }

            if (trimmedValue.Length > maxLength)
            {
                validationMessage.AppendLine(string.Format(this._translationService.Translate("Receipt_Dialog_Invalid_MaxLength"), maxLength));
            }

            if (!string.IsNullOrEmpty(trimmedValue) && !this.IsAlphaNumericWithSpacesDashesParenthesis(trimmedValue))
            {
                validationMessage.AppendLine(this._translationService.Translate("Receipt_Dialog_Invalid_Characters"));
            }

            // The duplicate check runs only when the other rules passed; it tests the trimmed name
            // plus the type's extension against files in the receipt folder.
            if (validationMessage.Length == 0 && File.Exists(Path.Combine(this._receiptPath, trimmedValue + this.FileTypeToExtension(fileType))))
            {
                validationMessage.AppendLine(this._translationService.Translate("Receipt_Dialog_Name_Exists"));
            }

            if (validationMessage.Length > 0)
            {
                await this._dialogService.AlertAsync(
                    validationMessage.ToString(),
                    this._translationService.Translate("Generic_Notification"));

                // Re-prompts recursively with the rejected text prefilled and the same oldName, so
                // it ends only on a valid name, a cancel or a rename back to the old name.
                return await this.InputFileNameAsync(fileType, newName, oldName);
            }

            // Returns the text as entered, not the trimmed copy that was validated.
            return newName;
        }

        /// <summary>
        /// Find a suitable file name
        /// </summary>
        /// <returns>The generated file name.</returns>
        private string GenerateFileName()
        {
            var newReceiptNumber = string.Empty;
            // The translated template receives the counter through string.Format as its {0}
            // argument.
            var defaultTemplate = this._translationService.Translate("Receipt_New_File_Name_Template");
            try
            {
                // First, make sure the folder exists for saving
                if (!Directory.Exists(this._receiptPath))
                {
                    Directory.CreateDirectory(this._receiptPath);
                }

                // GetFileSystemEntries lists folders as well as files, and names are compared
                // without extensions, so an existing "X.pdf" also blocks "X" for a JPG or PNG.
                var fileSystemEntries = Directory.GetFileSystemEntries(this._receiptPath).ToList();
                var fileEntries = new List<string>();
                foreach (var fileSystemEntry in fileSystemEntries)
                {
                    fileEntries.Add(Path.GetFileNameWithoutExtension(fileSystemEntry));
                }

                // Counts up from 1 to the first unused name; e.g. with a template "Receipt {0}"
                // and existing files "Receipt 1.jpg" and "Receipt 2.pdf", the result is "Receipt
                // 3".
                var index = 1;
                while (true)
                {
                    var proposedFoldername = string.Format(defaultTemplate, index);
                    if (!fileEntries.Contains(proposedFoldername))
                    {
                        newReceiptNumber = proposedFoldername;
                        break;
                    }

                    index++;
                }
            }
            catch (Exception e)
            {
                Logging.Log(LogLevel.Error, $"Failed checking existing files, with exception: {e.Message}");
            }

            // Stays an empty string if creating or listing the folder failed.
            return newReceiptNumber;
        }

        /// <summary>
        /// Convert FileType into an extension.
        /// </summary>
        /// <param name="fileType">The FileType to convert.</param>
        /// <returns>File extension.</returns>
        private string FileTypeToExtension(FileType fileType)
        {
            // Extensions are lowercase with a leading dot; any other FileType, including Unknown,
            // maps to an empty string.
            return fileType switch
            {
                FileType.Jpg => ".jpg",
                FileType.Pdf => ".pdf",
                FileType.Png => ".png",
                _ => string.Empty,
            };
        }

        /// <summary>
        /// Convert an extension into a FileType.
        /// </summary>
        /// <param name="fileExtension">The extension to convert.</param>
        /// <returns>FileType.</returns>
        private FileType ExtensionToFileType(string fileExtension)
        {
            // ToLower makes the match case-insensitive, so ".PNG" gives Png; FileInfo.Extension is
            // an empty string for files without a dot, and that maps to Unknown.
            return fileExtension.ToLower() switch
            {
                ".jpg" => FileType.Jpg,
                ".pdf" => FileType.Pdf,
                ".png" => FileType.Png,
                _ => FileType.Unknown,
            };
        }

        /// <summary>
        /// Check if a given text contains only numbers, letters, spaces, hyphens or parenthesis.
        /// </summary>
        /// <param name="text">The text to check.</param>
        /// <returns>True when valid.</returns>
        private bool IsAlphaNumericWithSpacesDashesParenthesis(string text)
        {
            // The * quantifier lets an empty string match; empty names are already rejected by the
            // minimum-length rule, and the caller skips this check for them.
            var regex = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9\\s-_()]*$");
            return regex.IsMatch(text);
        }
    }
}
