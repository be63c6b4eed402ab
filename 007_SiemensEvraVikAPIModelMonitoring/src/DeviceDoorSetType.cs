/*
 * Door-set layouts for device hardware, numbered from Unknown at 0 to
 * eDRIe_TS_0Single_1Dual_Wiegand at 30. Most names end with a single count and a dual count. In
 * the ERI layouts the single count drops by two as the dual count rises by one, from 8 and 0 down
 * to 0 and 4.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public enum DeviceDoorSetType
    {
        Unknown = 0,
        SRI_1Single_0Dual,
        DRI_2Single_0Dual,
        DRI_0Single_1Dual,
        ERI_8Single_0Dual,
        ERI_6Single_1Dual,
        ERI_4Single_2Dual,
        ERI_2Single_3Dual,
        ERI_0Single_4Dual,
        ALL_0Single_0Dual,
        CX8_1Single_0Dual,
        CX23_1Single_0Dual,
        NT8_1Single_0Dual,
        NT8_0Single_1Dual,
        DRI_TS_2Single_0Dual,
        DRI_TS_0Single_1Dual,
        DC12_0Single_1Dual,
        DC22_0Single_1Dual,
        IAT010_StandAlone,
        IAT010_Linked,
        STANDALONE_DET,
        LINKED_DET,
        eDRIe_0Single_1Dual,
        eDRIe_2Single_0Dual,
        eDRIe_TS_0Single_1Dual,
        eDRIe_TS_2Single_0Dual,
        APERIO_BASIC_1Single_0Dual,
        eDRIe_0Single_1Dual_Wiegand,
        eDRIe_2Single_0Dual_Wiegand,
        eDRIe_TS_2Single_0Dual_Wiegand,
        eDRIe_TS_0Single_1Dual_Wiegand
    }
}
