using Siemens.EvraVik.API.Model.Identity.Enums;

namespace Siemens.EvraVik.API.Model.Identity
{
    /// <summary>
    /// Monthly recurrence of venu booking
    /// </summary>
    public class MonthlyRecurrence
    {
        /// <summary>
        /// Day of the month .( Default: discarded)
        /// </summary>
        public int? MonthDay { get; set; }

        /// <summary>
        /// Month period.
        /// </summary>
        public int? MonthsPeriod { get; set; }

        /// <summary>
        /// Day occurrence .(Default: discarded)
        /// </summary>
        public MonthlyOccurrence? Occurrence { get; set; }

        /// <summary>
        /// Occurence Day.( Default: discarded)
        /// </summary>
        public WeekDays? OccurrenceDay { get; set; }
    }
}
