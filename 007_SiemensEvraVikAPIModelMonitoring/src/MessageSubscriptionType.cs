/*
 * Kinds of subscribed message: Event is 0, Alarm 1, SubscriptionEvent 2.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum MessageSubscriptionType
    {
        Event,
        Alarm,
        SubscriptionEvent
    }
}
