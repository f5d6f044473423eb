using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.DBMaintenance.Tests
{
    /// <summary>
    /// Database maintenance joins the administrator through its plug-in file: its page is a document admin page.
    /// </summary>
    public class OneClickAdminPageTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheMaintenancePage()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.DBMaintenance.tbp")));

            using (var page = Assert.IsType<OneClickAdminPage>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single()).CreateInstance()))
            {
                Assert.Equal("Database Maintenance", page.Text);
            }
        }
    }
}
