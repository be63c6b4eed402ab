/*
 * Wraps a list of antipassback areas as a HAL list whose Href and self link both come from the
 * Antipassbackareas address, not the intrusion Areas one.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class AntipassbackAreas : SimpleListRepresentation<AntipassbackArea>
    {
        public AntipassbackAreas(IList<AntipassbackArea> antipassbackAreas) : base(antipassbackAreas)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Areas.GetAreas.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
