using System.Xml.Serialization;

namespace Siemens.EvraVik.API.Model.Identity
{

    using WebApi.Hal;
    /// <summary>
    /// Class that represents WorkGroup Participants
    /// </summary>
    public class WorkGroupParticipants : Base
    {
        #region Public Members
        /// <summary>
        /// Workgroup Id
        /// </summary>
        public int Id
        {
            // Id is a plain auto-property and reads 0 until assigned.
            get;
            set;
        }

        #endregion
    }
}
