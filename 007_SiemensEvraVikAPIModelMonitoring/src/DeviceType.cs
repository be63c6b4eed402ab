/*
 * Access device models numbered from ACCUnit at 0 to ACCUnit_AP at 13; ObjectSubType gives
 * ACCUnit_AP 36 instead.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum DeviceType
    {
        ACCUnit,
        CCZ3124,
        CCZ3128,
        CCZ3134,
        CCZ3138,
        CCZ3330,
        ACCUnit_4,
        ACCUnit_8,
        ACCUnit_16,
        ACCUnit_32,
        ACCUnit_Lite,
        ACCUnit_G2,
        ACCUnit_Granta,
        ACCUnit_AP,
    }
}
