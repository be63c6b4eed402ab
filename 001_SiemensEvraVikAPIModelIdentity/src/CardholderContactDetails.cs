/*
 * Holds a cardholder's email, phone, mobile and pager numbers, with each service provider kept
 * both by name and by id, plus a message-forward flag.
 */
using System;
namespace Siemens.EvraVik.API.Model.Identity
{
    public class CardholderContactDetails : IDisposable
    {
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, this nulls the seven named strings; the two provider id fields and
        /// UseEmailforMessageForward keep their values. The public Dispose always passes true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.Email = null;
            this.MobileNumber = null;
            this.MobileServiceProvider = null;
            this.PagerNumber = null;
            this.PagerServiceProvider = null;
            this.PhoneNumber = null;
            this.ManagerEmailAddress = null;
        }

        public string Email { get; set; }

        public string MobileNumber { get; set; }

        /// <summary>
        /// The provider name and the Id property beside it are separate strings, and this class
        /// never keeps them in step.
        /// </summary>
        public string MobileServiceProvider { get; set; }

        public string MobileServiceProviderId { get; set; }

        public string PagerNumber { get; set; }

        public string PagerServiceProvider { get; set; }

        public string PagerServiceProviderId { get; set; }

        public string PhoneNumber { get; set; }

        public bool UseEmailforMessageForward { get; set; }

        public string ManagerEmailAddress { get; set; }
    }
}
