namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// Explicit numbers override declaration order: ConfigurationChange 0, Access 1, StateChange 2,
    /// Alarm 3, Generic 4, Service 5, SubscriptionEvent 6, StateRequest 7, Audit 8. Action and Status
    /// are aliases of ConfigurationChange and StateChange; moving an assignment would create other
    /// duplicates.
    /// </summary>
    public enum MessageType
    {
        Generic = 4,
        ConfigurationChange = 0,
        Access,
        StateChange,
        Alarm,
        Service = 5,
        SubscriptionEvent,
        StateRequest,
        Audit,
        Action = ConfigurationChange,
        Status = StateChange
    }
}
