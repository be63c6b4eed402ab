/*
 * Antipassback modes an area can have, from HardAntiPassbackArea at 0 to NoAntiPassbackArea at 4.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum AntipassbackMode
    {
        HardAntiPassbackArea,
        SoftAntiPassbackArea,
        FailSoftAntiPassbackArea,
        TimedReEntryArea,
        NoAntiPassbackArea
    }
}
