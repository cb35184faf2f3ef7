/*
 * Sets up the forms layer once: core BraroNix must be initialized first, repeat calls only log a
 * warning, and a null configuration throws.
 */
using System;
using BraroNix.Exceptions;
using BraroNix.Forms.Configuration;
using BraroNix.Logging;

namespace BraroNix.Forms
{
    public static class BraroNixForms
    {
        private static BraroNixFormsInstance _braroNixForms;

        /// <summary>
        /// Initializes the library
        /// </summary>
        public static void Initialize(BraroNixFormsConfiguration configuration = null)
        {
            if (!BraroNix.IsInitialized)
            {
                throw new NotInitializedException("BraroNix.Forms requires BraroNix to be initialized first.");
            }
            // Runs before the null check, so a repeat call without a configuration warns instead
            // of throwing.
            if (_braroNixForms != null)
            {
                Logging.Logging.Log(LogLevel.Warning, "BraroNix.Forms has already been initialized, calling this method again will not do anything.");
                return;
            }
            // Because the parameter defaults to null, a first call with no argument lands here.
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }
            _braroNixForms = new BraroNixFormsInstance(configuration);
        }
    }
}
