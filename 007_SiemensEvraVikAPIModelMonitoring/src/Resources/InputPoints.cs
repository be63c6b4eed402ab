/*
 * Wraps a list of input points as a HAL list; CreateHypermedia uses the inputpoints collection
 * address for both Href and the self link.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class InputPoints : SimpleListRepresentation<InputPoint>
    {
        public InputPoints(IList<InputPoint> inputpoints) : base(inputpoints)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.InputPoint.GetInputPoints.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
