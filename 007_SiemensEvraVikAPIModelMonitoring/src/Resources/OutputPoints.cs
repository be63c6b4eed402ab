/*
 * Wraps a list of output points as a HAL list; CreateHypermedia sets Href to the outputpoints
 * collection address and adds it as the self link.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class OutputPoints : SimpleListRepresentation<OutputPoint>
    {
        public OutputPoints(IList<OutputPoint> outputpoints) : base(outputpoints)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.OutputPoint.GetOutputPoints.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
