using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    /// <summary>
    /// Enum is declared to store EvraVik Application IDs
    /// </summary>
    public enum ApplicationType
    {
        /// <summary>
        /// Application type None
        /// </summary>
        None = 0,

        /// <summary>
        /// Application type Cardholder
        /// </summary>
        Cardholder = 2,

        /// <summary>
        /// Application type Visitor
        /// </summary>
        Visitor = 4,

        /// <summary>
        /// Application type AccessLevel
        /// </summary>
        AccessLevel = 11
    }
}
