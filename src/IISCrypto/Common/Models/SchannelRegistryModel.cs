/*
 * Lists, for each group of Schannel settings, the registry location of every named setting, using
 * the same element names as the template-side SchannelModel. Two groups are
 * List<RegistryItemModel> and the rest are arrays; XmlSerializer fills either kind from the item
 * elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// The Schannel registry values of the embedded configuration.
    /// </summary>
    public class SchannelRegistryModel
    {
        [XmlArray("clientProtocolsEnabled"), XmlArrayItem("item")]
        public List<RegistryItemModel> ClientProtocolsEnabled { get; set; } = new List<RegistryItemModel>();

        /// <summary>
        /// The XML element name, not the property name, binds the data, so files use
        /// clientProtocolsDisabledByDefault whatever this property is called.
        /// </summary>
        [XmlArray("clientProtocolsDisabledByDefault"), XmlArrayItem("item")]
        public RegistryItemModel[] ClientProtocolsDisabledByDeafault { get; set; } = new RegistryItemModel[0];

        [XmlArray("serverProtocolsEnabled"), XmlArrayItem("item")]
        public List<RegistryItemModel> ServerProtocolsEnabled { get; set; } = new List<RegistryItemModel>();

        [XmlArray("serverProtocolsDisabledByDefault"), XmlArrayItem("item")]
        public RegistryItemModel[] ServerProtocolsDisabledByDefault { get; set; } = new RegistryItemModel[0];

        [XmlArray("ciphers"), XmlArrayItem("item")]
        public RegistryItemModel[] Ciphers { get; set; } = new RegistryItemModel[0];

        [XmlArray("hashes"), XmlArrayItem("item")]
        public RegistryItemModel[] Hashes { get; set; } = new RegistryItemModel[0];

        [XmlArray("keyExchanges"), XmlArrayItem("item")]
        public RegistryItemModel[] KeyExchanges { get; set; } = new RegistryItemModel[0];
    }
}
