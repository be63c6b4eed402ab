/*
 * Operator privileges by declaration order: Alarms 0, Events 1, Commands 2.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum OperatorPrivilege
    {
        Alarms,
        Events,
        Commands
    }
}
