// Stand-in for the NuGet package Syncfusion.Licensing: SyncfusionLicenseProvider.RegisterLicense takes
// the app's key and records the licence state. This stand-in holds no way to validate a key, so it
// accepts none: every registration is recorded as unlicensed. It never throws, so the app starts.
using System.Diagnostics;

namespace Syncfusion.Licensing;

public static class SyncfusionLicenseProvider
{
    /// <summary>False until a valid key is registered; the stand-in finds no key valid, so it stays false.</summary>
    public static bool IsLicensed { get; private set; }

    /// <summary>Why the last registration left the app unlicensed (null before any registration).</summary>
    public static string LicenseStatus { get; private set; }

    public static void RegisterLicense(string licenseKey)
    {
        IsLicensed = false;
        LicenseStatus = string.IsNullOrWhiteSpace(licenseKey)
            ? "Unlicensed: no licence key was given."
            : "Unlicensed: this stand-in accepts no licence key as valid.";
        Trace.WriteLine("Syncfusion.Licensing stand-in: " + LicenseStatus);
    }
}
