/*
 * Card number, credential profile id and ApbType in one ICredential record, with no area fields.
 */
using Siemens.EvraVik.API.Model.Identity.Enums;
using Siemens.EvraVik.API.Model.Identity.Interface;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class ApbCredential:ICredential
    {
        public string CardNo { get; set; }

        public int ProfileId { get; set; }

        public ApbType type { get; set; }
    }
}
