using Welrizo.Common.Utils;
using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// A named setting, valid on the Windows versions from MinimumOSVersion to MaximumOSVersion
    /// (Unknown: no bound). The *Specified properties stop XmlSerializer from writing an OS
    /// version attribute whose value is 0.
    /// </summary>
    public class ConfigurationItemModel
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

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
