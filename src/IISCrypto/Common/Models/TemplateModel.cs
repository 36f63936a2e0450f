/*
 * Maps the root iisCryptoTemplate element of a current template file. It holds a version
 * attribute, a header, the Schannel settings, advanced items, cipher suite items and a plain list
 * of OS cipher suite names.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// A template file in the current format, version 3.
    /// </summary>
    [XmlRoot("iisCryptoTemplate")]
    public class TemplateModel
    {
        /// <summary>
        /// Defaults to 3, so templates built in code are written in the current format; on reading,
        /// the file's attribute replaces it.
        /// </summary>
        [XmlAttribute("version")]
        public int Version { get; set; } = 3;

        [XmlElement("header")]
        public HeaderModel Header { get; set; } = new HeaderModel();

        [XmlElement("schannel")]
        public SchannelModel Schannel { get; set; } = new SchannelModel();

        [XmlArray("advanced"), XmlArrayItem("item")]
        public List<TemplateItemModel> Advanced { get; set; } = new List<TemplateItemModel>();

        [XmlArray("cipherSuites"), XmlArrayItem("item")]
        public List<TemplateItemModel> CipherSuites { get; set; } = new List<TemplateItemModel>();

        /// <summary>
        /// This has no initializer, unlike the other collections, so it is null when the element is
        /// absent.
        /// </summary>
        [XmlArray("osCipherSuites"), XmlArrayItem("cipherSuite")]
        public string[] OsCipherSuites { get; set; }
    }
}
