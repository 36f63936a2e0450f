using Microsoft.Win32;
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// A setting stored as one registry value: the value ValueName of the key KeyName under the
    /// hive KeyType.
    /// </summary>
    public class RegistryItemModel : ConfigurationItemModel
    {
        [XmlAttribute("keyType")]
        public RegistryKeyTypeModel KeyType { get; set; }

        [XmlAttribute("keyName")]
        public string KeyName { get; set; }

        [XmlAttribute("valueName")]
        public string ValueName { get; set; }

        [XmlAttribute("valueKind")]
        public RegistryValueKind ValueKind { get; set; }
    }
}
