/*
 * Represents one access point with a name and operation mode as a HAL resource whose Href is
 * filled from Token on each read. CreateHypermedia adds links to this point's status, the status
 * of all points and its parent, each tagged with ObjectType.Point.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AccessPoint : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.AccessPoint.GetAccessPoints.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.AccessPoint.GetAccessPoint.CreateLink(new { id = Token }).Href;
            }
        }
        public string Name { get; set; }


        public AccessPointOperationMode OperationMode { get; set; }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            // The type is Point, the same value that FloorPoint, InputPoint and OutputPoint send,
            // not a type of its own.
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Point }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Point }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.Point }));
        }
        #endregion
    }
}
