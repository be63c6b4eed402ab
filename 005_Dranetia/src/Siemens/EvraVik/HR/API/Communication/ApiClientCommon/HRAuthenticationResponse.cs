using Siemens.EvraVik.API.Model.Monitoring;

namespace Siemens.EvraVik.HR.API.Communication.ApiClientCommon
{
    /// <summary>
    /// A response object that is used when a login is successful.
    /// </summary>
    public class HRAuthenticationResponse : AuthenticationResponse
    {
        /// <summary>
        /// Gets or sets the json web token.
        /// </summary>
        /// <value>The token.</value>
        public string Token { get; set; }
    }
}
