namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// Explicit numbers override declaration order: ConfigurationChange 0, Access 1, StateChange 2,
    /// Alarm 3, Generic 4, Service 5, SubscriptionEvent 6, StateRequest 7. There are no duplicates,
    /// but moving an assignment would create them.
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
        StateRequest
    }
}
