/*
 * Point disabled state with explicit values: 0 unknown, 1 enabled, 2 disabled.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum PointDisabledState
    {
        PointDisabledStateUnknown = 0,
        PointEnabled = 1,
        PointDisabled = 2
    };
}
