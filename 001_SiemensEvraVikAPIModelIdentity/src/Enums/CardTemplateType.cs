using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    #region using directives

    #endregion

    /// <summary>
    /// Enum to represent card template type
    /// </summary>
    public enum CardTemplateType
    {
        /// <summary>
        /// The values are implicit: All is 0, EvraVik is 1 and Nexus is 2. Keep this order.
        /// </summary>
        [EnumMember]
        All,
        [EnumMember]
        EvraVik,
        [EnumMember]
        Nexus
    }
}
