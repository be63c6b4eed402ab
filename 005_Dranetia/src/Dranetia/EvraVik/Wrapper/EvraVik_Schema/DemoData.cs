/*
 * Returns the cardholder from GetDemoCardholder with FirstName changed to "John", giving a variant
 * to send as an update.
 */
using Siemens.EvraVik.API.Model.Identity;

namespace Dranetia.EvraVik.Wrapper.EvraVik_Schema
{
    public partial class DemoData
    {
        public static Cardholder GetDemoCardholderToUpdate()
        {
            Cardholder cardholder = GetDemoCardholder();
            cardholder.FirstName = "John";
            return cardholder;
        }
    }
}
