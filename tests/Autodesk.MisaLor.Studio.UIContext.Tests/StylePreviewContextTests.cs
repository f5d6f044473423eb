using Autodesk.MisaLor.Studio.UIContext;
using Xunit;

namespace Autodesk.MisaLor.Studio.UIContext.Tests
{
    public class StylePreviewContextTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("Symbols/Library.SymbolLibrary")]
        public void AMalformedSymbolLibraryIdGivesNoLibraryWithoutAskingTheSite(string resourceId)
        {
            // No site connection: a lookup that reached the site would throw.
            Assert.Null(new StudioStylePreviewContext(null).GetSymbolLibrary(resourceId));
        }
    }
}
