/*
 * Interface kinds numbered from Unknown at 0 to AperioBasicLock at 23; shared names have other
 * numbers in ObjectSubType, where SRI is 13 rather than 1.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum InterfaceType
    {
        Unknown,
        SRI,
        DRI,
        ERI,
        OPM,
        IPM,
        SMI,
        EIO,
        CX8,
        CX23,
        NT8,
        NT8LC,
        NT161,
        NT182,
        NT190,
        DC12,
        DC22,
        GrantaCotag,
        GrantaSwipe,
        GrantaIO,
        GrantaBackboard,
        IAT,
        DRIe,
        AperioBasicLock,
    }
}
