namespace Siemens.EvraVik.API.Model.Identity
{
    /// <summary>
    /// Enum that represents the credential combination of a PIN mode value
    /// </summary>
    public enum ePinModeValue
    {
        /// <summary>
        /// Card only
        /// </summary>
        CardOnly = 0,

        /// <summary>
        /// Card and pin
        /// </summary>
        CardAndPin = 1,

        /// <summary>
        /// Pin only
        /// </summary>
        PinOnly = 2
    }
}
