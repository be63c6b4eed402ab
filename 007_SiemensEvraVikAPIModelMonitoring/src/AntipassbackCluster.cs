/*
 * Represents a cluster with a name as a HAL resource. Its only link, from CreateHypermedia, points
 * to the areas associated with the cluster's Token.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AntipassbackCluster : Representation
    {
        public string Name { get; set; }

        public override string Rel 
        { 
            get 
            { 
                return LinkTemplates.Clusters.GetClusters.Rel; 
            } 
            // The setter discards any assigned value, so Rel stays the cluster list relation.
            set
            {
                // do nothing
            }
        }
        public string Token { get; set; }

        public override string Href
        {
            get
            {
                return LinkTemplates.Clusters.GetCluster.CreateLink(new { id = Token }).Href;
            }
            // A written Href is also ignored, so Href always follows Token.
            set
            {
                // do nothing
            }
        }


        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Areas.AssociatedAreas.CreateLink(new { parentId = Token }));
        }
    }
}
