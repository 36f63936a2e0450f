/*
 * Version 1 XML form of one cipher, protocol, hash or key-exchange entry. The Specified properties
 * follow the XmlSerializer convention, so an OS version of zero is left out when writing.
 */
using Welrizo.Common.Utils;
using System.Xml.Serialization;

namespace IISCrypto.Common.Upgrade.v1
{
	public class CipherItemModel
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("state")]
		public CipherItemState State { get; set; }

		[XmlAttribute("minimumOSVersion")]
		public WindowsServerVersion MinimumOSVersion { get; set; }

		[XmlAttribute("maximumOSVersion")]
		public WindowsServerVersion MaximumOSVersion { get; set; }

		[XmlIgnore]
		public bool MinimumOSVersionSpecified
		{
			get
			{
				return MinimumOSVersion != 0;
			}
		}

		[XmlIgnore]
		public bool MaximumOSVersionSpecified
		{
			get
			{
				return MaximumOSVersion != 0;
			}
		}
	}
}
