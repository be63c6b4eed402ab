using System;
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
    /// Class that represents the WorkGroup Details
    /// </summary>
    public class WorkGroup : IDisposable
    {
        #region Public Members

        #region Public Properties

        /// <summary>
        /// To retrieve workgroup name
        /// </summary>
        /// <value>Name of the Workgroup</value>
        public string Name { get; set; }

        /// <summary>
        /// To retrieve workgroup Token
        /// </summary>
        /// <value>Token of the Workgroup</value>
        public int Token { get; set; }

        /// <summary>
        /// Gets/Sets the workgroup type
        /// </summary>
        [DefaultValue(-1)]
        public WorkgroupType Type { get; set; }

        /// <summary>
        /// Gets/Sets the access rule list
        /// </summary>
        public IEnumerable<CardholderAccessRule> AccessPolicyRules { get; set; }
        #endregion

        /// <summary>
        /// Gets/Sets the clear card no property
        /// </summary>
        public bool ClearCardNo { get; set; }

        /// <summary>
        /// Gets/Sets the disable access control property
        /// </summary>
        public bool DisableAccessControl { get; set; }

        /// <summary>
        /// Gets/Sets the partition property
        /// </summary>
        public bool Partition { get; set; }

        /// <summary>
        /// Gets/Sets the primary contact address
        /// </summary>
        public string PrimaryContactAddress { get; set; }

        /// <summary>
        /// Gets/Sets the primary contact fax
        /// </summary>
        public string PrimaryContactFax { get; set; }

        /// <summary>
        /// Gets/Sets the primary contact mobile
        /// </summary>
        public string PrimaryContactMobile { get; set; }

        /// <summary>
        /// Gets/Sets the primary contact name
        /// </summary>
        public string PrimaryContactName { get; set; }

        /// <summary>
        /// Gets/Sets the primary contact phone
        /// </summary>
        public string PrimaryContactPhone { get; set; }

        /// <summary>
        /// Gets/Sets the primary contact title
        /// </summary>
        public string PrimaryContactTitle { get; set; }

        /// <summary>
        /// Gets/Sets the secondary contact address
        /// </summary>
        public string SecondaryContactAddress { get; set; }

        /// <summary>
        /// Gets/Sets the secondary contact fax
        /// </summary>
        public string SecondaryContactFax { get; set; }

        /// <summary>
        /// Gets/Sets the secondary contact mobile
        /// </summary>
        public string SecondaryContactMobile { get; set; }

        /// <summary>
        /// Gets/Sets the secondary contact name
        /// </summary>
        public string SecondaryContactName { get; set; }

        /// <summary>
        /// Gets/Sets the secondary contact phone
        /// </summary>
        public string SecondaryContactPhone { get; set; }

        /// <summary>
        /// Gets/Sets the secondary contact title
        /// </summary>
        public string SecondaryContactTitle { get; set; }

        /// <summary>
        /// Gets/Sets the void property
        /// </summary>
        public bool Void { get; set; }

        /// <summary>
        /// Gets/Sets the smart card profile id
        /// </summary>
        public string SmartCardProfileId { get; set; }
        /// <summary>
        /// Gets/Sets the card range of the udf.
        /// </summary>
        public string CardRange { get; set; }
        #endregion

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) takes the clearing path. The class has no finalizer, so
            // SuppressFinalize only matters to a subclass that declares one.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // A call with false returns at once, so only an explicit Dispose does any work.
            if (!disposing)
            {
                return;
            }

            // Only Name is cleared. Token, Type, the flags, every primary and secondary contact
            // string, SmartCardProfileId, CardRange and AccessPolicyRules all keep their values
            // after Dispose. Code that expects disposal to drop contact details will still find
            // them here. No disposed flag is kept, so the object remains usable.
            Name = null;
        }
    }
}
