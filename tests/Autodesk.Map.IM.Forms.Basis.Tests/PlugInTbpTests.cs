/*
 * Checks three more entries of the shipped tbp: the report plug-in, the document report plug-in
 * and the document admin file upload page. Each test reads the tbp beside the test assembly and
 * takes a definition of one plug-in kind. It creates the instance, casts it to the kind's base
 * type and checks the concrete type and one visible detail.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Basis.Tests
{
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpGivesTheReportDialogTheBasisReportPlugInWithItsText()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Basis.tbp"));
            // The tbp is expected to hold exactly one report plug-in, and Single throws on none or
            // several.
            var definition = new TbpFile(tbp).GetPlugInDefinitions(PlugInType.ReportPlugIn).Single();

            // as the report dialog makes it from the application's plug-ins
            var report = Assert.IsType<Report>((ReportPlugIn)new PlugIn(definition).CreateInstance());

            Assert.Equal("Industry Model report", report.Text());
        }

        [Fact]
        public void TheShippedTbpGivesTheDocumentTheReportPlugInWithItsMenuEntry()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Basis.tbp"));
            // The tbp may list several document plug-ins, so this one is chosen by class name.
            var definition = new TbpFile(tbp).GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single(d => d.ClassName == nameof(DocumentReportPlugin));

            // as the application makes a document's plug-ins
            var plugIn = Assert.IsType<DocumentReportPlugin>((DocumentPlugIn)new PlugIn(definition).CreateInstance());

            Assert.NotNull(plugIn.mnuDocumentReport);
        }

        [Fact]
        public void TheShippedTbpGivesTheDocumentAdministrationTheFileUploadPageWithItsFields()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Basis.tbp"));
            // Exactly one document admin page is expected in the tbp.
            var definition = new TbpFile(tbp).GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single();

            // as the administration makes a document's admin pages
            var page = Assert.IsType<DocAdminPageFileUpload>((Desktop.DocumentAdminPage)new PlugIn(definition).CreateInstance());

            // the two fields the page keeps in the document's settings, under their labels
            var fields = page.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => c.Controls.Cast<System.Windows.Forms.Control>()).ToList();
            // Controls are collected one level inside the page's direct children, and exactly two
            // text boxes are expected among them.
            Assert.Equal(2, fields.OfType<System.Windows.Forms.TextBox>().Count());
            Assert.Contains(fields, c => c.Text == "Local directory:");
        }
    }
}
