namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// Implicit values 0 to 5; Unknown is the last member, not the default.
    /// </summary>
    public enum AlarmState
    {
        Active,
        Actioned,
        Restored,
        TimedOff,
        Normal,
        Unknown
    }
}
