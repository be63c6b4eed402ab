/*
 * Output point modes: OutputSinglePulse 0, OutputDelay 1, OutputToggle 2.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum OutputPointOperationMode
    {
        OutputSinglePulse,
        OutputDelay,
        OutputToggle
    }
}
