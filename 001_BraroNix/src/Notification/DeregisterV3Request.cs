/*
 * Request body sent with DELETE to deregister a device.
 */
using System;

namespace BraroNix.Notification
{
    class DeregisterV3Request
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

}
