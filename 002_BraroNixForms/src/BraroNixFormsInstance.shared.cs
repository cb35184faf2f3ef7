/*
 * Holds forms-layer state; the constructor flags itself initialized and keeps no reference to the
 * configuration.
 */
using BraroNix.Forms.Configuration;

namespace BraroNix.Forms
{
    internal class BraroNixFormsInstance
    {
        private bool IsInitialized { set; get; } = false;

        internal BraroNixFormsInstance(BraroNixFormsConfiguration configuration)
        {
            IsInitialized = true;
        }
    }
}
