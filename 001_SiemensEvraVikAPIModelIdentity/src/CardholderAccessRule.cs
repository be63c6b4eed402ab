/*
 * Describes one access rule held by a cardholder, venue or access level: the target object's token
 * and name, plus the rule's token, type, schedule, optional date window and mode ids.
 */
using Siemens.EvraVik.API.Model.Identity.Enums;
using System;
using System.ComponentModel;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class CardholderAccessRule
    {
        public string ObjectToken { get; set; }

        public string ObjectName { get; set; }

        public string RuleToken { get; set; }

        /// <summary>
        /// DefaultValue(-1) is metadata and assigns nothing: RuleType starts at its enum zero, the
        /// nullables at null and Side at 0.
        /// </summary>
        [DefaultValue(-1)]
         public AccessRuleType RuleType { get; set; }

        public string TimeScheduleToken { get; set; }

        [DefaultValue(-1)]
         public DateTime? StartDate { get; set; }

        [DefaultValue(-1)]
         public DateTime? EndDate { get; set; }

        [DefaultValue(-1)]
         public int? ArmingRightsId { get; set; }
        
        [DefaultValue(-1)]
         public int? ControlModeId { get; set; }

        [DefaultValue(false)]
         public bool IsFavourite { get; set; }

        
        [DefaultValue(-1)]
         public int Side { get; set; }
    }
}
