namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    /// <summary>
    /// Enum that represents the Cardholder Status
    /// </summary>
    public enum CardholderStatus
    {
        /// <summary>
        /// Value to be returned when the Status is not applicable
        /// </summary>
        None = 0,

        /// <summary>
        /// Value to be returned when the Cardholder is Valid
        /// </summary>
        Valid = 61,

        /// <summary>
        /// Value to be returned when the Cardholder is Void
        /// </summary>
        Void = 62,

        /// <summary>
        /// Value to be returned when the Cardholder is Expired
        /// </summary>
        Expired = 63,

        /// <summary>
        /// Value to be returned when the Cardholder is before StartDate
        /// </summary>
        BeforeStartDate = 64,

        /// <summary>
        /// Value to be returned when the Cardholder's workgroup is void
        /// </summary>
        WorkGroupVoid = 65
    }
}
