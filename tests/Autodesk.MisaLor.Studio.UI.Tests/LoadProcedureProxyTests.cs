/*
 * Tests the load-procedure proxies. They write SHP and SDF procedures through their serializers,
 * undo a property set through SetPropertyCommand, record which property and source-file changes
 * are reported, and check that an abandoned editor's finalization leaves its dialog alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class LoadProcedureProxyTests
    {
        [Fact]
        public void AnEditedShpLoadProcedureIsWrittenToAFile()
        {
            ShpLoadProcedureProxy proxy = new ShpLoadProcedureProxy(new ShpLoadProcedure());
            proxy.SourceFilesAdd("/data/roads.shp");
            proxy.Generalization = 60;
            proxy.ConvertToSdf = false;
            proxy.LayersFolder = "Layers";
            // A Guid gives each run its own file name, and the finally block removes the file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                proxy.WriteXmlToFile(new ShpSerializer(), file);
                XmlDocument document = new XmlDocument();
                document.Load(file);
                XmlNode shp = document.SelectSingleNode("/LoadProcedure/ShpLoadProcedure");
                Assert.NotNull(shp);
                Assert.Contains("/data/roads.shp", shp.InnerXml);
                Assert.Equal("60", shp.SelectSingleNode("Generalization").InnerText);
                // Booleans are written in lowercase, as false.
                Assert.Equal("false", shp.SelectSingleNode("ConvertToSdf").InnerText);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnSdfKeyTreatmentSetThroughTheEditorsCommandIsWrittenAndUndone()
        {
            // The Sdf panel sets the key treatment on its proxy with a SetPropertyCommand.
            SdfLoadProcedureProxy proxy = new SdfLoadProcedureProxy(new SdfLoadProcedure());
            proxy.SourceFilesAdd("/data/parcels.sdf");
            List<string> changed = new List<string>();
            // Records each report as Name=NewValue so that order and values can be compared as a
            // list.
            proxy.PropertyChanged += (s, e) => changed.Add(((PropertyChangeEventArgs)e).Name + "=" + ((PropertyChangeEventArgs)e).NewValue);
            SetPropertyCommand command = new SetPropertyCommand(proxy, "SdfKeyTreatment", SdfKeyTreatment.MergeDuplicates, "key treatment");
            command.Execute();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                proxy.WriteXmlToFile(new SdfSerializer(), file);
                XmlDocument document = new XmlDocument();
                document.Load(file);
                XmlNode sdf = document.SelectSingleNode("/LoadProcedure/SdfLoadProcedure");
                Assert.NotNull(sdf);
                Assert.Equal("MergeDuplicates", sdf.SelectSingleNode("SdfKeyTreatment").InnerText);
            }
            finally
            {
                File.Delete(file);
            }

            command.Undo();
            // Undo brings back AutogenerateAll, which is the proxy's value before the command ran.
            Assert.Equal(SdfKeyTreatment.AutogenerateAll, proxy.SdfKeyTreatment);
            // Execute and Undo each raise exactly one report.
            Assert.Equal(new[] { "SdfKeyTreatment=MergeDuplicates", "SdfKeyTreatment=AutogenerateAll" }, changed);
        }

        [Fact]
        public void ChangesAreReportedOnlyWhenAValueChanges()
        {
            ShpLoadProcedureProxy proxy = new ShpLoadProcedureProxy(new ShpLoadProcedure());
            List<string> changed = new List<string>();
            proxy.PropertyChanged += (s, e) => changed.Add(((PropertyChangeEventArgs)e).Name + "=" + ((PropertyChangeEventArgs)e).NewValue);

            proxy.Generalization = 30;
            // Setting 30 twice gives only one Generalization report.
            proxy.Generalization = 30;
            proxy.MapsPath = "Library://Maps/";
            proxy.MapsPath = "not a folder";
            proxy.MapsPath = "";
            proxy.MapsPath = "";

            // The three assignments after the folder path produce two reports, both with an empty
            // new value, and the property ends up empty.
            Assert.Equal(new[] { "Generalization=30", "MapsPath=Library://Maps/", "MapsPath=", "MapsPath=" }, changed);
            Assert.Equal("", proxy.MapsPath);
        }

        [Fact]
        public void SourceFileChangesReportTheFileAndItsIndex()
        {
            ShpLoadProcedureProxy proxy = new ShpLoadProcedureProxy(new ShpLoadProcedure());
            List<string> changes = new List<string>();
            proxy.SourceFilesChanged += (s, e) =>
            {
                CollectionChangedEventArgs c = (CollectionChangedEventArgs)e;
                Assert.Same(proxy, c.Source);
                changes.Add(c.Change + " " + c.AffectedContent + " " + c.Index);
            };

            // Source-file changes: a.shp is added at 0, b.shp is inserted at 0 so a.shp moves to
            // 1, removing a.shp by value reports index 1, and RemoveAt(0) then removes b.shp.
            proxy.SourceFilesAdd("a.shp");
            proxy.SourceFilesInsert(0, "b.shp");
            proxy.SourceFilesRemove("a.shp");
            proxy.SourceFilesRemoveAt(0);

            Assert.Equal(new[] { "Added a.shp 0", "Added b.shp 0", "Removed a.shp 1", "Removed b.shp 0" }, changes);
            Assert.Equal(0, proxy.SourceFilesCount());
        }

        /// <summary>
        /// Kept from inlining so that the editor is referenced only in this frame and becomes
        /// collectable once the method returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference EditorLeftUndisposed(out Form dialog)
        {
            CustomEditorBase editor = new CustomEditorBase();
            // Takes the editor's private dialog so that its state can be checked after the editor
            // is gone.
            dialog = (Form)typeof(CustomEditorBase).GetField("coordinateSystemSelectorDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
            return new WeakReference(editor);
        }

        [Fact]
        public void AnEditorLeftToTheCollectorLeavesItsCoordinateSystemDialogToItsOwnThread()
        {
            Form dialog;
            WeakReference editor = EditorLeftUndisposed(out dialog);
            // Collects and runs finalizers up to five times, stopping as soon as the editor is
            // gone.
            for (int i = 0; i < 5 && editor.IsAlive; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            Assert.False(editor.IsAlive);
            // Finalizing the editor must not dispose the dialog, which is a form owned by the test
            // thread. The test disposes it here.
            Assert.False(dialog.IsDisposed);
            dialog.Dispose();
        }
    }
}
