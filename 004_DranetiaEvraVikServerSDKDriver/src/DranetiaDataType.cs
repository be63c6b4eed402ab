/*
 * Names three data kinds; each of the last three names aliases one of them.
 */
using Dranetia.EvraVik.Common.Utilities;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    public enum DranetiaDataType
    {
        Event,
        Alarm,
        Status,
        Logical_Alarm = Event,
        Access_Alarm = Alarm,
        Access_Alarm_Info = Status
    }
}
