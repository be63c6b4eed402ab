/*
 * Wraps a list of access points as a HAL list resource; CreateHypermedia sets its Href to the
 * accesspoints collection address and adds that same address as its self link.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class AccessPoints : SimpleListRepresentation<AccessPoint>
    {
        public AccessPoints(IList<AccessPoint> accessPoints) : base(accessPoints)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.AccessPoint.GetAccessPoints.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
