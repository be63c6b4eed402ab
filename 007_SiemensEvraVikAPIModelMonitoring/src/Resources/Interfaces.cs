/*
 * Wraps a list of interfaces as a HAL list addressed at the full interfaces collection, not the
 * per-device or per-hub listings.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class Interfaces : SimpleListRepresentation<Interface>
    {
        public Interfaces(IList<Interface> interfaces) : base(interfaces)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Interface.GetInterfaces.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
