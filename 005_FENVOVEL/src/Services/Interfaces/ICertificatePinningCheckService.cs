/*
 * Contract with an async check that returns a bool and a synchronous start call.
 */
namespace FENVOVEL.Services.Interfaces;

public interface ICertificatePinningCheckService
{
    Task<bool> CheckPinningIsActiveAsync();
    void StartCertificateCheck();
}
