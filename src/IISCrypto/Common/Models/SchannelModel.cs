/*
 * Holds a template's Schannel settings as seven lists, each serialized as a named element of item
 * children that pair a setting name with a string value. Client and server protocols each get
 * separate Enabled and DisabledByDefault lists. Those two lists map to the two values kept under a
 * protocol's registry key. The element names match SchannelRegistryModel's, so both files describe
 * the same groups.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// The Schannel settings of a template.
    /// </summary>
    public class SchannelModel
    {
        [XmlArray("clientProtocolsEnabled"), XmlArrayItem("item")]
        public List<TemplateItemModel> ClientProtocolsEnabled { get; set; } = new List<TemplateItemModel>();

        [XmlArray("clientProtocolsDisabledByDefault"), XmlArrayItem("item")]
        public List<TemplateItemModel> ClientProtocolsDisabledByDefault { get; set; } = new List<TemplateItemModel>();

        [XmlArray("serverProtocolsEnabled"), XmlArrayItem("item")]
        public List<TemplateItemModel> ServerProtocolsEnabled { get; set; } = new List<TemplateItemModel>();

        [XmlArray("serverProtocolsDisabledByDefault"), XmlArrayItem("item")]
        public List<TemplateItemModel> ServerProtocolsDisabledByDefault { get; set; } = new List<TemplateItemModel>();

        /// <summary>
        /// Ciphers, hashes and key exchanges each have one list, because each of those keys holds a
        /// single Enabled value.
        /// </summary>
        [XmlArray("ciphers"), XmlArrayItem("item")]
        public List<TemplateItemModel> Ciphers { get; set; } = new List<TemplateItemModel>();

        [XmlArray("hashes"), XmlArrayItem("item")]
        public List<TemplateItemModel> Hashes { get; set; } = new List<TemplateItemModel>();

        [XmlArray("keyExchanges"), XmlArrayItem("item")]
        public List<TemplateItemModel> KeyExchanges { get; set; } = new List<TemplateItemModel>();
    }
}
