/*
 * Represents one access device as a HAL resource. Token identifies the device, and Rel and Href
 * are derived from link templates rather than stored. CreateHypermedia attaches links to the
 * device's interfaces, wireless hubs and banks, its own status and the status of all access
 * devices. The plain properties carry the device's name, model and time zone values.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AccessDevice : Representation
    {
        #region Properties

        public string Token { get; set; }
        
        public override string Rel
        {
            // Rel is the list template's relation, so it is the same for every device and does not
            // depend on Token.
            get { return LinkTemplates.AccessDevice.GetAccessDevices.Rel; }
        }

        public override string Href
        {
            get
            {
                // Href is rebuilt from Token on each read, so changing Token changes the link.
                return LinkTemplates.AccessDevice.GetAccessDevice.CreateLink(new { id = Token }).Href;
            }
        }

        public string Name { get; set; }

        public DeviceType Model { get; set; }

        public string DisplayTimezoneName { get; set; }

        public string StandardTimezoneName { get; set; }

        public int Timezone { get; set; }
        #endregion

        #region Methods

        #endregion

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Interface.InterfacesByDeviceToken.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.WirelessHub.WirelessHubByDeviceToken.CreateLink(new { parentId = Token }));
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.AccessDevice }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.AccessDevice }));
            Links.Add(LinkTemplates.Banks.BanksByDeviceToken.CreateLink(new { parentId = Token }));

        }
        #endregion Methods

    }
}
