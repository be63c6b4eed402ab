/*
 * Communication state with explicit values, where 0 (the default) means unknown.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum CommsStatus
    {
        CommsStatusUnknown = 0,
        CommsOnline = 1,
        CommsOffline = 2
    };
}
