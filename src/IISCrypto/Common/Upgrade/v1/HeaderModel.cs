/*
 * Version 1 template header, read from lowercase child elements; UpgradeV1Template copies all five
 * fields into the current header unchanged.
 */
using IISCrypto.Common.Models;
using Welrizo.Common.Utils;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace IISCrypto.Common.Upgrade.v1
{
    public class HeaderModel
    {
        [XmlElement("name")]
		public string Name { get; set; }

        [XmlElement("author")]
		public string Author { get; set; }

        [XmlElement("lastUpdated")]
		public DateTime LastUpdated { get; set; }

        [XmlElement("description")]
		public string Description { get; set; }

        [XmlElement("builtIn")]
		public bool BuiltIn { get; set; }
	}
}
