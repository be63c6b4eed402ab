/*
 * Timer modes; UnknownTimer is 0, so an unset value reads as UnknownTimer.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum TimerMode
    {
        UnknownTimer,
        OnDelayTimer,
        RetentiveOnDelayTimer,
        PeriodicTimer
    }
}
