/*
 * Represents a wireless hub with a name and model as a HAL resource whose Href is built from Token
 * on each read. CreateHypermedia links the input, output and access points and the interfaces
 * under the hub, its own status, the status of all hubs and its parent.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class WirelessHub : Representation
    {
        #region Properties
        public string Token { get; set; }

        public override string Rel
        {
            // Rel comes from the single-hub template, the same template Href uses.
            get { return LinkTemplates.WirelessHub.GetWirelessHub.Rel; }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.WirelessHub.GetWirelessHub.CreateLink(new { id = Token }).Href;
            }
        }
        public string Name { get; set; }

        public HubType Model { get; set; }

        #endregion Properties

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.InputPoint.AssociatedInputPoints.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.OutputPoint.AssociatedOutputPoints.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.AccessPoint.AssociatedAccessPoints.CreateLink(new { parentId = Token }));
            // Interfaces are found through the hub token template, not the device token template
            // that AccessDevice uses.
            Links.Add(LinkTemplates.Interface.InterfacesByWirelessHubToken.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Hub }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Hub }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.Hub }));
        }
        #endregion Methods
    }
}
