using System;
using Siemens.EvraVik.API.Model.Identity;

namespace Dranetia.EvraVik.Wrapper.EvraVik_Schema
{
    public partial class DemoData
    {
        /// <summary>
        /// A plain cardholder for trying the personnel calls; a new one on each call.
        /// </summary>
        public static Cardholder GetDemoCardholder()
        {
            return new Cardholder
            {
                FirstName = "Jane",
                LastName = "Demo",
                EmployeeNumber = "DEMO-0001",
                StartDate = DateTime.Today,
                EndDate = DateTime.Today.AddYears(1)
            };
        }
    }
}
