// Stand-in for the VX SDK's data classes (CPPCli can't be had here): events, situations, devices,
// users and data sources, with the members the driver reads and sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CPPCli
{
    public class Event
    {
        public enum AckStates
        {
            STATE_UNACK,
            STATE_ACK,
            STATE_AUTO_ACK,
            STATE_NO_ACK_NEEDED,
            Acknowledged = STATE_ACK
        }

        internal VxServer Server;

        internal DateTime Time;

        public string Id { get; internal set; }

        public string SituationType { get; internal set; }

        public string GeneratorDeviceId { get; internal set; }

        public string SourceDeviceId { get; internal set; }

        public List<KeyValuePair<string, string>> Properties { get; internal set; } = new List<KeyValuePair<string, string>>();

        public AckStates AckState { get; internal set; }

        public Results.Value Acknowledge() => Server.Acknowledge(this);
    }

    public class NewEvent
    {
        public string GeneratorDeviceId { get; set; }

        public string SituationType { get; set; }

        public string SourceDeviceId { get; set; }

        public DateTime Time { get; set; }

        public List<KeyValuePair<string, string>> Properties { get; set; }
    }

    public class Situation
    {
        internal bool IsAckNeeded;

        public string Name { get; internal set; }

        public string Type { get; internal set; }

        public string SourceDeviceId { get; internal set; }
    }

    public class NewSituation
    {
        public string Name { get; set; }

        public string Type { get; set; }

        public string SourceDeviceId { get; set; }

        public int Severity { get; set; }

        public bool IsAckNeeded { get; set; }

        public int AutoAcknowledge { get; set; }

        public bool ShouldAudiblyNotify { get; set; }

        public int AudibleLoopDelay { get; set; }

        public int AudiblePlayCount { get; set; }

        public bool ShouldExpandBanner { get; set; }

        public bool ShouldLog { get; set; }

        public bool ShouldNotify { get; set; }
    }

    public class Device
    {
        public enum Types
        {
            Camera,
            AccessController
        }

        public string Id { get; set; }

        public string Name { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        public string Vendor { get; set; }

        public string Model { get; set; }

        public string Version { get; set; }

        public Types Type { get; set; }
    }

    public class NewDevice
    {
        public string Name { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        public string Vendor { get; set; }

        public string Model { get; set; }

        public string Version { get; set; }

        public Device.Types Type { get; set; }

        public bool ShouldAutoCommission { get; set; }
    }

    public class User
    {
        public string Id { get; internal set; }

        public string Name { get; internal set; }

        public string EmployeeId { get; internal set; }
    }

    public class NewUser
    {
        public string Name { get; set; }

        public string Password { get; set; }

        public string EmployeeId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Domain { get; set; }

        public bool MustChangePassword { get; set; }
    }

    public class DataSource
    {
        public string Id { get; internal set; }

        public PtzController PTZController { get; internal set; }
    }

    public class PtzController
    {
        public List<Preset> Presets { get; internal set; }

        /// <summary>
        /// OK for one of this camera's presets.
        /// </summary>
        public Results.Value TriggerPreset(Preset preset)
        {
            return Presets.Any(x => x.Name == preset.Name) ? Results.Value.OK : Results.Value.FAIL;
        }
    }

    public class Preset
    {
        public string Name { get; internal set; }
    }
}
