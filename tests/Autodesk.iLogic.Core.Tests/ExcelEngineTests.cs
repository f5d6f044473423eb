/*
 * One test activates a real add-in instance against an in-memory desktop host and reaches the
 * engine setting through its automation object. The other builds the LibXL engine directly, with
 * no host or add-in at all.
 */
using System;
using Autodesk.iLogic.Core.ExcelInterface;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The spreadsheet engine that rules use: chosen through the automation API of the started
    /// add-in; the engine that needs no installed spreadsheet program opens a workbook only with
    /// the licence key that the host's native helper hands it.
    /// </summary>
    [Collection("iLogicCentral")]
    public class ExcelEngineTests
    {
        [Fact]
        public void TheAutomationApiSelectsAnEngineAndRefusesExcelWhereItIsNotInstalled()
        {
            Application app = Host.NewDesktopApplication(new HostEvents());
            var site = HostObject.Create<ApplicationAddInSite>((name, args) => name == "get_Application" ? app : throw new NotSupportedException(name));
            var addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
            addIn.Activate(site, true);
            try
            {
                var api = Assert.IsType<iLogicExternalApi>(addIn.Automation);

                api.ExcelEngine = ExcelEngine.LibXL;
                Assert.Equal(ExcelEngine.LibXL, iLogicCentral.Instance.CommonSettings.ExcelEngine);

                // The refused setter throws ArgumentException with the resource message and leaves
                // LibXL selected.
                var error = Assert.Throws<ArgumentException>(() => api.ExcelEngine = ExcelEngine.ExcelCOM);
                Assert.Equal(ExceptionMsgs.ExcelCannotSelectCOM, error.Message);
                Assert.Equal(ExcelEngine.LibXL, iLogicCentral.Instance.CommonSettings.ExcelEngine);
            }
            finally
            {
                // Runs even when an assertion fails, so the add-in does not stay active for later
                // tests in the collection.
                addIn.Deactivate();
            }
        }

        [Fact]
        public void TheLibXLEngineOpensNoWorkbookWithoutTheHostsKey()
        {
            // The file is never created; the asserted error is the engine's initialisation
            // failure.
            string fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            IExcelApplication engine = new LibXLApplication();

            var error = Assert.Throws<InvalidOperationException>(() => engine.Open(fileName));

            Assert.Equal(ExceptionMsgs.LibXLInitializationFailure, error.Message);
            // After the failed open, no workbook is active.
            Assert.Null(engine.ActiveWorkbook);
        }
    }
}
