using System;
using System.Collections.Generic;

namespace Welrizo.Common.Net
{
    /// <summary>
    /// Counts hits per address. Going over maximumHits, with each hit within resetSeconds of the
    /// previous one, locks the address for lockSeconds. Entries are never removed.
    /// </summary>
    public sealed class IpBlacklist
    {
        private class BlacklistData
        {
            public int Hits { get; set; }
            public DateTime LastHit { get; set; }
            public bool LockedOut { get; set; }
        }

        private object sync;
        private Dictionary<string, BlacklistData> blacklist;

        private uint maximumHits;

        private uint lockSeconds;
        private uint resetSeconds;

        public IpBlacklist(uint maximumHits, uint lockSeconds, uint resetSeconds)
        {
            sync = new object();
            blacklist = new Dictionary<string, BlacklistData>();

            this.maximumHits = maximumHits;
            this.lockSeconds = lockSeconds;
            this.resetSeconds = resetSeconds;
        }

        /// <summary>
        /// Returns true if this client is allowed to proceed and false if it is blocked
        /// </summary>
        public bool ValidateIpAddress(string ipAddress)
        {
            // Every read and update of the dictionary happens under this one lock.
            lock (sync)
            {
                BlacklistData blacklistData = null;
                DateTime now = DateTime.UtcNow;
                // A null address throws from the dictionary.
                if (blacklist.TryGetValue(ipAddress, out blacklistData))
                {
                    // already have a record of an IP
                    if (blacklistData.LockedOut)
                    {
                        // IP locked out but check if lockout time expired
                        if (now < blacklistData.LastHit.AddSeconds(lockSeconds)) return false;

                        // lockout expired so reset
                        blacklistData.Hits = 1;
                        blacklistData.LastHit = now;
                        blacklistData.LockedOut = false;
                        return true;
                    }

                    // Each close hit restarts the window, so steady traffic never resets the
                    // count. Example: maximumHits 3, resetSeconds 60, a hit every 30 s: the fourth
                    // hit returns false.
                    if (now < blacklistData.LastHit.AddSeconds(resetSeconds)) blacklistData.Hits++;
                    else blacklistData.Hits = 1; // reset this

                    // Set on the blocking hit too, so the lockout runs from that hit. Refused hits
                    // during the lockout do not extend it.
                    blacklistData.LastHit = now;

                    // A first hit, or the first hit after a lockout, is always allowed, even when
                    // maximumHits is 0.
                    if (blacklistData.Hits > maximumHits)
                    {
                        // exceeded max hits
                        blacklistData.LockedOut = true;

                        // this is the request we're blocking
                        return false;
                    }
                }
                else
                {
                    // no record of this IP
                    blacklist.Add(ipAddress, new BlacklistData
                    {
                        Hits = 1,
                        LastHit = now,
                        LockedOut = false
                    });
                }
            }

            return true;
        }
    }
}
