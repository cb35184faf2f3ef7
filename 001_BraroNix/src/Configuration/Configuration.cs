using BraroNix.Security;

namespace BraroNix.Configuration
{
    /// <summary>
    /// The backend environment a component talks to; None falls back to Tst.
    /// </summary>
    public enum TargetEnvironment
    {
        None,
        Tst,
        DevelopmentTest,
        Prod
    }

    /// <summary>
    /// Addresses and credentials of the BraroNix services for one environment (see ConfigurationPrd
    /// and ConfigurationTst). An environment without a credential sends none.
    /// </summary>
    abstract class Configuration
    {
        protected static BraroNixConfiguration BraroNixConfiguration => BraroNix.BraroNixConfiguration;

        /// <summary>
        /// Licence key for SQLCipher; none is set.
        /// </summary>
        internal static string SQLCipherLicenseKey => string.Empty;

        internal static Configuration GetConfiguration(TargetEnvironment targetEnvironment) =>
            targetEnvironment == TargetEnvironment.Prod ? new ConfigurationPrd() : new ConfigurationTst();

        internal string MnsRegisterV3Path => "v3/registration";

        internal string MnsLifecycleUpdateCheckUrl => "v2/lifecycle/updatecheck";

        internal abstract ObfuscatedConst PinServerUrl { get; }
        internal abstract ObfuscatedConst DeviceBindingMacUrl { get; }
        internal abstract ObfuscatedConst MnsHostRegister { get; }
        internal abstract ObfuscatedConst MnsHostLifecycle { get; }
        internal abstract ObfuscatedConst MnsHostSend { get; }
        internal virtual ObfuscatedConst PinServerDataPower => ObfuscatedConst.Empty;
        internal virtual ObfuscatedConst DeviceBindingMacDataPower => ObfuscatedConst.Empty;
        internal virtual ObfuscatedConst LifecycleDataPower => ObfuscatedConst.Empty;
        internal virtual ObfuscatedConst NotificationRegisterDataPower => ObfuscatedConst.Empty;
        internal virtual ObfuscatedConst NotificationSendDataPower => ObfuscatedConst.Empty;
    }
}
