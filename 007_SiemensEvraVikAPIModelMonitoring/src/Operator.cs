/*
 * Holds an operator's first and last name for a Message.
 */
namespace Siemens.EvraVik.API.Model.Monitoring
{
    public class Operator
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
