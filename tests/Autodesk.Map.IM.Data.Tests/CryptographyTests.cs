/*
 * Checks that Cryptography.Encrypt changes its input and that Decrypt gives the same text back, a
 * round trip on one short string.
 */
using Autodesk.Map.IM.Data.Util;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class CryptographyTests
    {
        [Fact]
        public void StoredSecretIsNotPlainAndDecryptsBack()
        {
            string encrypted = Cryptography.Encrypt("s3cret");

            Assert.NotEqual("s3cret", encrypted);
            Assert.Equal("s3cret", Cryptography.Decrypt(encrypted));
        }
    }
}
