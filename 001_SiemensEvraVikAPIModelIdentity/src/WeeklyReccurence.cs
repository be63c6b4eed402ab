using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives
    #endregion

    /// <summary>
    /// Class to get the weekly reccurence details
    /// </summary>
    public class WeeklyReccurence
    {
        #region Public Members

        #region Public Properties

        /// <summary>
        /// Sets if sunday is set
        /// </summary>
        /// <value>True if sunday is set; Otherwise False.</value>
        public bool Sunday { get; set; }

        /// <summary>
        /// Sets if monday is set
        /// </summary>
        /// <value>True if monday is set; otherwise False.</value>
        public bool Monday { get; set; }

        /// <summary>
        /// Sets if tuesday is set
        /// </summary>
        /// <value>True if tuesday is set; otherwise False</value>
        public bool Tuesday { get; set; }

        /// <summary>
        /// Sets if wednesday is set
        /// </summary>
        /// <value>True if wednesday is set; otherwise False</value>
        public bool Wednesday { get; set; }

        /// <summary>
        /// Sets if thursday is set
        /// </summary>
        /// <value>True if thursday is set; otherwise False</value>
        public bool Thursday { get; set; }

        /// <summary>
        /// Sets if friday is set.
        /// </summary>
        /// <value>True if friday is set; otherwise False</value>
        public bool Friday { get; set; }

        /// <summary>
        /// Sets if saturday is set
        /// </summary>
        /// <value>True if saturday is set; otherwise False</value>
        public bool Saturday { get; set; }

        /// <summary>
        /// Sets the weeks period
        /// </summary>
        /// <value>The weeks reccurence period</value>
        public int WeeksPeriod { get; set; }

        #endregion

        #endregion
    }
}
