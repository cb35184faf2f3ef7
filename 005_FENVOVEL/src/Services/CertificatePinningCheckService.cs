/*
 * Runs the library's pinning probe once on a background thread and exposes the outcome as one
 * shared task for every caller. A working probe completes the task with true. A failed probe or
 * any exception faults it, so callers see failure as an exception, never as false.
 */
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.Services
{
    /// <summary>
    /// This service probes communication with our backend using certificate pinning.
    /// </summary>
    public class CertificatePinningCheckService : ICertificatePinningCheckService
    {
        private readonly TaskCompletionSource<bool> _pinningCheckCompletionSource = new ();
        private bool _isCheckStarted;

        public void StartCertificateCheck()
        {
            // Calls after the first do nothing, so the one-shot completion source is set only
            // once.
            if (_isCheckStarted)
                return;

            _isCheckStarted = true;

            _ = Task.Run(PerformCheckAsync);
        }

        public Task<bool> CheckPinningIsActiveAsync()
        {
            // Stays pending until StartCertificateCheck has been called and the probe finishes.
            return _pinningCheckCompletionSource.Task;
        }

        private async Task PerformCheckAsync()
        {
            try
            {
                var pinningActive = await BraroNix.Network.Network.IsPinningWorkingAsync();

                if (pinningActive)
                {
                    _pinningCheckCompletionSource.SetResult(true);
                    return;
                }

                _pinningCheckCompletionSource.SetException(new Exception("Pinning is not active"));
            }
            catch (Exception exception)
            {
                _pinningCheckCompletionSource.SetException(exception);
            }
        }
    }
}
