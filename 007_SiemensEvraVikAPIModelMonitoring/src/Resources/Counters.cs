/*
 * Wraps a list of counters as a HAL list; CreateHypermedia sets Href to the counters collection
 * address and repeats it as the self link.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class Counters : SimpleListRepresentation<Counter>
    {
        public Counters(IList<Counter> virtualComponentCounter) : base(virtualComponentCounter)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Counters.GetCounters.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
