/*
 * Represents an area with a name, short name, type and owning access device token as a HAL
 * resource. Rel and Href both come from the GetIntrustionArea template, and Href is filled from
 * Token on each read. CreateHypermedia links this area's status and the status of all areas.
 */
using WebApi.Hal;

using Siemens.EvraVik.API.Model.Monitoring.Resources;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class Area : Representation
    {
        #region Properties

        public string Name { get; set; }

        public string Token { get; set; }

        public AreaType Type { get; set; }


        public override string Rel
        {
            get { return LinkTemplates.IntrustionAreas.GetIntrustionArea.Rel; }
 
        }

        /// <summary>
        /// The owning device is held only as a token, and no link to it is added.
        /// </summary>
        public string AccessDeviceToken { get; set; }

        public string ShortName { get; set; }

        public override string Href
        {
            get
            {
                return LinkTemplates.IntrustionAreas.GetIntrustionArea.CreateLink(new { id = Token }).Href;
            }

        }
        #endregion

        #region Methods

        #endregion Methods

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Area }));
            Links.Add(LinkTemplates.Status.GetAllStatus.CreateLink(new { type = ObjectType.Area }));
        }
        #endregion
    }
}
