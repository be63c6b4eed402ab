/*
 * Snapshot of one object's state at TimeStamp: its token and type, state and state type, disabled
 * and comms status, and the ApbAreaState group, with description and location text.
 */
using System;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class State
    {        
        public string Description { get; set; }

        public string Location { get; set; }

        public string ObjectToken { get; set; }

        public ObjectState ObjectState { get; set; }

        public ObjectStateType StateType { get; set; }

        public DateTime TimeStamp { get; set; }

        public ObjectType Type { get; set; }

        public PointDisabledState PointDisabledState { get; set; }

        public CommsStatus CommsStatus { get; set; }

        public ApbAreaState ApbAreaState { get; set; }
    }
}
