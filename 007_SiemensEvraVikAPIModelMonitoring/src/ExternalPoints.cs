/*
 * Represents one external point with a name, type and subtype as a HAL resource. Rel comes from
 * the point list template, and Href comes from the single-point template filled with Token on each
 * read. CreateHypermedia links this point's status, the status of all ExternalSystemPoints objects
 * and its parent.
 */
using System;
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class ExternalPoints : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            get { return LinkTemplates.ExternalPoints.GetExternalPoints.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.ExternalPoints.GetExternalPoint.CreateLink(new { id = Token }).Href;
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
            // All three links are keyed by ObjectType.ExternalSystemPoints, not by the
            // ExternalSystem type that the device uses.
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.ExternalSystemPoints }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.ExternalSystemPoints }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.ExternalSystemPoints }));
        }
        #endregion
    }
}
