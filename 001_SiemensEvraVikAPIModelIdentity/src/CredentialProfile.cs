/*
 * Holds a credential profile whose PIN modes live in a list, next to a map that keys each External
 * mode's ContractName to its usage flag. Setting PinMode rebuilds both the list and the map.
 * Reading PinMode copies the stored flags back onto the External modes. PINModeValue folds the
 * IsUsed flags of the Card and Pin modes into one card/PIN combination, and setting it writes a
 * combination back onto those flags. ForBioscrypt and ForSaltoSystem read fixed keys from the same
 * map, so they become true only through an External mode carrying that ContractName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using Siemens.EvraVik.API.Model.Identity.Enums;
namespace Siemens.EvraVik.API.Model.Identity
{
    #region using directives

    #endregion
    /// <summary>
    /// CredentialProfile class
    /// </summary>
    public class CredentialProfile
    {
        /// <summary>
        /// Backing list for PinMode; it starts empty, so reading PinMode before any set returns an
        /// empty array and PINModeValue returns null.
        /// </summary>
        private List<PINMode> mPinModes = new List<PINMode>();
        /// <summary>
        /// Keyed by the ContractName of each External mode, holding that mode's IsUsed value as it
        /// was when PinMode was last set.
        /// </summary>
        private Dictionary<string, Object> DynamicProperties = new Dictionary<string, object>();

        /// <summary>
        /// Gets/Sets the Credential Profile token
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// Gets/Sets the Credential Profile name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets/Sets the number of pin digits
        /// </summary>
        [DefaultValue(-1)]
        public Int32 PINDigits { get; set; }

        /// <summary>
        ///  Gets/Sets the number of card number digits
        /// </summary>
        [DefaultValue(-1)]
        public Int32 CardNumberDigits { get; set; }

        /// <summary>
        ///  Gets the property to identify if this is a base or private credential profile
        /// </summary>
        public bool IsBase { get; set; }

        /// <summary>
        ///  Get and Set the Card Technology System Name
        /// </summary>
        public string CardTechnology { get; set; }

        /// <summary>
        ///  Gets the PIN modes
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public PINMode[] PinMode
        {
            get
            {
                // Only External modes are refreshed here; Card, Pin, Biometric and None modes keep
                // whatever IsUsed they already carry.
                foreach (PINMode pm1 in mPinModes.Where(e => e.Type == ePINModeType.External))
                {
                    if (DynamicProperties.ContainsKey(pm1.ContractName))
                    {
                        // Overwrites the mode's IsUsed with the value captured at set time, so a
                        // change made directly on an External mode object is replaced on the next
                        // read.
                        pm1.IsUsed = Convert.ToBoolean(DynamicProperties[pm1.ContractName], CultureInfo.InvariantCulture);
                    }
                }

                // A new array is returned on each read, but it holds the same PINMode objects as
                // the list, so setting IsUsed on an element changes the stored mode.
                return mPinModes.ToArray();
            }
            set
            {
                mPinModes = value.ToList();
                // Cleared before refilling, so no ContractName from an earlier set survives into
                // the new map.
                DynamicProperties.Clear();

                foreach (PINMode pm1 in mPinModes.Where(e => e.Type == ePINModeType.External))
                {
                    // Add throws if two External modes in the assigned array share a ContractName.
                    DynamicProperties.Add(pm1.ContractName, pm1.IsUsed);
                }
            }
        }

        /// <summary>
        /// Gets or sets PINMode
        /// </summary>
        public PinModeValue PINModeValue
        {
            get
            {
                if (PinMode == null) return null;

                var lCardCredentialExist = false;
                var lPinCredentialExist = false;

                // Every mode is scanned; any used Card mode turns the card flag on, and any used
                // Pin mode turns the PIN flag on through the ref argument.
                lCardCredentialExist = SetCardAndPinExist(lCardCredentialExist, ref lPinCredentialExist);
                
                // Example: a used Card mode and an unused Pin mode give CardOnly with text CARD;
                // when neither is used the result is null.
                return SetCredentialMode(lCardCredentialExist, lPinCredentialExist);
            }

            set
            {
                var lPinCredentialExist = false;
                
                // The card flag comes back as the return value and the PIN flag through the ref
                // argument; both start false.
                var lCardCredentialExist = SetCardCredentialPinCredential(value, false, ref lPinCredentialExist);

                // Both flags must be worked out before this step, because it writes them onto
                // every Card-type and Pin-type mode at once.
                ConfigureUsedCredentialPin(lCardCredentialExist, lPinCredentialExist);
            }
        }

        /// <summary>
        /// CardAndPin sets both flags, CardOnly sets only the card flag and PinOnly only the PIN
        /// flag; any other value leaves the passed-in flags unchanged.
        /// </summary>
        private static bool SetCardCredentialPinCredential(PinModeValue value, bool lCardCredentialExist, ref bool lPinCredentialExist)
        {
            switch (value.Type)
            {
                case ePinModeValue.CardAndPin:
                    lCardCredentialExist = true;
                    lPinCredentialExist = true;
                    break;
                case ePinModeValue.CardOnly:
                    lCardCredentialExist = true;
                    break;

                case ePinModeValue.PinOnly:
                    lPinCredentialExist = true;
                    break;
            }
            return lCardCredentialExist;
        }

        private void ConfigureUsedCredentialPin(bool lCardCredentialExist, bool lPinCredentialExist)
        {
            // Biometric, External and None modes are skipped, so setting PINModeValue never alters
            // their IsUsed.
            foreach (PINMode pin in PinMode)
            {
                if (pin.Type == ePINModeType.Card)
                {
                    pin.IsUsed = lCardCredentialExist;
                }
                else if (pin.Type == ePINModeType.Pin)
                {
                    pin.IsUsed= lPinCredentialExist;
                }
            }
        }

        /// <summary>
        /// Reverses the mapping above: the card flag is checked first, so both flags give
        /// CardAndPin, PIN alone gives PinOnly with text PIN AS CARD, and neither gives null.
        /// </summary>
        private static PinModeValue SetCredentialMode(bool lCardCredentialExist, bool lPinCredentialExist)
        {
            PinModeValue lResult = null;
            if (lCardCredentialExist)
            {
                lResult = lPinCredentialExist ? new PinModeValue(ePinModeValue.CardAndPin, "CARD AND PIN") :  new PinModeValue(ePinModeValue.CardOnly, "CARD");
            }
            else if (lPinCredentialExist)
            {
                lResult = new PinModeValue(ePinModeValue.PinOnly, "PIN AS CARD");
            }
            return lResult;
        }
        /// <summary>
        /// Flags only ever switch on here, so several used Card modes still give a single true.
        /// </summary>
        private bool SetCardAndPinExist(bool lCardCredentialExist, ref bool lPinCredentialExist)
        {
            foreach (PINMode pm in PinMode)
            {
                if (IsUsedCardMode(pm))
                {
                    lCardCredentialExist = true;
                }
                else if (IsUsedPinMode(pm))
                {
                    lPinCredentialExist = true;
                }
            }
            return lCardCredentialExist;
        }

        private static bool IsUsedPinMode(PINMode mode)
        {
            return mode.Type == ePINModeType.Pin && mode.IsUsed;
        }

        private static bool IsUsedCardMode(PINMode mode)
        {
            return mode.Type == ePINModeType.Card && mode.IsUsed;
        }

        /// <summary>
        /// Gets the Parameter to identify if this profile is associated with a Bioscrypt reader
        /// </summary>
        public bool ForBioscrypt
        {
            get
            {
                bool forBioscrypt = false;
                // An absent key means false; the key exists only if an External mode with this
                // ContractName was present at the last PinMode set.
                if (DynamicProperties.ContainsKey("Bioscrypt.READER.SyncAdapter"))
                {
                    forBioscrypt = Convert.ToBoolean(DynamicProperties["Bioscrypt.READER.SyncAdapter"], CultureInfo.InvariantCulture);
                }

                return forBioscrypt;
            }
        }

        /// <summary>
        /// Gets the Parameter to identify if this profile is associated with Salto System
        /// </summary>
        public bool ForSaltoSystem
        {
            get
            {
                bool forSalto = false;
                // Same lookup as ForBioscrypt but under the SALTO key, with false when no External
                // mode of that name was set.
                if (DynamicProperties.ContainsKey("SALTO.DLC.SyncAdapter"))
                {
                    forSalto = Convert.ToBoolean(DynamicProperties["SALTO.DLC.SyncAdapter"], CultureInfo.InvariantCulture);
                }

                return forSalto;
            }
        }

        /// <summary>
        /// Gets/Sets the Card Technology Code
        /// </summary>
        public string FacilityCode { get; set; }

        /// <summary>
        /// Gets/Sets the Card Technology Code
        /// </summary>
        public Int32 CardTechnologyCode { get; set; }

        /// <summary>
        /// Gets wheher pin is required
        /// </summary>
        public bool IsPinRequired { get; set; }

        /// <summary>
        /// Gets/Sets the Validity Code
        /// </summary>
        public string ValidityCode { get; set; }

        /// <summary>
        /// Gets/Sets the Is Used property
        /// </summary>
        public bool IsUsed { get; set; }
    }
}
