/*
 * Checks that the shipped administrator plug-in file declares what the administration loads from
 * it: the application plug-in under its looked-up name, and the two workspace admin pages in a
 * fixed order. The first test loads every ApplicationPlugIn definition into a PlugIns collection,
 * looks one up by full name and creates it. The second test creates each WorkspaceAdminPage
 * definition as a control, records its type and disposes it. Both tests open the tbp file by its
 * full path in the test's base directory.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Administrator.Tests
{
    public class PlugInTbpTests
    {
        /// <summary>
        /// PlugIns needs a host to be constructed; this one adds nothing of its own.
        /// </summary>
        private class Host : IPlugInHost
        {
        }

        [Fact]
        public void TheShippedTbpRegistersTheAdministratorUnderTheNameTheProgramLooksUp()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Administrator.tbp")));
            var plugIns = new PlugIns(new Host());
            foreach (var definition in file.GetPlugInDefinitions(PlugInType.ApplicationPlugIn, true))
                plugIns.Add(new PlugIn(definition));

            // BasisApplication and the administration control ask for it by this name.
            var plugIn = plugIns["Autodesk.Map.IM.Administrator.ApplicationPlugIn"];
            // Fails plainly when the name is not registered, before CreateInstance is called.
            Assert.NotNull(plugIn);
            // IsType demands exactly ApplicationPlugIn, not a subclass, and returns the instance
            // for the IPlugIn check.
            Assert.IsAssignableFrom<IPlugIn>(Assert.IsType<ApplicationPlugIn>(plugIn.CreateInstance()));
        }

        [Fact]
        public void TheShippedTbpGivesTheWorkspacesAndEditSetPagesToTheWorkspaceAdministration()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Administrator.tbp")));

            // ApplicationAdministratorControl fills each workspace's node from the WorkspaceAdminPage plug-ins.
            var pages = new List<Type>();
            foreach (var definition in file.GetPlugInDefinitions(PlugInType.WorkspaceAdminPage, true))
            {
                // Each page is a control, so it is disposed as soon as its type has been taken.
                using (var page = (System.Windows.Forms.Control)new PlugIn(definition).CreateInstance())
                {
                    pages.Add(page.GetType());
                }
            }
            // The expected array is ordered, so this also fixes the order in which the file lists
            // the pages.
            Assert.Equal(new[] { typeof(WorkspacesAdminPage), typeof(EditSetOfflineEditing.EditSetAndOfflineEditingAdminPage) }, pages);
        }
    }
}
