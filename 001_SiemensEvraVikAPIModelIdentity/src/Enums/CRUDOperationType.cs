namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    /// <summary>
    /// The enum for defining the database operations
    /// </summary>
    public enum CRUDOperationType
    {
        /// <summary>
        /// For inserting a record
        /// </summary>
        Add,

        /// <summary>
        /// For modifying a record
        /// </summary>
        Update,

        /// <summary>
        /// For deleting a record
        /// </summary>
        Delete
    }
}
