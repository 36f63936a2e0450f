using Welrizo.Common.Net;
using Xunit;

namespace Welrizo.Common.Tests
{
    public class IpBlacklistTests
    {
        [Fact]
        public void AddressIsLockedOutPastTheMaximumHits()
        {
            IpBlacklist blacklist = new IpBlacklist(2, 3600, 3600);

            Assert.True(blacklist.ValidateIpAddress("10.0.0.1"));
            Assert.True(blacklist.ValidateIpAddress("10.0.0.1"));
            Assert.False(blacklist.ValidateIpAddress("10.0.0.1"));
            Assert.False(blacklist.ValidateIpAddress("10.0.0.1"));
            Assert.True(blacklist.ValidateIpAddress("10.0.0.2"));
        }

        [Fact]
        public void LockoutAndHitCountExpire()
        {
            // With no lockout time the address is let in again at its next hit, which starts a
            // new count.
            IpBlacklist noLockout = new IpBlacklist(1, 0, 3600);
            Assert.True(noLockout.ValidateIpAddress("10.0.0.1"));
            Assert.False(noLockout.ValidateIpAddress("10.0.0.1"));
            Assert.True(noLockout.ValidateIpAddress("10.0.0.1"));
            Assert.False(noLockout.ValidateIpAddress("10.0.0.1"));

            // With no reset window hits never add up.
            IpBlacklist noWindow = new IpBlacklist(1, 3600, 0);
            for (int hit = 0; hit < 5; hit++)
            {
                Assert.True(noWindow.ValidateIpAddress("10.0.0.1"));
            }
        }
    }
}
