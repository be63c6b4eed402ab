/*
 * One card credential: its number, PIN, validity window, profile, facility and technology codes,
 * revision, and the void and PIN-error flags.
 */
using Siemens.EvraVik.API.Model.Identity;
using System;
using System.ComponentModel;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class CardholderCredential
    {
        public bool Void { get; set; }

        public string CardNumber { get; set; }

        public DateTime EndDate { get; set; }

        public string Pin { get; set; }

        [DefaultValue(0)]
        public short RevisionNumber { get; set; }

        public bool PinErrorDisabled { get; set; }

        [DefaultValue(-1)]
        public int ProfileId { get; set; }

        public string ProfileName { get; set; }

        public DateTime StartDate { get; set; }

        [DefaultValue(-1)]
        public int FacilityCode { get; set; }

        [DefaultValue(-1)]
        public int CardTechnologyCode { get; set; }

        [DefaultValue(-1)]
        public int PinDigit { get; set; }

        /// <summary>
        /// Of the -1 defaults, only PinMode really starts at -1, through its initializer;
        /// DefaultValue itself assigns nothing, so ProfileId, FacilityCode, CardTechnologyCode and
        /// PinDigit start at 0.
        /// </summary>
        [DefaultValue(-1)]
        public int PinMode { get; set; } = -1;
    }
}
