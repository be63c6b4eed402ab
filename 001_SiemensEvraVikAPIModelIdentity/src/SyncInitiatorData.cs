/*
 * Sync status and operator name, both held as plain strings.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class SyncInitiatorData
    {
        public string SyncStatus { get; set; }

        public string SyncOperator { get; set; }
    }
}
