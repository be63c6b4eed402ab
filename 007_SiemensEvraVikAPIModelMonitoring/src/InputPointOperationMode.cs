/*
 * Operating modes of an input point, numbered in declaration order from InputPassback at 0 to
 * InputTurnstileDC at 20; inserting a member anywhere but the end renumbers every member after it.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum InputPointOperationMode
    {
        InputPassback,
        InputPassbackNoMessage,
        InputDCDualTimer,
        InputDCSensor,
        InputAlarmNormal,
        InputReportDisable,
        InputFireStair,
        InputPIR,
        InputDisabled,
        InputDCAutoPreAlarm,
        InputDCManualPreAlarm,
        InputPassbackReport,
        InputPassbackNoReport,
        InputElevatorInputMode,
        InputNormalOnlyMode,
        InputAlarmOnlyMode,
        InputIAEntryExit,
        InputIANoSealCheck,
        InputIAInstantaneous,
        InputIAHandOver,
        InputTurnstileDC
    }
}
