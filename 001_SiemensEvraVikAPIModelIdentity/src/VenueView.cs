/*
 * A named HAL resource that groups Venue objects, with Rel, Href and edit and delete links built
 * from LinkTemplates around its Token.
 */
using System.Collections.Generic;
using WebApi.Hal;
using Siemens.EvraVik.API.Model.Identity.Resources;
using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class VenueView : Representation, IDisposable
    {
        public string Token { get; set; }

        public string Name { get; set; }

        public IEnumerable<Venue> Venues { get; set; }

        public override string Rel
        {
            get
            {
                return LinkTemplates.VenueView.GetVenueViews.Rel;
            }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.VenueView.GetVenueView.CreateLink(new { id = Token }).Href;
            }
        }

        /// <summary>
        /// Both links are filled with the Token current when this runs.
        /// </summary>
        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.VenueView.EditVenueView.CreateLink(new { id = Token }));
            Links.Add(LinkTemplates.VenueView.DeleteVenueView.CreateLink(new { id = Token }));
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, this nulls Venues and Name but leaves Token, so Href and the links
        /// still resolve; the contained venues are dropped, not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.Venues = null;
            this.Name = null;
        }

        #endregion
    }
}
