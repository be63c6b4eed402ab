/*
 * Holds a user name and password pair.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class UserCredential
    {
        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
