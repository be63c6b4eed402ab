/*
 * Commands for sirens, points, access points, intrusion areas, flags and floors, numbered from 0
 * upward in declaration order.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Values are sequential, not bit masks, so the flags analysis warning is suppressed.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Flags attribute not required")]
    public enum AccessCommand
    {
        SirenOn,
        SirenOff,
        InputDisable,
        InputEnable,
        InputReturn,
        InputCancelPA,
        OutputReturn,
        OutputCancelPA,
        OutputLock,
        OutputUnlock,
        OutputAllowAccess,
        Toggle,
        SlowPulse,
        FastPulse,
        SinglePulse,
        AccessPointDisable,
        AccessPointEnable,
        AccessPointReturn,
        AccessPointCancelPA,
        AccessPointLock,
        AccessPointUnlock,
        AccessPointAllowAccess,
        ModeCardOnly,
        ModeCardPIN,
        ModeHVCardOnly,
        ModeHVCardPIN,
        ModeVOCardOnly,
        ModeVOCardPIN,
        ModeDRCardOnly,
        ModeDRCardPIN,
        ModeDisabled,
        ModeRestore,
        BlockDoor,
        UnblockDoor,
        RestoreTamper,
        BuzzerOn,
        BuzzerOff,
        IntrusionArm,
        IntrusionClearAlarms,
        IntrusionDisArm,
        IntrusionForceArm,
        IntrusionForcePartArm,
        IntrusionIsolatePoint,
        IntrusionPartArm,
        /// <summary>
        /// Fixed at 45, so no member holds 44, and FlagSetTrue through FloorCancelPA run from 46 to
        /// 52.
        /// </summary>
        IntrusionPartArmB= 45,
        FlagSetTrue,
        FlagSetFalse,
        AntipassbackAreaResetCount,
        FloorSecure,
        FloorUnsecure,
        FloorReturn,
        FloorCancelPA,
        /// <summary>
        /// These are aliases. AccessPointActivation and AccessPointDeactivation equal
        /// AccessPointLock (19) and AccessPointUnlock (20), and the two SetOutputPoint names equal
        /// OutputLock (8) and OutputUnlock (9).
        /// </summary>
        AccessPointActivation = AccessPointLock,
        AccessPointDeactivation = AccessPointUnlock,
        SetOutputPointInactive = OutputLock,
        SetOutputPointActive = OutputUnlock
    }
}
