using System;
using System.Collections.Generic;
using Siemens.EvraVik.API.Model.Monitoring;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    /// <summary>
    /// Event structure for pass Access Alarms
    /// </summary>
    public class EvraVikAccessAlarm : EventArgs
    {
        /// <summary>
        /// Fields below are plain public fields filled by the creator; nothing here validates or
        /// defaults them.
        /// </summary>
        public string AccessControlPointId;
        public String AlarmId;
        public String Location;
        public int Priority;
        public AlarmClass AlarmClass;
        public DranetiaDataType DataType;
        public string AccessUserId, BadgeNumber;
        /// <summary>
        /// Arming state of the alarm.
        /// </summary>
        public AlarmState AlarmState { get; set; }

        /// <summary>
        /// Description/name of the alarm.
        /// </summary>
        public string Description { get; set; }

        
        public DateTime TimestampACSLocal { get; set; }
        /// <summary>
        /// Stays at -1 when no event id was assigned, so -1 marks an absent id.
        /// </summary>
        public int EventId = -1;
        public Dictionary<string, string> Parameters;
        
    }

    /// <summary>
    /// Pairs an alarm type key with its display name; both may be null when not set.
    /// </summary>
    public class AlarmClass
    {
        public string AlarmTypeKey, AlarmTypeName;
    }
}
