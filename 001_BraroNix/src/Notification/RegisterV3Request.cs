/*
 * Body that RegisterAsync sends with PUT. The OS and app details come from SystemInfo, and
 * Username is null when no usable key was given.
 */
using System;
using System.Collections.Generic;

namespace BraroNix.Notification
{
    class RegisterV3Request
    {
        public string DeviceToken { get; set; }
        public string OperatingSystem { get; set; }
        public string OperatingSystemVersion { get; set; }
        public string AppVersion { get; set; }
        public List<string> Topics { get; set; }
        public string Username { get; set; }
    }

}
