/*
 * Groups three ObjectState values for an area: a four-eyes state, a work group capacity state and
 * a general state.
 */
using Siemens.EvraVik.API.Model.Monitoring.Resources;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class ApbAreaState
    {
        public ObjectState FourEyesState { get; set; }

        public ObjectState WorkGroupCapacityState { get; set; }

        public ObjectState GeneralApbAreaState { get; set; }
    }
}
