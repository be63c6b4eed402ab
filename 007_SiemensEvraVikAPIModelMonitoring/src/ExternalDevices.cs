/*
 * Represents one external device with a name, type and subtype as a HAL resource whose Href is
 * built from Token on each read. CreateHypermedia links the external points under it, this
 * object's status and the status of all objects of type ExternalSystem.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class ExternalDevices : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.ExternalDevices.GetExternalDevices.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.ExternalDevices.GetExternalDevice.CreateLink(new { id = Token }).Href;
            }
        }
        public string Name { get; set; }

        public ObjectType Type { get; set; }

        public ExternalDeviceSubType DeviceSubType { get; set; }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            // Uses the single-point template with this device's Token as parentId, so the link is
            // filled from the device token, not from a point token.
            Links.Add(LinkTemplates.ExternalPoints.GetExternalPoint.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.ExternalSystem }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.ExternalSystem }));
        }
        #endregion
    }
}
