using System.Diagnostics.CodeAnalysis;

namespace Siemens.EvraVik.API.Model.Identity
{
    /// <summary>
    /// Enum that represents the type of a PIN mode
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum ePINModeType
    {
        /// <summary>
        /// No mode
        /// </summary>
        None = 0,

        /// <summary>
        /// Card mode
        /// </summary>
        Card = 1,

        /// <summary>
        /// Pin mode
        /// </summary>
        Pin = 2,

        /// <summary>
        /// Biometric mode
        /// </summary>
        Biometric = 4,

        /// <summary>
        /// External mode
        /// </summary>
        External = 8
    }
}
