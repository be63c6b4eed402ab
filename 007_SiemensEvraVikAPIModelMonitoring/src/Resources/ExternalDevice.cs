/*
 * Wraps ExternalDevices items as a HAL list. CreateHypermedia sets Href to the external device
 * list template and adds a self link with that same Href.
 */
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    public class ExternalDevice : SimpleListRepresentation<ExternalDevices>
    {
        #region Constructors      
        public ExternalDevice(IList<ExternalDevices> externalSystems)
            : base(externalSystems)
        {
        }
        #endregion
        
        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Href = LinkTemplates.ExternalDevices.GetExternalDevices.Href;
            Links.Add(new Link() { Href = Href, Rel = "self" });
        }
        #endregion
    }
}
