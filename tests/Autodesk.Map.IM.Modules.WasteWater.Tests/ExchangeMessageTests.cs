/*
 * Checks the texts of an import validation error and of an export exception by their parts rather
 * than their whole wording, because the wording comes from resources.
 */
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.Exception;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The texts the import and export report to the user, built from the module's resources.
    /// </summary>
    public class ExchangeMessageTests
    {
        [Fact]
        public void AnImportFileErrorNamesItsFileAndPlace_AndAnErrorWithoutPlaceKeepsItsText()
        {
            var located = new ValidateError(3, 7, "unknown code") { FileName = "inspection.xml" };
            var unlocated = new ValidateError("unknown code");

            // A located error starts with its file name, contains both position numbers and ends
            // with the given text; an error without a place is just its text.
            Assert.StartsWith("inspection.xml", located.Description);
            Assert.Contains("3", located.Description);
            Assert.Contains("7", located.Description);
            Assert.EndsWith("unknown code", located.Description);
            Assert.Equal("unknown code", unlocated.Description);
        }

        [Fact]
        public void AnExportOfAnUnknownDomainEntryNamesTheEntryAndItsTable()
        {
            var exception = new ExportInvalidDomainEntryException(42, "WW_MATERIAL_TBD");

            Assert.Contains("42", exception.Message);
            Assert.Contains("WW_MATERIAL_TBD", exception.Message);
        }
    }
}
