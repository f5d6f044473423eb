/*
 * Checks that once Library.Initialize has run, the framework's exception parser gives a vault
 * service error's code as text and its message unchanged.
 */
using Autodesk.Connectivity.WebServices;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class VaultLibraryTests
    {
        [Fact]
        public void AfterInitializingAVaultErrorIsParsedWithItsCode()
        {
            Library.Initialize();
            var error = VaultServiceErrorException.CreateLegacyCustomVaultServiceErrorException(1013);

            Assert.Equal("1013", Framework.Library.ExceptionParser.GetErrorCode(error));
            Assert.Equal(error.Message, Framework.Library.ExceptionParser.GetMessage(error));
        }
    }
}
