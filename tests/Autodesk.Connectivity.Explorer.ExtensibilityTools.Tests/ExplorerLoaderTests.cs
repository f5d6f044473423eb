/*
 * Checks that asking for the Explorer utility on a machine with no installed client throws an
 * ExtensionException whose error code says the client was not found.
 */
using Autodesk.Connectivity.Explorer.ExtensibilityTools;
using Autodesk.Connectivity.Extensibility.Framework;
using Xunit;

namespace Autodesk.Connectivity.Explorer.ExtensibilityTools.Tests
{
    public class ExplorerLoaderTests
    {
        [Fact]
        public void LoadingTheExplorerUtilWithoutAnInstalledClientIsRefused()
        {
            var ex = Assert.Throws<ExtensionException>(() => ExplorerLoader.LoadExplorerUtil("localhost", "Vault", 1, "ticket"));

            Assert.Equal(ErrorCodes.EXPLORERUTIL_CLIENT_NOT_FOUND, ex.ErrorCode);
        }
    }
}
