using System.Collections.Generic;
using System.ComponentModel;
using Siemens.EvraVik.API.Model.Identity.Enums;
using System.Diagnostics.CodeAnalysis;
namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives


    using WebApi.Hal;
    #endregion

    /// <summary>
    /// Class that represents the Cardholder WorkGroup Details
    /// </summary>
    public class CardholderWorkGroupAccessRule
    {
        #region Public Members

        /// <summary>
        /// Gets/Sets the workgroup id
        /// </summary>
        [DefaultValue(0)]
        public int WorkGroupId { get; set; }

        /// <summary>
        /// Gets/Sets the workgroup name
        /// </summary>
        public string WorkGroupName { get; set; }

        /// <summary>
        /// Gets/Sets the access point list
        /// </summary>
        public IEnumerable<CardholderAccessRule> AccessPolicyRules { get; set; }
        #endregion PublicMembers
    }
}
