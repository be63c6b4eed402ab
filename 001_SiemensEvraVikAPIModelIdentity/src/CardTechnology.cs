/*
 * Card technology name and code, with the facility-code and card-number digit counts stored as
 * bytes, so each is 0 to 255.
 */
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class CardTechnology: Representation
    {
        public string Name { get; set; }


        public int TechnologyCode { get; set; }


        public byte FacilityCodeDigits { get; set; }


        public byte CardNumberDigits { get; set; }


    }
}
