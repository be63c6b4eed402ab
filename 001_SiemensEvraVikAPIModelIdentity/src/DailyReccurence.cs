using System.ComponentModel;

namespace Siemens.EvraVik.API.Model.Identity
{
    /// <summary>
    /// Daily recurrence of venu booking
    /// </summary>
    public class DailyReccurence
    {
        /// <summary>
        /// Multiplies the booking pattern and defines the occurrence of venu booking on daily basis.(Default: discarded)
        /// </summary>
        [DefaultValue(-1)]
        public int? DaysPeriod { get; set; }

        /// <summary>
        /// Represents the work week pattern (Default: discarded )
        /// </summary>
        [DefaultValue(false)]
        public bool? WeekDays { get; set; }
    }
}
