// Stand-in for Dranetia.AccessControlIPC's ACS types: the doors, alarms, users, icons and system
// passed between the driver's ACSServer and the IPC client, with the members ACSServer uses.
using System.Collections.Generic;

namespace Dranetia.AccessControlIPC.ACSTypes
{
    public enum ACSAlarmState
    {
        Set,
        Acknowledged,
        Clear
    }

    public enum ACSAccessPointStatus
    {
        Closed,
        Open,
        Locked,
        Unlocked,
        Held,
        ForcedOpen,
        Disabled,
        Error
    }

    public enum AccessPointDevice
    {
        Unknown
    }

    public enum ACSSystemStatus
    {
        Normal
    }

    public class ACSAlarm
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public ACSAlarmState State { get; set; }

        public bool Controllable { get; set; }

        public List<string> AssociatedCameras { get; set; }
    }

    public class ACSAccessPoint
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public AccessPointDevice DeviceType { get; set; }

        public ACSAccessPointStatus Status { get; set; }

        public List<string> AssociatedCameras { get; set; }
    }

    public class ACSIcon
    {
        public string Id { get; set; }

        public string State { get; set; }

        public byte[] IconImage { get; set; }
    }

    public class ACSSystem
    {
        public string Manufacturer { get; set; }

        public string ProductName { get; set; }

        public string Description { get; set; }

        public ACSSystemStatus Status { get; set; }

        public bool SupportsSetStatus { get; set; }
    }

    public class ACSUser
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
