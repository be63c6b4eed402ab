/*
 * Wraps a list of banks as a HAL list; its Href and self link are both the Banks collection
 * address.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using System.Collections.Generic;
    using WebApi.Hal;

    public class Banks : SimpleListRepresentation<Bank>
    {
        public Banks(IList<Bank> banks) : base(banks)
        {
        }

        protected override void CreateHypermedia()
        {
            this.Href = LinkTemplates.Banks.GetBanks.Href;
            this.Links.Add(new Link { Href = this.Href, Rel = "self" });
        }
    }
}
