/*
 * Wraps Area items as a HAL list. CreateHypermedia sets Href from the GetIntrustionAreas template
 * and then adds a self link with that Href, so the two lines must stay in this order.
 */
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    public class IntrusionAreas : SimpleListRepresentation<Area>
    {
            #region Constructors      
            public IntrusionAreas(IList<Area> areas)
                : base(areas)
            {
            }
            #endregion
            
            #region Protected Methods
            protected override void CreateHypermedia()
            {
                Href = LinkTemplates.IntrustionAreas.GetIntrustionAreas.Href;
                Links.Add(new Link() { Href = Href, Rel = "self" });
            }
            #endregion
    }
}
