/*
 * Common Name and Token pair that the empty entity classes inherit.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class Base
    {
        public string Name { get; set; }

        public string Token { get; set; }
    }
}
