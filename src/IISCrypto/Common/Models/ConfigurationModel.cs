/*
 * Holds the embedded configuration that XmlSerializer reads from a root configuration element: the
 * templates the user can pick, and the registry value behind each named setting, grouped the same
 * way templates group them. Every collection starts empty, so a document that leaves out an
 * element still gives empty arrays rather than null.
 */
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// The embedded configuration: the built-in templates and where each setting lives in the
    /// registry.
    /// </summary>
    [XmlRoot("configuration")]
    public class ConfigurationModel
    {
        [XmlArray("templates"), XmlArrayItem("template")]
        public TemplateFileItemModel[] Templates { get; set; } = new TemplateFileItemModel[0];

        /// <summary>
        /// This is one element, not an array; inside it the Schannel values are split further by
        /// protocol side and by algorithm kind.
        /// </summary>
        [XmlElement("schannelRegistry")]
        public SchannelRegistryModel SchannelRegistry { get; set; } = new SchannelRegistryModel();

        [XmlArray("advancedRegistry"), XmlArrayItem("item")]
        public RegistryItemModel[] AdvancedRegistry { get; set; } = new RegistryItemModel[0];

        [XmlArray("cipherSuitesRegistry"), XmlArrayItem("item")]
        public RegistryItemModel[] CipherSuitesRegistry { get; set; } = new RegistryItemModel[0];

        [XmlArray("osCipherSuitesRegistry"), XmlArrayItem("item")]
        public RegistryItemModel[] OsCipherSuitesRegistry { get; set; } = new RegistryItemModel[0];
    }
}
