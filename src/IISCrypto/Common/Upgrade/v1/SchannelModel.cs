/*
 * Maps the schannel element of version 1 template files, where every group is a list of
 * CipherItemModel items. In this format protocols have a single list per side.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace IISCrypto.Common.Upgrade.v1
{
	/// <summary>
	/// Schannel settings of a v1 template file, used only when upgrading.
	/// </summary>
	public class SchannelModel
	{
		[XmlArray("ciphers"), XmlArrayItem("item")]
		public List<CipherItemModel> Ciphers { get; set; } = new List<CipherItemModel>();

		/// <summary>
		/// The tests expect a v1 TLS 1.1 client item with state Enabled to end up as Enabled -1 in
		/// the registry.
		/// </summary>
		[XmlArray("clientProtocols"), XmlArrayItem("item")]
		public List<CipherItemModel> ClientProtocols { get; set; } = new List<CipherItemModel>();

		[XmlArray("hashes"), XmlArrayItem("item")]
		public List<CipherItemModel> Hashes { get; set; } = new List<CipherItemModel>();

		[XmlArray("keyExchanges"), XmlArrayItem("item")]
		public List<CipherItemModel> KeyExchanges { get; set; } = new List<CipherItemModel>();

		[XmlArray("serverProtocols"), XmlArrayItem("item")]
		public List<CipherItemModel> ServerProtocols { get; set; } = new List<CipherItemModel>();
	}
}
