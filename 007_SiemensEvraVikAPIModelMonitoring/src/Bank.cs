/*
 * Represents a named bank as a HAL resource whose Href is built from Token on each read.
 * CreateHypermedia links the bank's own status, its parent and the floor points under it, but adds
 * no link to the status of all banks.
 */
using WebApi.Hal;
using Siemens.EvraVik.API.Model.Monitoring.Resources;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class Bank : Representation
    {
        #region Properties

        public override string Rel
        {
            get { return LinkTemplates.Banks.GetBanks.Rel; }
        }

        public string Token { get; set; }

        public override string Href
        {
            get
            {
                return LinkTemplates.Banks.GetBank.CreateLink(new { id = Token }).Href;
            }
        }


        public string Name { get; set; }

        #endregion

        #region Methods

        #endregion

        #region Protected Methods
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Status.GetStatus.CreateLink(new { id = Token, type = ObjectType.Bank }));
            Links.Add(LinkTemplates.Parent.GetParent.CreateLink(new { id = Token, type = ObjectType.Bank }));
            // Floor points are found by passing this bank's Token as parentId.
            Links.Add(LinkTemplates.FloorPoint.FloorPointsByBankToken.CreateLink(new { parentId = Token }));
        }
        #endregion
    }
}
