/*
 * Exercises the application's automation interface: opening, appending and saving model files,
 * printing and progress routed to the GUI, thumbnail output and version reporting. Each test
 * instance gets its own temporary folder and an ApplicationAutomation built through its non-public
 * constructor. Dispose clears the GUI and deletes the folder. The GUI is process-wide state set
 * through ApplicationImpl.SetGui, so the class shares an xUnit collection with the file resolution
 * tests, which keeps the two from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Pelvotor.Api.ApplicationParts;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    [Collection("application GUI")]
    public class ApplicationAutomationTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps concurrent or leftover runs from sharing a folder.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "automation-" + Guid.NewGuid().ToString("N"));
        private readonly ApplicationAutomation m_automation = (ApplicationAutomation)Activator.CreateInstance(typeof(ApplicationAutomation), true);

        public ApplicationAutomationTests()
        {
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            // Resetting the shared GUI keeps a RecordingGui from one test from reaching the next.
            ApplicationImpl.SetGui(null);
            Directory.Delete(m_folder, true);
        }

        private string Model(string name, string content)
        {
            string path = Path.Combine(m_folder, name);
            File.WriteAllText(path, content);
            return path;
        }

        private sealed class RecordingGui : IApplicationGui
        {
            /// <summary>
            /// Records each call as text. Print writes "-" for any null argument, so a missing
            /// printer, driver or port shows in the expected strings.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public bool GetDockPanePluginVisibility(string pluginId) { return false; }
            public void Print(string printer, string driver, string port) { Calls.Add("Print " + (printer ?? "-") + " " + (driver ?? "-") + " " + (port ?? "-")); }
            public void EnableProgressWhenAutomated() { Calls.Add("Enable"); }
            public void DisableProgressWhenAutomated() { Calls.Add("Disable"); }
            public FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, string file, out string resolved_to_open) { Calls.Add("Resolve " + file); resolved_to_open = null; return FileResolutionResponse.Cancel; }
        }

        [Fact]
        public void AutomationOpensAFileWithMoreAppendedAndSavesTheDocument()
        {
            string site = Model("site.nwd", "site model");
            string ducts = Model("ducts.nwd", "duct model");

            string saved = Path.Combine(m_folder, "combined.nwd");

            m_automation.OpenFile(site, ducts);
            m_automation.SaveFile(saved);
            // The saved file holds the first opened model's content, not the appended one.
            Assert.Equal("site model", File.ReadAllText(saved));

            // Opening replaces what the document held.
            m_automation.OpenFile(ducts);
            m_automation.SaveFile(saved);
            Assert.Equal("duct model", File.ReadAllText(saved));
        }

        [Fact]
        public void AFileThatCannotBeOpenedIsReportedAndTheDocumentKeepsItsFiles()
        {
            string site = Model("site.nwd", "site model");
            m_automation.OpenFile(site);

            // Appending a missing file throws and leaves the document holding the site model, as
            // the save afterwards shows.
            Assert.Throws<DocumentFileException>(() => m_automation.AppendFile(Path.Combine(m_folder, "missing.nwd")));
            Assert.Throws<ArgumentNullException>(() => m_automation.OpenFile(null));

            string saved = Path.Combine(m_folder, "saved.nwd");
            m_automation.SaveFile(saved);
            Assert.Equal("site model", File.ReadAllText(saved));
        }

        [Fact]
        public void PrintingAndProgressNeedAGuiAndGoToIt()
        {
            ApplicationImpl.SetGui(null);
            // With no GUI set, printing and progress calls throw NotSupportedException instead of
            // doing nothing.
            Assert.Throws<NotSupportedException>(() => m_automation.Print("Plotter"));
            Assert.Throws<NotSupportedException>(() => m_automation.EnableProgress());

            var gui = new RecordingGui();
            ApplicationImpl.SetGui(gui);
            m_automation.Print("Plotter", "PS");
            // Print with no arguments passes nulls for all three, recorded as "Print - - -".
            m_automation.Print();
            m_automation.DisableProgress();

            Assert.Equal(new[] { "Print Plotter PS -", "Print - - -", "Disable" }, gui.Calls);
        }

        [Fact]
        public void AThumbnailIsAPngOfTheSizeAsked()
        {
            string thumbnail = Path.Combine(m_folder, "thumb.jpg");
            m_automation.GenerateThumbnail(64, 32, thumbnail);

            byte[] header = new byte[4];
            using (var stream = File.OpenRead(thumbnail)) stream.Read(header, 0, 4);
            // The first four bytes are the PNG signature, so the output is PNG even though the
            // path ends in .jpg.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, header);
            // Image.FromFile keeps the file open, so the image is disposed before Dispose deletes
            // the folder.
            using (var image = Image.FromFile(thumbnail))
            {
                Assert.Equal(new Size(64, 32), image.Size);
            }
        }

        [Fact]
        public void TheVersionIsReadFromTheApisAssemblyAndTheRuntimesSession()
        {
            ApplicationVersion version = Autodesk.Pelvotor.Api.Interop.VersionAccessor.Version;
            Version assembly = typeof(Application).Assembly.GetName().Version;
            // Build packs two assembly version parts: Build 12 and Revision 3 would give 1203.
            Assert.Equal(assembly.Build * 100 + assembly.Revision, version.Build);
            Assert.Equal(Autodesk.Pelvotor.Api.Interop.LcUSession.ReleaseNameW(), version.RuntimeProductName);
            Assert.False(version.IsRuntimeBeta);
        }
    }
}
