/*
 * Wraps FloorPoint items as a HAL list. Its Href is the floor point list template, assigned before
 * the self link that copies it.
 */
using System.Collections.Generic;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    public class FloorPoints : SimpleListRepresentation<FloorPoint>
    {
        #region Constructors      
        public FloorPoints(IList<FloorPoint> floorPoints)
            : base(floorPoints)
        {
        }
        #endregion
        
        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Href =LinkTemplates.FloorPoint.GetFloorPoints.Href;
            Links.Add(new Link() { Href = Href, Rel = "self" });
        }
        #endregion
    }
}
