/*
 * Message for a change in an object's state. It carries the same state, disabled, comms and
 * ApbAreaState values as State, but uses Message's times instead of TimeStamp.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class StateChangeMessage : Message
    {
        public string ObjectToken { get; set; }

        public ObjectType ObjectType { get; set; }

        public ObjectState State { get; set; }

        public ObjectStateType StateType { get; set; }

        public PointDisabledState PointDisabledState { get; set; }

        public CommsStatus CommsStatus { get; set; }

        public ApbAreaState ApbAreaState { get; set; }
    }
}
