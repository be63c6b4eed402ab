/*
 * Sync status, message type, initiating user and last connection error, all kept as plain strings.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class SyncMessage
    {
        public string SyncStatus { get; set; }

        public string SyncMessageType { get; set; }
        
        public string SyncInitUser { get; set; }

        public string LastConnectError { get; set; }
        
    }
}
