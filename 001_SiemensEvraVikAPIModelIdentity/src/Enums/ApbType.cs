using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity.Enums
{
    /// <summary>
    /// This enum is for anti-passback actions, either add, remove, to forgive anti-passback or to enable default anti-passback(that is double use)/
    /// </summary>
    public enum ApbType
    {
        /// <summary>
        /// This enum is for add any particular cardholder to anti-passback for example for including him to restricted area.
        /// </summary>
        Add,

        /// <summary>
        /// This enum is for remove any particular cardholder to anti-passback for example for exclusion of any person in any restricted area.
        /// </summary>
        Remove,

        /// <summary>
        /// This enum is for forgive any particular cardholder to anti-passback for example for any specific cardholder should not apply anti-passback for example Manager etc.
        /// </summary>
        Forgive
    }
}
