using Dranetia.EvraVik.Common.Utilities;
using Xunit;

namespace Dranetia.EvraVik.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void AESEncryption_RoundTrip()
        {
            string cipher = AESEncryption.EncryptToBase64("secret");
            Assert.NotEqual("secret", cipher);
            Assert.Equal("secret", AESEncryption.DecryptBase64(cipher));
        }
    }
}
