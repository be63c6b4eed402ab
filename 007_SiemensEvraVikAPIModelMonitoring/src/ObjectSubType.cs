namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// Positional values from ACCUnit = 0; Generic is 35 per the note, so ACCUnit_AP is 36 and
    /// AperioFLN is 40.
    /// </summary>
    public enum ObjectSubType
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
        SRI,
        DRI,
        ERI,
        OPM,
        IPM,
        SMI,
        IO8,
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
        Others,
        Generic,
        // EvraVik ObjectSubType is having Generic=35 Value as the last member.
        // Our adding more members is important, and adding the wrong member after 35,
        // would cause issues with EvraVik.
        ACCUnit_AP,
        /// <summary>
        /// Append only; inserting above this point renumbers every later member.
        /// </summary>
        DRIe,
        AperioBasicLock,
        Aperio_AH30,
        AperioFLN,
    }
}
