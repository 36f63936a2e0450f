/*
 * Reads only the root version attribute so any template version can be checked.
 */
using System;
using System.Xml.Serialization;

namespace IISCrypto.Common.Upgrade
{
	[XmlRoot("iisCryptoTemplate")]
	public class TemplateVersionModel
	{
		[XmlAttribute("version")]
		public int Version { get; set; }
	}
}
