/*
 * Kinds of managed object, numbered from NoType at 0 to ExternalSystemPoints at 25.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum ObjectType
    {
        NoType,
        AllObjects,
        Server,
        Bus,
        AccessDevice,
        FLN,
        Interface,
        //Both device & interface updations, at the moment are unsupported.
        Point,
        Alarm,
        AlarmClass,
        Area,
        Areas,
        Flag,
        Flags,
        Counter,
        Counters,
        Timer,
        Timers,
        AntipassbackCluster,
        AntipassbackArea,
        AntipassbackAreas,
        SubscriptionEvent,
        Bank,
        Hub,
        ExternalSystem,
        ExternalSystemPoints,
        /// <summary>
        /// OutputPoint and AccessPoint both equal Point (7), so a stored value cannot tell the
        /// three names apart.
        /// </summary>
        OutputPoint = Point,
        AccessPoint = Point
    }
}
