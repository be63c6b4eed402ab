using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives


    using WebApi.Hal;
    #endregion

    /// <summary>
    /// Venue Booking resource
    /// </summary>
    public class VenueBooking : VenueBookingBase
    {
        #region Public Members
        /// <summary>
        /// Gets/sets the recurring VenueBookingId
        /// </summary>
        public int? RecurringVenueBookingId { get; set; }

        /// <summary>
        /// Gets/Sets Recurring or non recurring booking
        /// </summary>
        public string RecurringBooking { get; set; }

        #endregion PublicMembers
    }
}
