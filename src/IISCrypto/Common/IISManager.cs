/*
 * Reads the installed IIS version from the local machine registry and lists IIS sites with each
 * binding's host and protocol. GetWebsites goes through a ServerManager created once in the
 * constructor and released by Dispose, while GetVersion reads the registry directly and does not
 * use it.
 */
using IISCrypto.Common;
using IISCrypto.Common.Models;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using System;
using System.Collections.Generic;

namespace IISCrypto.Common
{
    /// <summary>
    /// Reads IIS version and site bindings; every method returns an empty or zero result instead of
    /// throwing when IIS is absent. Dispose it to release the server manager.
    /// </summary>
    public class IISManager : IDisposable
    {
        private const string IISRegistryKey = @"Software\Microsoft\InetStp";
        private const string MajorVersionName = "MajorVersion";
        private const string MinorVersionName = "MinorVersion";

        public const string HttpProtocol = "http";
        public const string HttpsProtocol = "https";

        private ServerManager serverManager;
        public IISManager()
        {
            // A failure here leaves serverManager null, and GetWebsites checks for that null
            // before using it.
            try
            {
                this.serverManager = new ServerManager();
            }
            catch
            {
            }
        }
        public void Dispose()
        {
            this.serverManager?.Dispose();
        }
        public Version GetVersion()
        {
            int major = 0;
            int minor = 0;
            // A missing key gives version 0.0, and a missing value counts as 0, so MajorVersion 10
            // with no MinorVersion gives 10.0.
            using (var key = Registry.LocalMachine.OpenSubKey(IISRegistryKey))
            {
                if (key != null)
                {
                    major = (int)key.GetValue(MajorVersionName, 0);
                    minor = (int)key.GetValue(MinorVersionName, 0);
                    return new Version(major, minor);
                }
                else
                {
                    return new Version(major, minor);
                }
            }
        }

        public IList<IISWebsiteModel> GetWebsites()
        {
            var websites = new List<IISWebsiteModel>();
            try
            {
                if (this.serverManager == null)
                    return websites;

                foreach (var site in this.serverManager.Sites)
                {
                    var siteModel = new IISWebsiteModel
                    {
                        Name = site.Name,
                        State = site.State,
                    };
                    foreach (var binding in site.Bindings)
                    {
                        siteModel.Bindings.Add(new IISBindingModel
                        {
                            Host = binding.Host,
                            Protocol = binding.Protocol,
                        });
                    }
                    websites.Add(siteModel);
                }
            }
            catch
            {
            }
            // Sites are added one at a time, so an error partway through still returns the sites
            // finished before it.
            return websites;
        }
    }
}
