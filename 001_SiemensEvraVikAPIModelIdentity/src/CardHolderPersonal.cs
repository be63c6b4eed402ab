/*
 * Groups a cardholder's address, birth date, payroll number and title with nested contact and user
 * details.
 */
using System;
namespace Siemens.EvraVik.API.Model.Identity
{
    public class CardholderPersonal : IDisposable
    {
        public string Address { get; set; }

        public CardholderContactDetails ContactDetails { get; set; }

        public string DateOfBirth { get; set; }

        public string PayrollNumber { get; set; }

        public string Title { get; set; }

        public CardholderUserDetails UserDetails { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true, every property is set to null, and the public Dispose always passes
        /// true. ContactDetails is only dropped, not disposed, so its own Dispose does not run
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            this.Address = null;
            this.ContactDetails = null;
            this.DateOfBirth = null;
            this.PayrollNumber = null;
            this.Title = null;
            this.UserDetails = null;
        }
    }
}
