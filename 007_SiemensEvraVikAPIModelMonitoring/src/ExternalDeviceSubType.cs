/*
 * External device subtypes; UnKnown is 0, the default.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum ExternalDeviceSubType
    {
        UnKnown = 0,
        Salto,
        Door,
        Locker,
        FreeAssignmentLocker
    }
}
