/*
 * Tests plug-in loading from a tbp file that TestTbpFolder writes once per process into a new
 * temporary folder, naming plug-in classes of this assembly. Application plug-ins go through
 * PlugIns: Init creates and starts each instance once, Unload deregisters its events, and Reset
 * lets the next Init create new instances. Initial-form plug-ins come from
 * AbstractInitialFormPlugIn, which keeps them in a static table and returns them by priority, so a
 * test that adds to that table removes its entry afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    /// <summary>
    /// One tbp folder for the whole test run: the initial-form plug-ins are loaded once a process.
    /// </summary>
    internal static class TestTbpFolder
    {
        internal static readonly FileInfo File;

        /// <summary>
        /// Runs on the first access to File and sets the running product to Client if none is set.
        /// It writes five entries: a licensed and an unlicensed application plug-in, one whose
        /// class and assembly cannot be found, and two initial-form plug-ins with priorities 20 and
        /// 5, listed late-first so the ordering by priority shows.
        /// </summary>
        static TestTbpFolder()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            File = new FileInfo(Path.Combine(dir.FullName, "forms.tbp"));
            System.IO.File.WriteAllText(File.FullName, string.Format(
                "<PlugIn><Default Assembly='{0}' Namespace='{1}' />" +
                "<A Type='ApplicationPlugIn' Class='LicensedPlugIn' Priority='3' Name='Licensed' />" +
                "<B Type='ApplicationPlugIn' Class='UnlicensedPlugIn' />" +
                "<C Type='ApplicationPlugIn' Class='Missing' Assembly='Missing.dll' />" +
                "<D Type='InitialFormPlugIn' Class='LateInitialForm' Priority='20' />" +
                "<E Type='InitialFormPlugIn' Class='EarlyInitialForm' Priority='5' /></PlugIn>",
                typeof(TestTbpFolder).Assembly.Location, typeof(TestTbpFolder).Namespace));
            // the build folder too: its data access plug-in files serve the tests on an SQLite file
            TbpFile.DefaultDirectories = new[] { dir, new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// Builds a PlugIns collection for the host from the tbp file's application plug-in
        /// definitions, three here.
        /// </summary>
        internal static PlugIns ApplicationPlugIns(IPlugInHost host)
        {
            var plugIns = new PlugIns(host);
            foreach (var definition in new TbpFile(File).GetPlugInDefinitions(PlugInType.ApplicationPlugIn, true))
                plugIns.Add(new PlugIn(definition));
            return plugIns;
        }
    }

    public class PlugInTests
    {
        private class Host : IPlugInHost
        {
        }

        [Fact]
        public void InitStartsTheTbpPlugInsWithTheirHostAndRegistersOnlyLicensedOnes()
        {
            var host = new Host();
            var plugIns = TestTbpFolder.ApplicationPlugIns(host);
            // Entries A, B and C; the missing class still makes an entry.
            Assert.Equal(3, plugIns.Count);

            plugIns.Init();
            // Each plug-in can be found by its type, by its full class name, or by the Name given
            // in the tbp file.
            var licensed = Assert.IsType<LicensedPlugIn>(plugIns.Item(typeof(LicensedPlugIn)).PlugInObject);
            var unlicensed = Assert.IsType<UnlicensedPlugIn>(plugIns["Autodesk.Map.IM.Forms.Tests.UnlicensedPlugIn"].PlugInObject);
            Assert.Same(licensed, plugIns["Licensed"].PlugInObject);
            Assert.Same(host, licensed.Host);
            Assert.Equal("Autodesk.Map.IM.Forms.Tests.LicensedPlugIn", licensed.ClassName);
            Assert.Same(plugIns.Item(typeof(LicensedPlugIn)), licensed.PlugIn);
            // Only the licensed plug-in gets its events registered, while both get PlugInInit with
            // the host, their class name and their PlugIn entry.
            Assert.Equal(new[] { "init", "events" }, licensed.Calls);
            Assert.Equal(new[] { "init" }, unlicensed.Calls);
            // An entry whose class cannot be loaded is kept with no object, while an unknown type
            // finds no entry at all.
            Assert.Null(plugIns.Item("Autodesk.Map.IM.Forms.Tests.Missing").PlugInObject);
            Assert.Null(plugIns.Item(typeof(string)));

            // A second Init keeps the instance that already exists.
            plugIns.Init();
            Assert.Same(licensed, plugIns.Item(typeof(LicensedPlugIn)).PlugInObject);

            // Unload deregisters only the plug-in whose events were registered.
            plugIns.Unload();
            Assert.Equal(new[] { "init", "events", "deregister" }, licensed.Calls);
            Assert.Equal(new[] { "init" }, unlicensed.Calls);

            // After Reset, Init builds a new instance.
            plugIns.Reset();
            plugIns.Init();
            Assert.NotSame(licensed, plugIns.Item(typeof(LicensedPlugIn)).PlugInObject);
        }

        [Fact]
        public void CloneKeepsTheNamesButNotTheInstance()
        {
            var plugIns = TestTbpFolder.ApplicationPlugIns(new Host());
            plugIns.Init();
            var plugIn = plugIns.Item(typeof(LicensedPlugIn));
            // The clone takes this name and the tbp priority of 3, but not the running instance;
            // CreateInstance makes a new one.
            plugIn.SetName = "LICENSED";
            var clone = plugIn.Clone();
            Assert.Equal("LICENSED", clone.Name);
            Assert.Equal(3, clone.Priority);
            Assert.Equal(PlugInType.ApplicationPlugIn, clone.PlugInType);
            Assert.Null(clone.PlugInObject);
            Assert.IsType<LicensedPlugIn>(clone.CreateInstance());
        }

        [Fact]
        public void InitialFormPlugInsRegisterFromTheTbpFilesAndComeByPriority()
        {
            // Touching File makes its static constructor write the tbp file and set the default
            // directories before the lookup.
            Assert.NotNull(TestTbpFolder.File);
            var plugIns = AbstractInitialFormPlugIn.GetInitialPlugIns();
            // Priority 5 comes before 20 even though the tbp file lists the later one first, and a
            // second call returns the same objects.
            Assert.Equal(new[] { typeof(EarlyInitialForm), typeof(LateInitialForm) }, plugIns.Select(p => p.GetType()));
            Assert.Same(plugIns[0], AbstractInitialFormPlugIn.GetInitialPlugIns()[0]);
        }

        [Fact]
        public void InitialFormPlugInsOfOnePriorityAreAllReturned()
        {
            // Runs the lookup once so that the tbp file's entries are registered before the extra
            // one joins them.
            AbstractInitialFormPlugIn.GetInitialPlugIns();
            var definition = new PlugInDefinition(TestTbpFolder.File, System.Xml.Linq.XElement.Parse("<F Type='InitialFormPlugIn' Class='SamePriorityInitialForm' Priority='20' />"), new Dictionary<string, string>());
            // The private static table of registrations is read so that the extra entry can be
            // removed again under the key definition.ToString().
            var table = (System.Collections.Hashtable)typeof(AbstractInitialFormPlugIn).GetField("registeredInitialFormPlugIns", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            try
            {
                new SamePriorityInitialForm().RegisterAs(definition);
                var plugIns = AbstractInitialFormPlugIn.GetInitialPlugIns();
                // The new entry shares priority 20 with LateInitialForm, and both are returned
                // along with the earlier one.
                Assert.Equal(3, plugIns.Count);
                Assert.IsType<EarlyInitialForm>(plugIns[0]);
            }
            finally
            {
                // the other tests read the plug-ins of the tbp file alone
                table.Remove(definition.ToString());
            }
        }
    }

    public class LicensedPlugIn : IPlugIn
    {
        /// <summary>
        /// Records each call that PlugIns makes on this instance, in order.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        public IPlugInHost Host;
        public string ClassName;
        public PlugIn PlugIn { get; private set; }

        public virtual bool LicenseAvailable() => true;
        public bool IsPlugInAvailable => true;
        public void PlugInInitEvents() => Calls.Add("events");
        public void PlugInDeregisterEvents() => Calls.Add("deregister");

        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            Calls.Add("init");
            Host = host;
            ClassName = className;
            PlugIn = plugIn;
        }
    }

    public class UnlicensedPlugIn : LicensedPlugIn
    {
        /// <summary>
        /// It records calls the same way but has no licence, so Init registers no events for it.
        /// </summary>
        public override bool LicenseAvailable() => false;
    }

    public class EarlyInitialForm : AbstractInitialFormPlugIn
    {
        public override bool Initialize(IInitialForm form) => true;
        public override bool Terminate() => true;
    }

    public class LateInitialForm : EarlyInitialForm
    {
    }

    public class SamePriorityInitialForm : EarlyInitialForm
    {
        /// <summary>
        /// Makes the protected Register callable from the test.
        /// </summary>
        public void RegisterAs(PlugInDefinition definition) => Register(definition);
    }
}
