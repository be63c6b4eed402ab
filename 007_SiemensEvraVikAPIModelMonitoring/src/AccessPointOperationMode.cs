/*
 * Operating modes of an access point, numbered in declaration order from AccCardOnly at 0 to
 * AccCardAndPinAccessIntrusion at 17, so an unset value reads as AccCardOnly.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum AccessPointOperationMode
    {
        AccCardOnly,
        AccCardAndPin,
        AccHVCardOnly,
        AccHVCardAndPin,
        AccVOCardOnly,
        AccVOCardAndPin,
        AccLiftController,
        AccArming,
        AccDRCardOnly,
        AccDRCardAndPin,
        AccDisabledMode,
        AccPinOnly,
        AccCardOrPin,
        AccCardPinArmDisarm,
        AccArmDisarmOnly,
        AccProgrammableAuthCardOnly,
        AccProgrammableAuthCardAndPin,
        AccCardAndPinAccessIntrusion
    }
}
