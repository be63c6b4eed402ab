using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    /// <summary>
    /// Enum for Elevator Roles
    /// </summary>
    public enum ElevatorRoleEnum
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// Caretaker
        /// </summary>
        Caretaker = 1,

        /// <summary>
        /// Technician
        /// </summary>
        Technician = 2
    }
}
