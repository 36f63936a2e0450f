using Microsoft.Web.Administration;
using System.Collections.Generic;

namespace IISCrypto.Common.Models
{
    /// <summary>
    /// An IIS site and its bindings.
    /// </summary>
    public class IISWebsiteModel
    {
        public string Name { get; set; }

        public ObjectState State { get; set; }

        public List<IISBindingModel> Bindings { get; set; } = new List<IISBindingModel>();
    }
}
