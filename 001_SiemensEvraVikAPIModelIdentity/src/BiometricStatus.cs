/*
 * One fingerprint record; apart from the two integer ids, every field, including the binary data,
 * Encoded and Saved, is held as a string.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class BiometricStatus
    {
        public int BiometricId { get; set; }
        public string BinaryData { get; set; }
        public int CredentialProfileId { get; set; }
        public string CredentialProfile { get; set; }
        public string Encoded { get; set; }
        public string Saved { get; set; }
        public string FingerIndex { get; set; }
    }
}
