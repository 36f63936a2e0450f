using System.Xml.Serialization;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// A template the user can pick: a built-in one, read from the resource ResourceName and
    /// chosen on the command line by CliName, or a user file, read from FileName.
    /// </summary>
    public class TemplateFileItemModel
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("fileName")]
        public string FileName { get; set; }

        [XmlAttribute("builtIn")]
        public bool BuiltIn { get; set; }

        [XmlAttribute("cliName")]
        public string CliName { get; set; }

        [XmlAttribute("resourceName")]
        public string ResourceName { get; set; }
    }
}
