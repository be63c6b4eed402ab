using Dranetia.EvraVik.Common.Utilities;

namespace Dranetia.EvraVik.Server.SDKDriver
{
    /// <summary>
    /// Decides routing: Event and Alarm go to EventNotifier, Status to EventStatusNotifier.
    /// </summary>
    public enum DranetiaDataType
    {
        Event,
        Alarm,
        Status
    }
}
