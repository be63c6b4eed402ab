/*
 * Five enumerations for intrusion arming scope and control mode, monthly recurrence position,
 * weekday selection and workgroup category, every value tagged EnumMember so data-contract
 * serialization handles it by member name.
 */
using System.Runtime.Serialization;


namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    /// <summary>
    /// EntireArea takes 0 and each RoomN takes N, so Room3 is 3.
    /// </summary>
    public enum IntrusionArmingRights
    {
        [EnumMember]
        EntireArea,
        [EnumMember]
        Room1,
        [EnumMember]
        Room2,
        [EnumMember]
        Room3,
        [EnumMember]
        Room4,
        [EnumMember]
        Room5,
        [EnumMember]
        Room6,
        [EnumMember]
        Room7,
        [EnumMember]
        Room8
    }

    public enum IntrusionControlMode
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        SecureAndUnsecure,
        [EnumMember]
        SecureOnly,
        [EnumMember]
        UnsecureOnly
    }

    /// <summary>
    /// Unknown at 0 means a default field reads as Unknown; First through Last then run 1 to 5.
    /// </summary>
    public enum MonthlyOccurrence
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        First,
        [EnumMember]
        Second,
        [EnumMember]
        Third,
        [EnumMember]
        Forth,
        [EnumMember]
        Last
    }

    /// <summary>
    /// Sunday is 4 and Saturday 10, so a System.DayOfWeek value (Sunday 0) cast straight to this
    /// type lands on the wrong member.
    /// </summary>
    public enum WeekDays
    {
        [EnumMember]
        Unknown = 0,
        [EnumMember]
        DayMember,
        [EnumMember]
        Weekday,
        [EnumMember]
        WeekendDay,
        [EnumMember]
        Sunday,
        [EnumMember]
        Monday,
        [EnumMember]
        Tuesday,
        [EnumMember]
        Wednesday,
        [EnumMember]
        Thursday,
        [EnumMember]
        Friday,
        [EnumMember]
        Saturday
    }

    public enum WorkgroupType
    {
        [EnumMember]
        Department = 0,
        [EnumMember]
        Contractor,
        [EnumMember]
        Others,
        [EnumMember]
        Visitor
    }
}
