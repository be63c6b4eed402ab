/*
 * Holds the card number, profile id and ApbType that ApbCredential has, plus the numeric id and
 * name of one antipassback area.
 */
using Siemens.EvraVik.API.Model.Identity.Enums;
using Siemens.EvraVik.API.Model.Identity.Interface;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class ApbAreaCredential : ICredential
    {
        public int AreaId { get; set; }
 
        public string AreaName { get; set; }

        public string CardNo { get; set; }

        public int ProfileId { get; set; }

        public ApbType type { get; set; }
    }
}
