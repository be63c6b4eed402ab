/*
 * Type of a subscribed value: Unknown is 0, then Enumeration 1 and Long 2.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum SubscribedValueType
    {
        Unknown = 0,
        Enumeration,
        Long
    }
}
