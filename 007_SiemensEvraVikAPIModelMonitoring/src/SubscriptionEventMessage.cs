/*
 * Message reporting a subscribed value for an object: an integer ValueState and its
 * SubscribedValueType.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class SubscriptionEventMessage : Message
    {
        public string ObjectToken { get; set; }

        public ObjectType ObjectType { get; set; }

        public int ValueState { get; set; }

        public SubscribedValueType ValueStateType { get; set; }
    }
}
