using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// One setting of a template. A null Value means "not set", and saving it deletes the
    /// registry value.
    /// </summary>
    public class TemplateItemModel : ConfigurationItemModel
    {
        [XmlAttribute("value")]
        public string Value { get; set; }
    }
}
