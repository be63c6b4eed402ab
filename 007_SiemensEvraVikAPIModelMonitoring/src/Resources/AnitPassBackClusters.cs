/*
 * Wraps a list of antipassback clusters as a HAL list; CreateHypermedia sets Href to the Clusters
 * collection address and adds the same address as the self link.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class AnitPassBackClusters : SimpleListRepresentation<AntipassbackCluster>
    {
        public AnitPassBackClusters(IList<AntipassbackCluster> antipassbackAreas) : base(antipassbackAreas)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Clusters.GetClusters.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
