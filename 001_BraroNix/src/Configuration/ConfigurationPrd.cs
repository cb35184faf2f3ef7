using BraroNix.Security;

namespace BraroNix.Configuration
{
    /// <summary>
    /// Configuration of the predefined Production enviroment
    /// </summary>
    class ConfigurationPrd : Configuration
    {
        /// <summary>
        /// PinServer url, the address of the attestation service
        /// </summary>
        internal override ObfuscatedConst PinServerUrl
        {
            // The flag is read on each get rather than captured when this object is created, so
            // changing UseInternalUrls afterwards still changes what later reads return.
            get
            {
                // True selects the first constructor call and false the second; a caller that
                // stores the result keeps whichever branch was chosen at that moment, even if the
                // flag changes later.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                         new byte[] { 243, 96, 13, 104, 029, 21, 193, 099, 017, 083, 232, 225, 196, 110, 093, 044, 159, 140, 098, 027, 243, 213, 082, 165, 212, 225, 225, 150, 130, 109, 122, 032 },
                         new byte[] { 155, 020, 121, 024, 110, 047, 238, 076, 124, 035, 155, 204, 165, 030, 052, 001, 246, 237, 003, 104, 221, 183, 055, 201, 181, 146, 149, 255, 236, 010, 030, 073, 150, 014, 126, 028, 051, 123, 173, 076, 112, 035, 129, 206 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 95, 116, 173, 140, 023, 204, 240, 011, 123, 024, 216, 065, 181, 065, 092, 162, 252, 203, 126, 100, 115, 089, 141, 162, 108, 251, 117, 047, 093, 221, 099, 220 },
                        new byte[] { 55, 000, 217, 252, 100, 246, 223, 036, 026, 104, 177, 111, 215, 036, 048, 195, 143, 191, 023, 010, 020, 061, 228, 199, 002, 136, 001, 001, 051, 177, 076, 177, 047, 007, 130 });
            }
        }

        /// <summary>
        /// PinServerDataPower, the Mac value needed to authenticate the device using AAP to the PinServer
        /// </summary>
        internal override ObfuscatedConst PinServerDataPower
        {
            // There is no branch here, so the same pair is returned whether UseInternalUrls is set
            // or not, and switching to internal endpoints leaves this value as it is.
            get
            {
                // A new instance is created on every read, so two reads give distinct objects and
                // comparing the results by reference will not match.
                return new ObfuscatedConst(
                     new byte[] { 250, 232, 144, 137, 054, 012, 186, 002, 235, 069, 155, 206, 160, 052, 255, 117, 035, 180, 059, 165, 253, 124, 240, 098, 021, 189, 200, 023, 170, 064, 035, 098 },
                     new byte[] { 148, 132, 190, 235, 083, 096, 219, 113, 159, 044, 245, 169, 196, 093, 154, 027, 080, 192, 021, 196, 141, 21, 222, 15, 101, 206, 242, 117, 199, 41, 21, 67, 176, 205, 161, 218, 88, 053, 144, 108, 164, 20, 193, 183, 148, 023, 172 });
            }
        }

        /// <summary>
        /// DeviceBindingMACUrl, the address of the device binding (register/unregister) service which uses the AAP functionality
        /// </summary>
        internal override ObfuscatedConst DeviceBindingMacUrl
        {
            // This uses the same selection rule as PinServerUrl, with UseInternalUrls consulted
            // again on every read.
            get
            {
                // Each branch passes its own array literals, which are allocated anew on every
                // call, so no two returned instances are handed the same array objects.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                         new byte[] { 203, 169, 004, 076, 109, 165, 159, 232, 217, 126, 022, 097, 193, 207, 083, 226, 069, 121, 246, 199, 057, 076, 133, 097, 064, 122, 172, 114, 022, 254, 068, 006},
                         new byte[] { 163, 221, 112, 060, 030, 159, 176, 199, 180, 031, 117, 076, 160, 191, 058, 207, 044, 024, 151, 180, 023, 046, 224, 013, 033, 009, 216, 027, 120, 153, 032, 111, 174, 199, 119, 056, 067, 203, 243, 199, 180, 031, 117, 078 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 69, 65, 237, 231, 61, 159, 133, 71, 231, 27, 174, 123, 162, 100, 235, 0, 229, 86, 248, 250, 82, 51, 187, 182, 55, 182, 205, 218, 95, 248, 244, 49 },
                        new byte[] { 45, 53, 153, 151, 78, 165, 170, 104, 134, 107, 199, 85, 192, 1, 135, 97, 150, 34, 145, 148, 53, 87, 210, 211, 89, 197, 185, 244, 49, 148, 219, 92, 36, 34, 194 });
            }
        }

        /// <summary>
        /// DeviceBindingMacDataPower, the Mac value needed to authenticate the device using AAP to the device binding service
        /// </summary>
        internal override ObfuscatedConst DeviceBindingMacDataPower
        {
            // The URL this value goes with switches on UseInternalUrls, but this getter does not,
            // so both device binding endpoints get the one value returned here.
            get
            {
                return new ObfuscatedConst(
                     new byte[] { 92, 248, 18, 122, 191, 116, 21, 209, 91, 18, 92, 80, 110, 231, 38, 61, 150, 40, 12, 214, 203, 17, 167, 86, 86, 147, 165, 110, 231, 241, 224, 129 },
                     new byte[] { 50, 148, 60, 24, 218, 24, 116, 162, 47, 123, 50, 55, 10, 142, 67, 83, 229, 92, 34, 183, 187, 120, 137, 59, 55, 240, 159, 43, 222, 207, 183, 165, 41, 171, 120, 67, 203, 64, 52, 131, 104, 75, 26, 28, 90, 209, 68 });
            }
        }

        /// <summary>
        /// MnsHostRegister, the address to the mobile notification service (The FCM endpoint) service which uses the AAP functionality
        /// </summary>
        internal override ObfuscatedConst MnsHostRegister
        {
            // This is one of three notification endpoints, with lifecycle and send, and all of
            // them branch on UseInternalUrls in the same way.
            get
            {
                // Both branches return directly, so there is no fall-through default, and because
                // every path ends in a constructor call the getter never yields null.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                     new byte[] { 223, 12, 212, 83, 53, 15, 14, 3, 139, 228, 20, 146, 230, 235, 100, 100, 17, 208, 36, 26, 55, 224, 99, 23, 226, 23, 240, 195, 88, 191, 18, 45 },
                     new byte[] { 183, 120, 160, 35, 70, 53, 33, 44, 230, 138, 103, 191, 148, 142, 3, 13, 98, 164, 65, 104, 26, 129, 19, 126, 204, 117, 149, 175, 57, 204, 102, 68, 177, 107, 176, 58, 80, 97, 125, 119, 165, 138, 120, 189, 148, 142, 3, 13, 98, 164, 86, 127, 69, 133, 13, 56 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 121, 227, 111, 205, 154, 218, 117, 214, 55, 106, 222, 172, 46, 33, 76, 38, 52, 37, 91, 23, 30, 216, 84, 30, 190, 16, 20, 183, 235, 72, 117, 148 },
                        new byte[] { 17, 151, 27, 189, 233, 224, 90, 249, 86, 26, 183, 130, 76, 68, 32, 71, 71, 81, 50, 121, 121, 188, 61, 123, 208, 99, 96, 153, 133, 36, 90, 249, 23, 144, 93, 224, 232, 191, 18, 191, 68, 30, 172, 201, 92, 68, 34, 9 });
            }
        }

        /// <summary>
        /// MnsHostLifecycle, the address to the mobile notification service liftecycle service
        /// </summary>
        internal override ObfuscatedConst MnsHostLifecycle
        {
            // Only this endpoint switches with UseInternalUrls; LifecycleDataPower returns the
            // same pair in both cases, so internal and external lifecycle endpoints share one
            // value.
            get
            {
                // True returns the first pair and false the second, evaluated fresh on this call.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                         new byte[] { 24, 90, 113, 119, 221, 59, 145, 216, 47, 172, 251, 138, 33, 75, 181, 168, 167, 208, 90, 188, 47, 203, 82, 54, 23, 68, 85, 57, 89, 49, 142, 157 },
                         new byte[] { 112, 046, 005, 007, 174, 001, 190, 247, 066, 194, 136, 167, 077, 034, 211, 205, 196, 169, 057, 208, 74, 230, 051, 070, 126, 106, 055, 092, 53, 80, 253, 233, 113, 52,022,019,180,94,255,171,91,130,149,230,14,39,220,206,194,179,35,223,67,174,125 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 63, 126, 90, 129, 168, 252, 160, 190, 116, 158, 241, 33, 51, 255, 230, 65, 21, 168, 38, 11, 159, 45, 80, 36, 241, 117, 67, 248, 33, 133, 173, 151 },
                        new byte[] { 87, 10, 46, 241, 219, 198, 143, 145, 21, 238, 152, 15, 81, 154, 138, 32, 102, 220, 79, 101, 248, 73, 57, 65, 159, 6, 55, 214, 79, 233, 130, 250, 81, 13, 104, 172, 196, 149, 198, 219, 23, 231, 146, 77, 86, 208 });
            }
        }

        /// <summary>
        /// MnsHostSend, the address to the mobile notification service send service
        /// </summary>
        internal override ObfuscatedConst MnsHostSend
        {
            // NotificationSendDataPower does not branch, so it stays the same whichever of the two
            // send endpoints this getter returns.
            get
            {
                // The flag is read here rather than earlier, so a change to UseInternalUrls
                // between two calls gives two different endpoints.
                if (BraroNixConfiguration.UseInternalUrls)
                    return new ObfuscatedConst(
                    new byte[] { 178, 146, 118, 249, 134, 82, 127, 220, 17, 7, 148, 31, 230, 103, 11, 208, 120, 70, 249, 156, 10, 253, 131, 20, 131, 144, 34, 204, 58, 135, 215, 252 },
                    new byte[] { 218, 230, 002, 137, 245, 104, 080, 243, 124, 105, 231, 050, 149, 002, 101, 180, 85, 39,137,245,36,159,230,120,226,227,86,165,84,224,179,149,215,252,005, 141,168, 60, 19,243, 98, 98,250, 123, 201 });
                else
                    return new ObfuscatedConst(
                        new byte[] { 157, 209, 234, 179, 97, 94, 27, 206, 225, 165, 38, 134, 150, 134, 204, 127, 109, 128, 229, 107, 106, 134, 15, 72, 90, 23, 28, 13, 171, 223, 91, 35 },
                        new byte[] { 245, 165, 158, 195, 18, 100, 52, 225, 128, 213, 79, 168, 244, 227, 160, 30, 30, 244, 140, 5, 13, 226, 102, 45, 52, 100, 104, 35, 197, 179, 116, 78, 243, 162, 216, 158, 18, 59, 117, 170, 206 });
            }
        }

        /// <summary>
        /// LifecycleDataPower, the Mac value needed to authenticate the device using AAP to the lifecycle service
        /// </summary>
        internal override ObfuscatedConst LifecycleDataPower
        {
            // This is a fixed value with no environment switch inside the class; it differs from
            // the other DataPower getters only by its arrays.
            get
            {
                // A fresh instance is returned on every read, just as with the endpoint getters.
                return new ObfuscatedConst(
                     new byte[] { 99, 98, 113, 156, 37, 157, 212, 193, 69, 14, 220, 137, 149, 120, 33, 124, 132, 225, 81, 181, 173, 17, 213, 168, 223, 30, 29, 90, 198, 171, 6, 104 },
                     new byte[] { 13, 14, 95, 254, 64, 241, 181, 178, 49, 103, 178, 238, 241, 17, 68, 18, 247, 149, 127, 212, 221, 120, 251, 197, 177, 109, 47, 54, 165, 145, 97, 14, 11, 84, 90, 219, 12, 169, 178, 169, 124, 51, 170, 206, 199, 20, 103, 68, 255, 163 });
            }
        }


        /// <summary>
        /// NotificationRegisterDataPower, the Mac value needed to authenticate the device using AAP to the notification (register) service
        /// </summary>
        internal override ObfuscatedConst NotificationRegisterDataPower
        {
            // This value does not depend on UseInternalUrls, while MnsHostRegister, its endpoint,
            // does.
            get
            {
                // There is no condition or error path, so every read constructs and returns the
                // same pair of values.
                return new ObfuscatedConst(
                     new byte[] { 85, 31, 165, 241, 98, 117, 192, 134, 146, 137, 26, 122, 117, 248, 230, 162, 97, 14, 152, 8, 249, 161, 116, 39, 117, 68, 236, 59, 3, 53, 54, 238 },
                     new byte[] { 59, 115, 139, 147, 7, 25, 161, 245, 230, 224, 116, 29, 17, 145, 131, 204, 18, 122, 182, 105, 137, 200, 90, 74, 27, 55, 222, 73, 102, 82, 12, 130, 52, 38, 196, 161, 16, 25, 168, 196, 230, 184, 88, 82, 62, 137, 204, 248, 10, 66, 174 });
            }
        }

        /// <summary>
        /// NotificationSendDataPower, the Mac value needed to authenticate the device using AAP to the notification (send) service
        /// </summary>
        internal override ObfuscatedConst NotificationSendDataPower
        {
            // This value is paired with the send service and ignores UseInternalUrls, just like
            // the other four DataPower getters in this class.
            get
            {
                // It is built anew per call, so callers that need a stable object reference must
                // keep the first result themselves.
                return new ObfuscatedConst(
                     new byte[] { 108, 179, 003, 218, 23, 103, 222, 203, 208, 114, 198, 207, 77, 250, 51, 166, 9, 94, 164, 20, 2, 210, 004, 67, 224, 117, 66, 89, 15, 229, 235, 101 },
                     new byte[] { 2, 223, 45, 184, 114, 11, 191, 184, 164, 27, 168, 168, 41, 147, 86, 200, 122, 42, 138, 117, 114, 187, 42, 46, 142, 6, 112, 42, 106, 139, 143, 95, 57, 200, 41, 157, 117, 76, 247, 225, 224, 43, 242, 253, 11, 207, 74, 206, 59, 18, 226, 118 });
            }
        }
    }
}
