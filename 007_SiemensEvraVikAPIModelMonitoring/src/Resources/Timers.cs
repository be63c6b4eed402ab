/*
 * Wraps a list of timers as a HAL list; CreateHypermedia uses the timers collection address for
 * both Href and the self link.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class Timers : SimpleListRepresentation<Timer>
    {
        public Timers(IList<Timer> virtualComponentTimer) : base(virtualComponentTimer)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Timers.GetTimers.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
