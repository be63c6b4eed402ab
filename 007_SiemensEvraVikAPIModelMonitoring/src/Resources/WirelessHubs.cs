/*
 * Wraps WirelessHub items as a HAL list whose Href is the hub list template, set before the self
 * link that reuses it.
 */
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    public class WirelessHubs : SimpleListRepresentation<WirelessHub>
    {
        #region Constructors      
        public WirelessHubs(IList<WirelessHub> hubs)
            : base(hubs)
        {
        }
        #endregion
        
        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Href = LinkTemplates.WirelessHub.GetWirelessHubs.Href;
            Links.Add(new Link() { Href = Href, Rel = "self" });
        }
        #endregion
    }
}
