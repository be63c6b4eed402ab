/*
 * Operator sync settings: credentials, sync type, interval, and the last connection, update and
 * sync results. All are stored as strings, so callers must parse PeriodicInterval and the time
 * fields, unlike the integer interval in IdentityPreferencesData.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class UaaOperatorSettingsA
    {
        public string UserName { get; set; }
        
        public string Password { get; set; }
        
        public string SyncType { get; set; }
        
        public string PeriodicInterval { get; set; }

        public string LastConnectStatus { get; set; }

        public string LastConnectError { get; set; }

        public string LastUpdated { get; set; }

        public string LastUpdatedUser { get; set; }

        public string LastSyncTime { get; set; }

        public string SyncStatus { get; set; }

        public string SyncMessage { get; set; }

        public string SyncInitUser { get; set; }
    }
}
