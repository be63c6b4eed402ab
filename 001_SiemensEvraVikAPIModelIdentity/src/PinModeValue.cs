/*
 * Works like PINMode but for ePinModeValue: the constructor fixes FullName to the given name,
 * while Name and IsUsed stay settable.
 */
using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class PinModeValue
    {
        public ePinModeValue Type { get; set; }

        public string Name { get; set; }

        private string mFullName;
        private bool mIsUsed;

        /// <summary>
        /// Sets Type, copies pName into both FullName and Name and marks the value unused; there is
        /// no parameterless constructor, so every instance gets its FullName here.
        /// </summary>
        public PinModeValue(ePinModeValue pType, string pName)
        {
            Type = pType;
            mFullName = pName;
            Name = pName;
            mIsUsed = false;
        }

        public string FullName
        {
            get
            {
                return mFullName;
            }
        }

        public override string ToString()
        {
            return this.Name;
        }

        public bool IsUsed
        {
            get
            {
                return this.mIsUsed;
            }
            set
            {
                this.mIsUsed = value;
            }
        }
    }}
