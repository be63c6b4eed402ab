/*
 * Credential contract exposing a settable card number, an integer profile id and an ApbType value.
 */
using Siemens.EvraVik.API.Model.Identity.Enums;

namespace Siemens.EvraVik.API.Model.Identity.Interface
{
    public interface ICredential
    {
        string CardNo { get; set; }
        int ProfileId { get; set; }
        ApbType type { get; set; }
    }
}
