/*
 * Wraps a list of AccessDevice resources as one HAL list whose Href and self link both come from
 * the device list template.
 */
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    public class AccessDevices : SimpleListRepresentation<AccessDevice>
    {
        #region Constructors      
        public AccessDevices(IList<AccessDevice> accessDevices)
            : base(accessDevices)
        {
        }
        #endregion
        
        #region Protected Methods
        protected override void CreateHypermedia()
        {
            // Href is set first because the self link on the next line reads it.
            Href = LinkTemplates.AccessDevice.GetAccessDevices.Href;
            Links.Add(new Link() { Href = Href, Rel = "self" });
        }
        #endregion
    }
}
