/*
 * Carries the booking ids to delete and the requesting user's details; Dispose drops both
 * references without disposing UserDetails.
 */
using System;
using System.Collections.Generic;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class VenueBookingDeleteRequest : System.IDisposable
    {
        public IEnumerable<string> Ids { get; set; }

        public CardholderUserDetails UserDetails { get; set; }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns without clearing when disposing is false; the public Dispose always passes true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.Ids = null;
            this.UserDetails = null;
        }

        #endregion
    }
}
