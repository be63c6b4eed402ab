/*
 * Represents a floor point, which has only a name besides its Token, as a HAL resource whose Href
 * is built from Token on each read. CreateHypermedia links its status, the status of all points
 * and its parent under ObjectType.Point.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class FloorPoint : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.FloorPoint.GetFloorPoints.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.FloorPoint.GetFloorPoint.CreateLink(new { id = Token }).Href;
            }
        }
        public string Name { get; set; }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            // The type is the shared Point value, so a floor point's status is looked up like that
            // of any other point.
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Point }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Point }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.Point }));
        }
        #endregion
    }
}
