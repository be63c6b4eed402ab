/*
 * Represents one area with its mode and cardholder limit as a HAL resource whose Href is built
 * from Token on each read. CreateHypermedia links the area's status, the status of all such areas
 * and its parent, each keyed by ObjectType.AntipassbackArea.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AntipassbackArea : Representation
    {
        /// <summary>
        /// Enforcement of MaximumCardholders is a separate flag, and nothing in this class checks
        /// the limit.
        /// </summary>
        public bool EnforceMaximumCardholders { get; set; }

        public int MaximumCardholders { get; set; }

        public AntipassbackMode Mode { get; set; }

        public string Name { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.Areas.GetAreas.Rel; }
        }

        public string Token { get; set; }

        public override string Href
        {
            get
            {
                return LinkTemplates.Areas.GetArea.CreateLink(new { id = Token }).Href;
            }
        }

        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.AntipassbackArea }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.AntipassbackArea }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.AntipassbackArea }));
        }
    }
}
