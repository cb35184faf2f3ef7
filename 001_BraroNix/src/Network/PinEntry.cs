/*
 * One pinned domain: its host name, whether subdomains are covered, the accepted thumbprints and
 * an optional expiration.
 */
using System;
using System.Collections.Generic;

namespace BraroNix.Network
{
    public class PinEntry
    {
        public string Domain { get; set; }

        public bool IncludeSubdomains { get; set; }

        public IList<string> Thumbprints { get; set; }

        public DateTime? Expiration { get; set; }
    }
}
