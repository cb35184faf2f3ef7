using BraroNix.Security;

namespace BraroNix.Configuration
{
    /// <summary>
    /// Configuration of the predefined Test enviroment
    /// </summary>
    class ConfigurationTst : Configuration
    {
        /// <summary>
        /// PinServer url, the address of the attestation service
        /// </summary>
        internal override ObfuscatedConst PinServerUrl
        {
            // This has the same structure as the Production getter of the same name; only the byte
            // arrays differ, so which environment class is in use picks the set of endpoints and
            // the flag then picks within it.
            get
            {
                // The flag is checked on each call: true returns the first pair and false the
                // second.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                        new byte[] { 70, 223, 104, 195, 212, 020, 237, 085, 003, 232, 227, 063, 205, 021, 202, 144, 175, 035, 013, 133, 149, 077, 122, 145, 173, 160, 105, 121, 115, 001, 080, 079, },
                        new byte[] { 46, 171, 028, 179, 167, 046, 194, 122, 110, 152, 144, 018, 172, 101, 163, 189, 198, 066, 108, 246, 187, 57, 009, 229, 131, 194, 012, 021, 018, 114, 036, 038, 40, 184, 012, 170, 177, 122, 158, 033, 045, 134, 143, 016, 172, 101, 163, 191 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 212, 161, 162, 113, 045, 007, 151, 209, 172, 023, 057, 020, 027, 210, 058, 112, 026, 055, 158, 170, 123, 069, 077, 095, 206, 004, 147, 159, 010, 084, 072, 055, },
                        new byte[] { 188, 213, 214, 001, 094, 061, 184, 254, 205, 103, 080, 057, 116, 166, 091, 094, 120, 082, 242, 203, 008, 049, 036, 049, 169, 096, 250, 250, 100, 039, 060, 025, 186, 205, 141, 028, 093, 116, 186, 165, 223, 099, 022 });
            }
        }

        /// <summary>
        /// DeviceBindingMACUrl, the address of the device binding (register/unregister) service which uses the AAP functionality
        /// </summary>
        internal override ObfuscatedConst DeviceBindingMacUrl
        {
            // Like every getter in this class, this one has no null or error path, since both
            // branches always construct a value.
            get
            {
                // A stored result keeps the branch chosen when it was read; read the property
                // again after changing UseInternalUrls.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                        new byte[] { 144, 167, 024, 191, 031, 224, 119, 025, 207, 070, 053, 029, 169, 185, 138, 112, 044, 146, 165, 183, 019, 233, 216, 151, 145, 212, 106, 073, 066, 099, 189, 084 },
                        new byte[] { 248, 211, 108, 207, 108, 218, 088, 054, 162, 039, 086, 048, 200, 201, 227, 093, 069, 243, 196, 196, 061, 157, 171, 227, 191, 182, 015, 037, 035, 016, 201, 061, 254, 192, 124, 214, 122, 142, 004, 109, 225, 040, 089, 050, 196, 216, 233, 095 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 78, 82, 197, 179, 231, 131, 40, 247, 7, 127, 126, 16, 98, 9, 33, 175, 231, 26, 200, 69, 49, 155, 8, 196, 105, 118, 2, 45, 66, 169, 224, 69, },
                        new byte[] { 38, 38, 177, 195, 148, 185, 07, 216, 102, 15, 23, 61, 13, 125, 64, 129, 133, 127, 164, 36, 66, 239, 97, 170, 14, 18, 107, 72, 44, 218, 148, 107, 32, 62, 234, 222, 134, 224, 005, 131, 116, 011, 081 });
            }
        }

        /// <summary>
        /// MnsHostRegister, the address to the mobile notification service (The FCM endpoint) service which uses the AAP functionality
        /// </summary>
        internal override ObfuscatedConst MnsHostRegister
        {
            // This is one of three notification endpoints, with lifecycle and send, and each makes
            // the same choice between an internal and an external pair.
            get
            {
                // Both branches return directly, so adding another case means adding another
                // return, since there is no shared fallback value.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                        new byte[] { 171, 184, 202, 242, 106, 25, 157, 49, 106, 115, 54, 224, 38, 212, 41, 238, 42, 215, 199, 199, 150, 160, 245, 118, 197, 97, 67, 18, 158, 122, 12, 114 },
                        new byte[] { 195, 204, 190, 130, 25, 35, 178, 30, 7, 29, 69, 205, 84, 177, 78, 135, 89, 163, 162, 181, 187, 193, 133, 31, 235, 21, 48, 102, 176, 24, 105, 30, 202, 203, 190, 155, 4, 126, 249, 88, 15, 29, 69, 148, 8, 186, 69, 193, 88, 178, 160, 174, 229, 212, 135, 19, 183, 4, 45, 61 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 156, 44, 213, 177, 248, 050, 114, 249, 222, 251, 063, 019, 181, 083, 103, 138, 157, 203, 021, 197, 226, 007, 180, 148, 222, 086, 252, 057, 136, 225, 112, 230 },
                        new byte[] { 244, 088, 161, 193, 139, 008, 093, 214, 191, 139, 086, 062, 218, 039, 006, 164, 255, 174, 121, 164, 145, 115, 221, 250, 185, 050, 149, 092, 230, 146, 004, 200, 242, 064, 250, 220, 150, 065, 064, 212, 172, 158, 088, 122, 198, 039, 021, 239, 239, 174, 123, 232, 150, 116, 192, 187 });
            }
        }

        /// <summary>
        /// MnsHostLifecycle, the address to the mobile notification service liftecycle service
        /// </summary> 
        internal override ObfuscatedConst MnsHostLifecycle
        {
            // This branches the same way as the other endpoint getters; keep both pairs in step
            // when editing, because the flag can route callers to either one.
            get
            {
                // The two pairs are separate array literals allocated per call, so changing one
                // branch never affects the other.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                        new byte[] { 201, 205, 069, 001, 242, 128, 152, 011, 042, 240, 025, 107, 079, 213, 119, 041, 152, 161, 015, 182, 241, 246, 119, 060, 168, 040, 204, 240, 025, 039, 140, 096 },
                        new byte[] { 161, 185, 049, 113, 129, 186, 183, 036, 071, 158, 106, 070, 035, 188, 017, 076, 251, 216, 108, 218, 148, 219, 022, 076, 193, 006, 184, 131, 109, 009, 238, 005, 165, 172, 054, 117, 155, 238, 255, 111, 067, 149, 119, 024, 059, 251, 025, 069, 183, 205, 102, 208, 148, 149, 014, 095, 196, 077, 227 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 13, 67, 129, 220, 169, 105, 198, 18, 19, 193, 126, 81, 183, 33, 0, 115, 215, 206, 242, 59, 237, 180, 183, 20, 213, 119, 8, 0, 158, 150, 121, 16 },
                        new byte[] { 101, 55, 245, 172, 218, 83, 233, 61, 114, 177, 23, 124, 216, 85, 97, 93, 181, 171, 158, 90, 158, 192,222,122, 178, 19, 97, 101, 240, 229, 13, 62, 99, 47, 174, 177,199, 26, 244, 63,127, 168, 24, 52, 212, 88, 99, 31, 178, 227, 134, 72, 153, 155 });
            }
        }

        /// <summary>
        /// MnsHostSend, the address to the mobile notification service send service
        /// </summary>
        internal override ObfuscatedConst MnsHostSend
        {
            // This is the last of the five endpoints and follows the same per-call flag check as
            // the rest.
            get
            {
                // True selects the first pair and false the second; a new instance is returned
                // either way.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                        new byte[] { 227, 136, 218, 158, 64, 40,184, 133, 215, 83,169, 164,219, 62,221,175, 73, 55, 77, 136,217,110,0,17,92, 139, 10, 52,217, 220,235, 20 },
                        new byte[] { 139, 252,174, 238, 051, 18,151,170,186, 61,218,137,168, 91,179,203, 100, 86,61, 225,247,26,115,101,114,233,111,88,184,175,159,125, 141,239,190,247,37,70,203,241,249,61, 197, 139, 168, 91,179,203,102 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 106, 99, 77, 33, 236, 137, 63, 190, 227,248, 241, 19, 106, 90, 98, 58,246, 173, 144, 240, 173, 241,44,35, 111,24,167,175, 80,213, 241, 45 },
                        new byte[] { 2, 23, 57, 81,159,179, 16, 145,130,136,152, 62, 5,46, 3, 20,148,200,252, 145,222,133,69,77,8,124,206,202,62,166,133,3,4,15,98, 76,130,250,13,147,144,157,159, 119, 71,46,17,78,217 });
            }
        }
    }
}
