/*
 * PINMode pairs an ePINModeType with a display name and tracks usage, an external system id and a
 * contract name; PINModeList is a BindingList of them with index access. FullName changes only
 * through Init.
 */
using System;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class PINMode
    {
        public ePINModeType Type { get; set; }

        public string Name { get; set; }

        private string mFullName;
        private bool mIsUsed;
        private string mExternalSystemId;
        private string mContractName;

        /// <summary>
        /// Leaves Type at its default, Name and FullName null and IsUsed false until Init or the
        /// setters run.
        /// </summary>
        public PINMode()
        {
        }

        public PINMode(ePINModeType pType, string pName)
        {
            this.Init(pType, pName);
        }

        /// <summary>
        /// Sets Name and FullName to the same value and clears IsUsed, so a repeat call on a used
        /// mode marks it unused again; ExternalSystemId and ContractName keep their values.
        /// </summary>
        public void Init(ePINModeType pType, String pName)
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

        /// <summary>
        /// Returns Name, not FullName; the two differ once Name is set after Init.
        /// </summary>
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

        public string ExternalSystemId
        {
            get
            {
                return mExternalSystemId;
            }
            set
            {
                mExternalSystemId = value;
            }
        }

        public string ContractName
        {
            get
            {
                return mContractName;
            }
            set
            {
                mContractName = value;
            }
        } 

    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
    public class PINModeList : System.ComponentModel.BindingList<PINMode>, IComparable<PINModeList>
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference",
         MessageId = "0#")]
        public PINMode GetAt(int i)
        {
            return this[i];
        }

        #region IComparable<PINModeList> Members

        public int CompareTo(PINModeList pObj)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
