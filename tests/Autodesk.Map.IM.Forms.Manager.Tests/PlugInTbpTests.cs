/*
 * Reads the plug-in tbp file from the build folder and checks that its definitions create the
 * expected plug-in types. Create finds the single definition with a given plug-in type and class
 * name, then instantiates it through the forms plug-in wrapper. The admin-page test does the same
 * steps by hand, so it can also check the namespace and class name the definition carries.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Manager.Tests
{
    public class PlugInTbpTests
    {
        /// <summary>
        /// Single throws when no definition, or more than one, has that class name, so a duplicate
        /// entry in the tbp also fails the test.
        /// </summary>
        private static object Create(PlugInType type, string className)
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Manager.tbp")));
            var definition = file.GetPlugInDefinitions(type).Single(d => d.ClassName == className);
            return new Forms.PlugIn(definition).CreateInstance();
        }

        [Fact]
        public void TheShippedTbpStartsTheWorkspaceOpenClosePlugIn()
        {
            Assert.IsType<WorkspaceOpenCloseApplicationPlugIn>(Create(PlugInType.ApplicationPlugIn, "WorkspaceOpenCloseApplicationPlugIn"));
        }

        [Fact]
        public void TheShippedTbpStartsTheWorkspaceMenuAndTheDocumentPlugIn()
        {
            Assert.IsType<ApplicationPlugIn>(Create(PlugInType.ApplicationPlugIn, "ApplicationPlugIn"));
            Assert.IsType<DocumentPlugIn>(Create(PlugInType.DocumentPlugIn, "DocumentPlugIn"));
        }

        [Fact]
        public void TheShippedTbpGivesTheWorkspaceAdminPageUnderTheNameTheAdministrationLooksFor()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Manager.tbp")));
            // Single here requires the tbp to hold exactly one admin page definition.
            var definition = file.GetPlugInDefinitions(PlugInType.ApplicationAdminPage).Single();
            var plugIn = new Forms.PlugIn(definition);

            Assert.Equal("Autodesk.Map.IM.Forms.Manager", plugIn.ClassNamespace);
            Assert.Equal("WorkspaceAdminPage", plugIn.ClassName);
            Assert.IsType<WorkspaceAdminPage>(plugIn.CreateInstance());
        }

        [Fact]
        public void TheShippedTbpStartsTheStartFormPlugIn()
        {
            Assert.IsType<InitialFormPlugIn>(Create(PlugInType.InitialFormPlugIn, "InitialFormPlugIn"));
        }
    }
}
