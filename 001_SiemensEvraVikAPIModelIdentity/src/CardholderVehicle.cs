using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives
    using System.Xml.Serialization;
    #endregion


    /// <summary>
    /// Class that represents a Cardholder Vehicle details
    /// </summary>
    public class CardholderVehicle : IDisposable
    {
        #region Public Members

        /// <summary>
        /// Sets the car color.
        /// </summary>
        /// <value>The color of the car.</value>
        public string CarColor { get; set; }

        /// <summary>
        /// Sets the car model number.
        /// </summary>
        /// <value>The car model number.</value>
        public string CarModelNumber { get; set; }

        /// <summary>
        /// Sets the car registration number.
        /// </summary>
        /// <value>The car registration number.</value>
        public string CarRegistrationNumber { get; set; }

        #endregion

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) clears the fields. SuppressFinalize has an effect only if a subclass
            // declares a finalizer, since this class has none.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // With false nothing is cleared. Only the explicit path does work.
            if (!disposing)
            {
                return;
            }

            // All three vehicle strings become null. No disposed flag is kept, so the object can
            // still be filled and used afterwards.
            CarColor = null;
            CarModelNumber = null;
            CarRegistrationNumber = null;
        }
    }
}
