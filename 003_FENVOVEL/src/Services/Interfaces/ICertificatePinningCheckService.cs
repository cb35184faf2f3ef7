/*
 * Declares an async check of whether certificate pinning is active and a synchronous start of a
 * certificate check.
 */
using System.Threading.Tasks;

namespace FENVOVEL.Services.Interfaces
{
    public interface ICertificatePinningCheckService
    {
        Task<bool> CheckPinningIsActiveAsync();
        void StartCertificateCheck();
    }
}
