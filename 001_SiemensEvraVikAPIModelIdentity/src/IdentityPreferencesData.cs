/*
 * Username, password, an integer PeriodicInterval and the last modifier's name for identity
 * preferences.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class IdentityPreferencesData
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int PeriodicInterval { get; set; }
        public string LastModifiedBy { get; set; }
    }
}
