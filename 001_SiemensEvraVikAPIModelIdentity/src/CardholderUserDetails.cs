using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives
    #endregion

    /// <summary>
    /// Class that represents the Cardholder Login details
    /// </summary>
    public class CardholderUserDetails : IDisposable 
    {
        #region Public Members

        /// <summary>
        /// Password to access cardholder Login screens
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName { get; set; }

        #endregion

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the explicit Dispose path clears the login details. A call with false leaves
            // them as they were.
            if (!disposing)
            {
                return;
            }

            // After Dispose, both Password and UserName read null. Nothing marks the object as
            // disposed, so they can be set again.
            Password = null;
            UserName = null;
        }
    }
}
