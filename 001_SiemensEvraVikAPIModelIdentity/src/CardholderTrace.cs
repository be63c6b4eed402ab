using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives

    #endregion

    /// <summary>
    /// Class that represents the Cardholder trace. Used to show last credential used and
    /// its location.
    /// </summary>
    public class CardholderTrace : IDisposable
    {
        #region Public Members

        /// <summary>
        /// Gets or sets the card last used.
        /// </summary>
        /// <value>The card last used.</value>
        public string CardLastUsed { get; set; }

        /// <summary>
        /// Gets or sets the card number last used.
        /// </summary>
        /// <value>The card number last used.</value>
        public string CardNumberLastUsed { get; set; }

        /// <summary>
        /// Gets or sets the Name of the Last APB area visited.
        /// </summary>
        /// <value>The last APB location.</value>
        public string LastApbLocation { get; set; }

        /// <summary>
        /// Gets or sets the Name of the Point through which the last card was used.
        /// </summary>
        /// <value>The name of the point.</value>
        public string PointName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [trace card].
        /// </summary>
        /// <value><c>true</c> if [trace card]; otherwise, <c>false</c>.</value>
        public bool TraceCard { get; set; }

        #endregion Public Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) takes the path that clears the strings. The class has no finalizer, so
            // SuppressFinalize only matters to a subclass that adds one.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A call with false returns at once. Only an explicit Dispose clears anything.
            if (!disposing)
            {
                return;
            }

            // Only the four strings become null. TraceCard is a bool and keeps its value, so a
            // disposed trace still reports whether the card was traced.
            CardLastUsed = null;
            CardNumberLastUsed = null;
            LastApbLocation = null;
            PointName = null;
        }
    }
}
