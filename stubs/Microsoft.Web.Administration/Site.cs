// Stand-in for IIS's Site: a site element of applicationHost.config.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public sealed class Site
    {
        internal Site(XElement site)
        {
            Name = (string)site.Attribute("name");
            // No server runs here to ask, so a site is taken as started unless it is set not to
            // start.
            State = (bool?)site.Attribute("serverAutoStart") == false ? ObjectState.Stopped : ObjectState.Started;
            Bindings = site.Element("bindings")?.Elements("binding").Select(binding => new Binding(binding)).ToList() ?? new List<Binding>();
        }

        public string Name { get; }

        public ObjectState State { get; }

        public IList<Binding> Bindings { get; }
    }
}
