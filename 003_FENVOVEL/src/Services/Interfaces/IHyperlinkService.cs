/*
 * Declares hyperlink handling that accepts either a Hyperlink model or a plain url string.
 */
using System.Threading.Tasks;
using FENVOVEL.Models;

namespace FENVOVEL.Services.Interfaces
{
    public interface IHyperlinkService
    {
        Task HandleHyperlinkAsync(Hyperlink hyperlink);
        Task HandleHyperlinkAsync(string url);
    }
}
