/*
 * Converts a version 1 template into the current model. Header fields are copied, each protocol,
 * cipher, hash and key-exchange entry becomes a template item whose value encodes its state, and
 * the separate cipher suite entries collapse into one comma-separated item. The result is
 * serialized back to XML for the caller to parse.
 */
using System.Collections.Generic;
using Welrizo.Common.Serialization;
using Welrizo.Common.Utils;
using IISCrypto.Common.Models;
using IISCrypto.Common.Upgrade.v1;

namespace IISCrypto.Common.Upgrade
{
    public class UpgradeV1Template
    {
        /// <summary>
        /// Enabled becomes "-1" and Disabled becomes "0", the first checked and unchecked Schannel
        /// enabled values; any other numeric state becomes null, which later reads as
        /// Indeterminate.
        /// </summary>
        private string CipherItemStateToString(CipherItemState state)
        {
            switch (state)
            {
                case CipherItemState.Disabled:
                    return TemplateUtils.SchannelUncheckedEnabledValues[0];
                case CipherItemState.Enabled:
                    return TemplateUtils.SchannelCheckedEnabledValues[0];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Copies every entry whatever its OS range; unlike AddCipherSuites, filtering is left to
        /// OverrideTemplateItems when the result is loaded.
        /// </summary>
        private void CopyCipherItems(List<CipherItemModel> cipherItems, List<TemplateItemModel> templateItems)
        {
            foreach (CipherItemModel cipherItem in cipherItems)
            {
                templateItems.Add(new TemplateItemModel()
                {
                    Name = cipherItem.Name,
                    MinimumOSVersion = cipherItem.MinimumOSVersion,
                    MaximumOSVersion = cipherItem.MaximumOSVersion,
                    Value = CipherItemStateToString(cipherItem.State)
                });
            }
        }

        /// <summary>
        /// Worked example: suites A enabled, B disabled and C enabled, all valid on the running OS,
        /// give "A,C"; if none qualify, the value stays null. Exactly one item is added on every
        /// call, with Unknown as both OS bounds, and the OS check uses the machine that runs the
        /// upgrade.
        /// </summary>
        public void AddCipherSuites(List<CipherItemModel> cipherItems, List<TemplateItemModel> templateItems)
        {
            string value = null;

            foreach (CipherItemModel cipherItem in cipherItems)
            {
                // Builds a comma seperated list of cipher suites that are enabled.
                if (EnvironmentUtils.OSVersionValid(cipherItem.MinimumOSVersion, cipherItem.MaximumOSVersion) && cipherItem.State == CipherItemState.Enabled)
                {
                    if (value == null)
                    {
                        value = cipherItem.Name;
                    }
                    else
                    {
                        value += "," + cipherItem.Name;
                    }
                }
            }

            // Set the value
            templateItems.Add(TemplateUtils.CreateTemplateItem(TemplateUtils.ConfiguredCipherSuites, WindowsServerVersion.Unknown, WindowsServerVersion.Unknown, value));
        }

        /// <summary>
        /// The v1 model has no disabled-by-default or advanced lists, so those keep whatever the
        /// new TemplateModel starts with; LoadTemplateFromString later rebuilds the
        /// disabled-by-default values from the enabled ones.
        /// </summary>
        public string UpgradeToCurrent(string template)
        {
            v1.TemplateModel oldTemplate = Serializer.XmlStringToObject<v1.TemplateModel>(template);

            // Create a new templat with the new file format
            Models.TemplateModel newTemplate = new Models.TemplateModel()
            {
                Header =
                    {
                        Author = oldTemplate.Header.Author,
                        BuiltIn = oldTemplate.Header.BuiltIn,
                        Description = oldTemplate.Header.Description,
                        LastUpdated = oldTemplate.Header.LastUpdated,
                        Name = oldTemplate.Header.Name
                    }
            };

            // Handle the CipherItemModel
            CopyCipherItems(oldTemplate.Schannel.Ciphers, newTemplate.Schannel.Ciphers);
            CopyCipherItems(oldTemplate.Schannel.ClientProtocols, newTemplate.Schannel.ClientProtocolsEnabled);
            CopyCipherItems(oldTemplate.Schannel.Hashes, newTemplate.Schannel.Hashes);
            CopyCipherItems(oldTemplate.Schannel.KeyExchanges, newTemplate.Schannel.KeyExchanges);
            CopyCipherItems(oldTemplate.Schannel.ServerProtocols, newTemplate.Schannel.ServerProtocolsEnabled);

            // Handle the Cipher Suites
            AddCipherSuites(oldTemplate.CipherSuites, newTemplate.CipherSuites);

            // Return the updated template return as a string
            return Serializer.ObjectToXmlString(newTemplate);
        }
    }
}
