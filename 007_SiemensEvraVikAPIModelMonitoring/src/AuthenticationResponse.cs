/*
 * Returns the token issued on authentication together with the session timeout as an integer.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class AuthenticationResponse
    {
        public string AuthenticationToken { get; set; }
        public int SessionTimeout { get; set; }
    }
}
