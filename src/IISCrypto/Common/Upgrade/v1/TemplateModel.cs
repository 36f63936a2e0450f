using System.Collections.Generic;
using System.Xml.Serialization;

namespace IISCrypto.Common.Upgrade.v1
{
	/// <summary>
	/// Layout of a v1 template file, used only when upgrading.
	/// </summary>
	[XmlRoot("iisCryptoTemplate")]
	public class TemplateModel
	{
		[XmlElement("header")]
		public HeaderModel Header { get; set; } = new HeaderModel();

		[XmlElement("schannel")]
		public SchannelModel Schannel { get; set; } = new SchannelModel();

		[XmlArray("cipherSuites"), XmlArrayItem("item")]
		public List<CipherItemModel> CipherSuites { get; set; } = new List<CipherItemModel>();
	}
}
