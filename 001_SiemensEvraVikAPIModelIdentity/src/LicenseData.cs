/*
 * Holds one license flag, HleLicense, which is false until set.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class LicenseData
    {
        public bool HleLicense { get; set; }
    }
}
