/*
 * Enumerates access rule types with implicit values 0 to 12 in declaration order, each tagged
 * EnumMember for data-contract serialization.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    #region using directives

    #endregion

    /// <summary>
    /// Enum to represent access rule
    /// </summary>
    public enum AccessRuleType
    {
        /// <summary>
        /// Unknown takes 0, the default of any unset field; inserting or reordering members shifts
        /// every later value.
        /// </summary>
        [EnumMember]
        Unknown,
        [EnumMember]
        AccessPointGroup,
        [EnumMember]
        AccessPoint,
        [EnumMember]
        AccessLevel,
        [EnumMember]
        AccessGroup, 
        [EnumMember]
        ExternalAreaPointGroup, 
        [EnumMember]
        ExternalAreaPoint, 
        [EnumMember]
        FloorPointGroup, 
        [EnumMember]
        FloorPoint, 
        [EnumMember]
        IntrusionAreaPointGroup, 
        [EnumMember]
        IntrusionAreaPoint, 
        [EnumMember]
        OfflineAccessGroup, 
        [EnumMember]
        VenueBooking,
    }
}
