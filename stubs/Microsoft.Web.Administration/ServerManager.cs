// Stand-in for IIS's ServerManager: reads the sites from IIS's own configuration file,
// %windir%\System32\inetsrv\config\applicationHost.config, windir being an environment variable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class ServerManager : IDisposable
    {
        public ServerManager()
        {
            // Throws when the file is missing, as the real class does where IIS is not installed.
            string configFile = Path.Combine(Environment.GetEnvironmentVariable("windir") ?? string.Empty, "System32", "inetsrv", "config", "applicationHost.config");
            XElement sites = XDocument.Load(configFile).Root.Element("system.applicationHost")?.Element("sites");
            Sites = (sites?.Elements("site") ?? Enumerable.Empty<XElement>()).Select(site => new Site(site)).ToList();
        }

        public IList<Site> Sites { get; }

        // The file is read whole in the constructor, so nothing stays open to release.
        public void Dispose()
        {
        }
    }
}
