/*
 * Object state; Alarm is 0, so an unset value reads as Alarm, not Normal.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum ObjectStateType
    {
        Alarm,
        Normal
    }
}
