// Stand-in for IIS's Binding: a binding element of applicationHost.config.
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Binding
    {
        internal Binding(XElement binding)
        {
            Protocol = (string)binding.Attribute("protocol");
            // bindingInformation is "address:port:host"; the host is what follows the last colon.
            string information = (string)binding.Attribute("bindingInformation") ?? string.Empty;
            Host = information.Substring(information.LastIndexOf(':') + 1);
        }

        public string Host { get; }

        public string Protocol { get; }
    }
}
