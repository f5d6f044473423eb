using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Tests
{
    public class CopyDesignNamingTests
    {
        // Copies whose extension the server excludes from unique file names skip the duplicate
        // name check; the extension is compared as the server lists it.
        [Theory]
        [InlineData("bolt.ipt", true)]
        [InlineData("bolt.IPT", false)]
        [InlineData("bolt", false)]
        [InlineData(null, false)]
        public void ExcludedExtensionsAreMatchedExactly(string fileName, bool excluded)
        {
            Assert.Equal(excluded, CopyDesignModel.DoesFileExtensionExistInGivenExtList(fileName, new[] { ".ipt", ".dwg" }));
        }
    }
}
