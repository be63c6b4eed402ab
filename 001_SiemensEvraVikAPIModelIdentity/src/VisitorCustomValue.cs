/*
 * Extra visitor data: company, profile, reason and contact strings, a set of optional date values,
 * and entry and role flags.
 */
using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class VisitorCustomValue
    {        
        public string Company { get; set; }

        public string Profile { get; set; }

        public string Reason { get; set; }
              
        public string License { get; set; }

        public string Email { get; set; }

        public string RestrictedUser { get; set; }
        
        public string CompanyCode { get; set; }
       
        /// <summary>
        /// Each date here is nullable, so null means not set, while the bool flags below start
        /// false.
        /// </summary>
        public DateTime? DurationEntry { get; set; }
        
        public DateTime? DurationEquipment { get; set; }
        
        public DateTime? DurationEntrainmentTools { get; set; }

        public DateTime? ValidityApprentice { get; set; }

        public DateTime? ValidityPeriodIdCard { get; set; }

        public bool EntryMonSat { get; set; }

        public bool EntryInclSun { get; set; }

        public bool ItEquipment { get; set; }

        public bool EntrainmentTools { get; set; }

        public bool TopManagement { get; set; }

        public bool Apprentice { get; set; }
    }
}
