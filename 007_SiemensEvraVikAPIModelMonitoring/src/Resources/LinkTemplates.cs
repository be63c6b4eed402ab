/*
 * Holds the relative addresses that the resource list classes use for their Href and self links;
 * for example, Timers reads Timers.GetTimers.Href. Most groups pair a collection address with a
 * single-item address ending in {id}, and several add a listing of children under a parent given
 * by {parentid}. Each Link is built with a relation name first, the address second and a null
 * third argument. No address starts with a slash, and segment casing is kept as written, such as
 * accessdevices beside Banks and timers beside Flags.
 */
namespace Siemens.EvraVik.API.Model.Monitoring.Resources
{
    using WebApi.Hal;

    /// <summary>
    /// Relative management addresses for each resource kind. Every property builds a new Link on
    /// each read, so changing a returned link never changes what later callers get. Placeholders in
    /// braces, such as {id}, {parentid} and {type}, are left for callers to fill in. The
    /// nested classes are internal, so only this assembly can use them.
    /// </summary>
    public static class LinkTemplates
    {
        /// <summary>
        /// Access devices head the parent chain: Interface, Banks and WirelessHub each list
        /// children under accessdevices/{parentid}.
        /// </summary>
        internal static class AccessDevice
        {
            public static Link GetAccessDevices => new Link("AccessDevices", "api/management/V1/accessdevices", null);
            public static Link GetAccessDevice => new Link("AccessDevice", "api/management/V1/accessdevices/{id}", null);
        }

        /// <summary>
        /// Interfaces can be listed under an access device or under a wireless hub, so the caller
        /// picks the template by the kind of parent it holds.
        /// </summary>
        internal static class Interface
        {
            public static Link GetInterfaces => new Link("Interfaces", "api/management/V1/interfaces", null);
            public static Link GetInterface => new Link("Interface", "api/management/V1/interfaces/{id}", null);
            public static Link InterfacesByDeviceToken => new Link("Interfaces", "api/management/V1/accessdevices/{parentid}/interfaces", null);
            public static Link InterfacesByWirelessHubToken => new Link("Interfaces", "api/management/V1/wirelesshubs/{parentid}/interfaces", null);
        }

        /// <summary>
        /// Input, output and access points share one shape: a collection, an {id} item and a
        /// listing under interfaces/{parentid}.
        /// </summary>
        internal static class InputPoint
        {
            public static Link GetInputPoints => new Link("InputPoints", "api/management/V1/inputpoints", null);
            public static Link GetInputPoint => new Link("InputPoint", "api/management/V1/inputpoints/{id}", null);
            public static Link AssociatedInputPoints => new Link("InputPoints", "api/management/V1/interfaces/{parentid}/inputpoints", null);
        }

        internal static class OutputPoint
        {
            public static Link GetOutputPoints => new Link("OutputPoints", "api/management/V1/outputpoints", null);
            public static Link GetOutputPoint => new Link("OutputPoint", "api/management/V1/outputpoints/{id}", null);
            public static Link AssociatedOutputPoints => new Link("OutputPoints", "api/management/V1/interfaces/{parentid}/outputpoints", null);
        }
        internal static class AccessPoint
        {
            public static Link GetAccessPoints => new Link("AccessPoints", "api/management/V1/accesspoints", null);
            public static Link GetAccessPoint => new Link("AccessPoint", "api/management/V1/accesspoints/{id}", null);
            public static Link AssociatedAccessPoints => new Link("AccessPoints", "api/management/V1/interfaces/{parentid}/accesspoints", null);
        }

        /// <summary>
        /// These addresses are the antipassback areas. AssociatedAreas lists them under the
        /// singular Cluster segment, while the Clusters group uses Clusters, and its relation is
        /// Area rather than Areas.
        /// </summary>
        internal static class Areas
        {
            public static Link GetAreas => new Link("Areas", "api/management/V1/Antipassbackareas", null);
            public static Link GetArea => new Link("Area", "api/management/V1/Antipassbackareas/{id}", null);
            public static Link AssociatedAreas => new Link("Area", "api/management/V1/Cluster/{parentid}/Antipassbackareas", null);
        }

        /// <summary>
        /// The plain Areas path belongs to this group, not to the Areas group, and it has no parent
        /// listing.
        /// </summary>
        internal static class IntrustionAreas
        {
            public static Link GetIntrustionAreas => new Link("Areas", "api/management/V1/Areas", null);
            public static Link GetIntrustionArea => new Link("Area", "api/management/V1/Areas/{id}", null);
        }

        internal static class Clusters
        {
            public static Link GetClusters => new Link("Clusters", "api/management/V1/Clusters", null);
            public static Link GetCluster => new Link("Cluster", "api/management/V1/Clusters/{id}", null);
        }

        internal static class Status
        {
            /// <summary>
            /// The query string carries both placeholders, so a caller must fill in {type}
            /// and {id}.
            /// </summary>
            public static Link GetStatus => new Link("Status", "api/management/V1/status/?objectType={type}&token={id}", null);
            /// <summary>
            /// Keeps only the {type} query placeholder and has no token, so a caller fills in a
            /// single value.
            /// </summary>
            public static Link GetAllStatus => new Link("GetAllStatus", "api/management/V1/status/?objectType={type}", null);
        }

        /// <summary>
        /// GetParent takes the same objectType and token query as GetStatus, so both are filled
        /// from the same pair of values.
        /// </summary>
        internal static class Parent
        {
            public static Link GetParent => new Link("Parent", "api/management/V1/parent/?objectType={type}&token={id}", null);
        }

        /// <summary>
        /// Door sets have only a per-interface listing, with no collection or {id} item address.
        /// </summary>
        internal static class Doorset
        {
            public static Link GetDoorSet => new Link("Doorsets", "api/management/V1/interfaces/{parentid}/doorsets", null);
        }
        /// <summary>
        /// Alarm classes are served under the Alarm segment, which is what the AlarmClasses list
        /// reads for its Href.
        /// </summary>
        internal static class AlarmClasses
        {
            public static Link GetAlarmClasses => new Link("AlarmClasses", "api/management/V1/Alarm", null);
            public static Link GetAlarmClass => new Link("AlarmClass", "api/management/V1/Alarm/{id}", null);
        }

        internal static class Flags
        {
            public static Link GetFlags => new Link("Flags", "api/management/V1/Flags", null);
            public static Link GetFlag => new Link("Flag", "api/management/V1/Flags/{id}", null);
        }

        internal static class Timers
        {
            public static Link GetTimers => new Link("Timers", "api/management/V1/timers", null);
            public static Link GetTimer => new Link("Timer", "api/management/V1/timers/{id}", null);
        }

        internal static class Counters
        {
            public static Link GetCounters => new Link("Counters", "api/management/V1/counters", null);
            public static Link GetCounter => new Link("Counter", "api/management/V1/counters/{id}", null);
        }

        /// <summary>
        /// Banks add a per-device listing, and FloorPoint lists floor points under
        /// banks/{parentid}, giving a device, bank and floor point chain.
        /// </summary>
        internal static class Banks
        {
            public static Link GetBanks => new Link("Banks", "api/management/V1/Banks", null);
            public static Link GetBank => new Link("Bank", "api/management/V1/Banks/{id}", null);
            public static Link BanksByDeviceToken => new Link("Banks", "api/management/V1/accessdevices/{parentid}/banks", null);
        }

        internal static class FloorPoint
        {
            public static Link GetFloorPoints => new Link("FloorPoints", "api/management/V1/FloorPoints", null);
            public static Link GetFloorPoint => new Link("FloorPoint", "api/management/V1/FloorPoints/{id}", null);
            public static Link FloorPointsByBankToken => new Link("FloorPoints", "api/management/V1/banks/{parentid}/FloorPoints", null);
        }

        /// <summary>
        /// Both templates share the relation ExternalDevice, so only the address tells the
        /// collection from the item; ExternalPoints shares ExternalPoints the same way.
        /// </summary>
        internal static class ExternalDevices
        {
            public static Link GetExternalDevices => new Link("ExternalDevice", "api/management/V1/externaldevices", null);
            public static Link GetExternalDevice => new Link("ExternalDevice", "api/management/V1/externaldevices/{id}", null);
        }

        internal static class ExternalPoints
        {
            public static Link GetExternalPoints => new Link("ExternalPoints", "api/management/V1/externalpoints", null);
            public static Link GetExternalPoint => new Link("ExternalPoints", "api/management/V1/externalpoints/{id}", null);
        }

        /// <summary>
        /// All three templates use the relation WirelessHub; InterfacesByWirelessHubToken goes one
        /// level below the hubs listed here.
        /// </summary>
        internal static class WirelessHub
        {
            public static Link GetWirelessHubs => new Link("WirelessHub", "api/management/V1/WirelessHubs", null);

            public static Link GetWirelessHub => new Link("WirelessHub", "api/management/V1/WirelessHubs/{id}", null);
            public static Link WirelessHubByDeviceToken => new Link("WirelessHub", "api/management/V1/accessdevices/{parentid}/WirelessHubs", null);
        }
    }
}
