using System;
using Siemens.EvraVik.API.Model.Identity.Resources;
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    /// <summary>
    /// Recurring Venu Booking Responses
    /// </summary>
    public class RecurringVenueBooking : VenueBookingBase
    {
        /// <summary>
        /// Daily recurrence
        /// </summary>
        public DailyReccurence DailyRecurrence { get; set; }

        /// <summary>
        /// Monthly recurrence
        /// </summary>
        public MonthlyRecurrence MonthlyRecurrence { get; set; }

        /// <summary>
        /// Weekly recurrence
        /// </summary>
        public WeeklyReccurence WeeklyRecurrence { get; set; }

        /// <summary>
        /// Number of occurrences (Default: discarded)
        /// </summary>
        public int? MaxOccurrences { get; set; }

        /// <summary>
        /// Occurrences end date (Default: discarded )
        /// </summary>
        public DateTime? OccurrencesEnd { get; set; }
    }
}
