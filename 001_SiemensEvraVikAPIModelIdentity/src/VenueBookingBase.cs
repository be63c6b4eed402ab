using Siemens.EvraVik.API.Model.Identity.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    /// <summary>
    /// Venu booking base class
    /// </summary>
    public class VenueBookingBase: Base
    {
        /// <summary>
        /// Employee id of the creator (Cardholder.Token property should be used ) 
        /// </summary>
        public int CreatorId { get; set; }

        /// <summary>
        /// Booking Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Start of the booking
        /// </summary>
        public DateTime From { get; set; }

        /// <summary>
        /// End of the booking
        /// </summary>
        public DateTime To { get; set; }

        /// <summary>
        /// Venue name
        /// </summary>
        public string Venue { get; set; }

        /// <summary>
        /// Venue id
        /// </summary>
        public int VenueId { get; set; }

        /// <summary>
        /// Flag to notify to the given list of participants(Default: false)
        /// </summary>
        public bool Notify { get; set; }

        /// <summary>
        /// Outlook calendar booking item ID (in hexadecimal format)
        /// </summary>
        public string OutlookAppId { get; set; }

        /// <summary>
        /// Flag to indicate if participants access has to be revoked after the booking ends (Default: true)
        /// </summary>
        [DefaultValue(-1)]
        public bool RequireAuthentication { get; set; }

        /// <summary>
        /// Revision along with Id (if sent to NBI service) uniquely identifies the booking (Cardholder.Revision)
        /// </summary>
        public int Revision { get; set; }

        /// <summary>
        /// List of participants
        /// </summary>
        public IEnumerable<Participants> CardholderParticipants { get; set; }

        /// <summary>
        /// List of owners
        /// </summary>
        public IEnumerable<Participants> Owners { get; set; }

        /// <summary>
        /// List of Group Participants only for Delete request.
        /// </summary>
        public IEnumerable<WorkGroupParticipants> GroupParticipants { get; set; }

        /// <summary>
        /// Creator username.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Creator password.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Flag to indicate delete and update need to view unrestricted booking data.
        /// </summary>
        public bool RequireDeleteAndUpdate { get; set; }
    }
}
