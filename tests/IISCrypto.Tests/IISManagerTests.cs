/*
 * Checks two sources of IIS data. The version comes from the InetStp registry values, and the
 * website list comes from applicationHost.config under the folder named by the windir environment
 * variable. Each has an empty result when its source is missing.
 */
using IISCrypto.Common;
using IISCrypto.Common.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace IISCrypto.Tests
{
    public class IISManagerTests : TestRegistry
    {
        [Fact]
        public void VersionIsReadFromInetStp()
        {
            // The base constructor has removed SOFTWARE, so with no InetStp values the version is
            // 0.0 rather than an error.
            Assert.Equal(new Version(0, 0), new IISManager().GetVersion());

            SetValue(@"SOFTWARE\Microsoft\InetStp", "MajorVersion", 10);
            SetValue(@"SOFTWARE\Microsoft\InetStp", "MinorVersion", 0);

            Assert.Equal(new Version(10, 0), new IISManager().GetVersion());
        }

        [Fact]
        public void WebsitesAreReadFromApplicationHostConfig()
        {
            string windir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string configFolder = Path.Combine(windir, "System32", "inetsrv", "config");
            Directory.CreateDirectory(configFolder);
            // Pointing windir at a fresh temporary folder makes the manager read the file written
            // below. The finally block clears windir and deletes the folder.
            Environment.SetEnvironmentVariable("windir", windir);
            try
            {
                // The config folder exists but holds no file yet, which yields an empty list.
                Assert.Empty(new IISManager().GetWebsites());

                File.WriteAllText(Path.Combine(configFolder, "applicationHost.config"),
                    @"<configuration><system.applicationHost><sites>
                        <site name=""Default Web Site"" id=""1""><bindings>
                          <binding protocol=""http"" bindingInformation=""*:80:"" />
                          <binding protocol=""https"" bindingInformation=""*:443:www.example.com"" />
                        </bindings></site>
                        <site name=""Intranet"" id=""2"" serverAutoStart=""false""><bindings>
                          <binding protocol=""https"" bindingInformation=""[::1]:8443:intranet"" />
                        </bindings></site>
                      </sites></system.applicationHost></configuration>");
                IList<IISWebsiteModel> websites = new IISManager().GetWebsites();

                Assert.Equal(new[] { "Default Web Site", "Intranet" }, websites.Select(w => w.Name));
                // A site without serverAutoStart counts as Started, and one with serverAutoStart
                // false counts as Stopped.
                Assert.Equal(new[] { "Started", "Stopped" }, websites.Select(w => w.State.ToString()));
                // The host is the last part of bindingInformation and is empty for *:80:. The
                // bracketed IPv6 address in [::1]:8443:intranet does not disturb it.
                Assert.Equal(new[] { "http:", "https:www.example.com" }, websites[0].Bindings.Select(b => b.Protocol + ":" + b.Host));
                Assert.Equal("https:intranet", websites[1].Bindings.Select(b => b.Protocol + ":" + b.Host).Single());
            }
            finally
            {
                Environment.SetEnvironmentVariable("windir", null);
                Directory.Delete(windir, true);
            }
        }
    }
}
