/*
 * Models a venue as a HAL resource with token, name, description, access rules and revision; Rel,
 * Href and its edit and delete links are built from LinkTemplates using the current Token each
 * time they are read or created.
 */
using Siemens.EvraVik.API.Model.Identity.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class Venue : Representation, IDisposable
    {
        public string Token { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public IEnumerable<CardholderAccessRule> AccessRules { get; set; }

        public int Revision { get; set; }

        public override string Rel
        {
            get
            {
                return LinkTemplates.Venue.GetVenues.Rel;
            }
        }

        public override string Href
        {
            get
            {
                return LinkTemplates.Venue.GetVenue.CreateLink(new { id = Token }).Href;
            }
        }

        protected override void CreateHypermedia()
        {
            Links.Add(LinkTemplates.Venue.EditVenue.CreateLink(new { id = Token }));
            Links.Add(LinkTemplates.Venue.DeleteVenue.CreateLink(new { id = Token }));
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, this clears AccessRules, Name and Description but keeps Token and
        /// Revision, so Href still builds the same link after Dispose. The public Dispose always
        /// passes true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.AccessRules = null;
            this.Name = null;
            this.Description = null;
        }

        #endregion
    }
}
