/*
 * Declares receipt management: listing, renaming and deleting receipts, and creating a receipt
 * from an image path or an image stream together with its FileType.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using FENVOVEL.Models;
using FENVOVEL.Models.Enums;

namespace FENVOVEL.Services.Interfaces
{
    public interface IReceiptService
    {
        Task<IList<Receipt>> GetReceiptsAsync();
        Task<Receipt> RenameReceiptAsync(Receipt receipt);
        Task<bool> DeleteReceiptAsync(Receipt receipt);
        Task<Receipt> SaveReceiptAsync(string imagePath, FileType fileType);
        /// <summary>
        /// This is the stream-based counterpart of SaveReceiptAsync; it takes a Stream instead of a
        /// path.
        /// </summary>
        Task<Receipt> ImportReceiptAsync(Stream imageStream, FileType fileType);
    }
}
