namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// Values are positional: InputPoint is 0 and Generic is 17. New members may only be appended
    /// after Generic, so ACCBus is 18 and the last member is 40.
    /// </summary>
    public enum MessageSubType
    {
        //ConfigurationChange, Access, StateChange, Alarm and Service
        InputPoint,
        OutputPoint,
        AccessPoint,
        FloorPoint,
        Creation,
        Modification,
        Deletion,
        BusStatus,
        UnitStatus,
        DeviceStatus,
        InputPointStatus,
        OutputPointStatus,
        AccessPointStatus,
        AntipassbackAreaPointStatus,
        IntrusionAreaStatus,
        FlagStatus,
        FloorPointStatus,
        Generic,
        // EvraVik MessageSubType is having Generic=17 Value as the last member.
        // Our adding more members is important, and adding the wrong member after 17,
        // would cause issues with EvraVik.
        ACCBus,
        /// <summary>
        /// Inserting anything above this point renumbers every member that follows.
        /// </summary>
        DialupBus,
        CerPassBus,
        ACCFLN,
        NTFLN,
        CerPassFLN,
        EntroFLN,
        GrantaFLN,
        IntrusionArea,
        SintonyIntrusionArea,
        SPCIntrusionArea,
        AntipassbackAreaCounterValue,
        AntipassbackAreaModeValue,
        FlagGeneric,
        CounterGeneric,
        TimerGeneric,
        Others,
        //StateRequest
        Alive,
        EvravikServiceCommunicationLost,
        EvravikServiceCommunicationRestored,
        ObjectAdded,
        ObjectModified,
        ObjectDeleted
    }
}
