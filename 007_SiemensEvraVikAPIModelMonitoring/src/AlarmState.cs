namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// Implicit values 0 to 9; Active is the default. The names after System are aliases the driver
    /// reads for values EvraVik sends under the first six names.
    /// </summary>
    public enum AlarmState
    {
        Active,
        Actioned,
        Restored,
        TimedOff,
        Normal,
        Unknown,
        ClosedButNotReady,
        ClosedNotAcked,
        OpenedNotAcked,
        System,
        Init = Active,
        Opened = Actioned,
        Acknowledged = Actioned,
        Closed = Restored,
        Disabled = Restored
    }
}
