/*
 * Wraps a list of flags as a HAL list; its Href and self link are both the Flags collection
 * address.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class Flags : SimpleListRepresentation<Flag>
    {
        public Flags(IList<Flag> flags) : base(flags)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Flags.GetFlags.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
