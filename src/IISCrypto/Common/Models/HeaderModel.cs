/*
 * Holds the header of a template file; each property is a child element rather than an attribute.
 */
using System;
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// Header of a template file.
    /// </summary>
    public class HeaderModel
    {
        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("author")]
        public string Author { get; set; }

        /// <summary>
        /// Read as an XML dateTime; when the element is absent the property keeps DateTime's
        /// default value.
        /// </summary>
        [XmlElement("lastUpdated")]
        public DateTime LastUpdated { get; set; }

        [XmlElement("description")]
        public string Description { get; set; }

        [XmlElement("builtIn")]
        public bool BuiltIn { get; set; }
    }
}
