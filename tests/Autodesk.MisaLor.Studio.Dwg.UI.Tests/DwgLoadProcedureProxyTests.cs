/*
 * Loads the DWG load procedure proxy by reflection from an assembly beside the test binaries and
 * wraps it around a DwgLoadProcedure. It edits the proxy through reflected properties and writes
 * it with DwgSerializer to a temporary XML file, which is read back with XPath. Afterwards the
 * recorded PropertyChanged names and the wrapped procedure are checked, showing that edits reach
 * the object handed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.Load.Serializer;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy;
using Xunit;

namespace Autodesk.MisaLor.Studio.Dwg.UI.Tests
{
    public class DwgLoadProcedureProxyTests
    {
        [Fact]
        public void TheStudioFindsTheDwgProxyBesideItAndSavesWhatItEdits()
        {
            // as the load procedure editor does for a .DWG source: the assembly and type by name
            string dllsPath = AppDomain.CurrentDomain.BaseDirectory;
            // Throws if the DLL was not copied into the test output folder.
            Assembly dwgDLL = Assembly.LoadFrom(Path.Combine(dllsPath, "Autodesk.MisaLor.Studio.Dwg.UI.dll"));
            Type modelType = dwgDLL.GetType("Autodesk.MisaLor.Studio.Dwg.UI.LoadProcedureEditors.Proxy.DwgLoadProcedureProxy");
            DwgLoadProcedure procedure = new DwgLoadProcedure();
            // A type that is not a LoadProcedureProxy gives null here, which the next assertion
            // catches.
            LoadProcedureProxy model = Activator.CreateInstance(modelType, new object[] { procedure }) as LoadProcedureProxy;
            Assert.NotNull(model);

            List<string> changed = new List<string>();
            model.PropertyChanged += (s, e) => changed.Add(((PropertyChangeEventArgs)e).Name);
            model.SourceFilesAdd("/data/town.dwg");
            modelType.GetProperty("ClosedPolylinesToPolygons").SetValue(model, true);
            // Setting the same value again is expected to raise no second notification, because
            // the event list checked at the end holds the name once.
            modelType.GetProperty("ClosedPolylinesToPolygons").SetValue(model, true);
            modelType.GetProperty("Generalization").SetValue(model, 40.0);

            // A fresh GUID name keeps parallel runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                model.WriteXmlToFile(new DwgSerializer(), file);
                XmlDocument document = new XmlDocument();
                document.Load(file);
                XmlNode dwg = document.SelectSingleNode("/LoadProcedure/DwgLoadProcedure");
                Assert.Equal("40", dwg.SelectSingleNode("Generalization").InnerText);
                Assert.Equal("true", dwg.SelectSingleNode("ClosedPolylinesToPolygons").InnerText);
                Assert.Equal("/data/town.dwg", dwg.SelectSingleNode("FileComponents/DwgFileComponent/Name").InnerText);
            }
            finally
            {
                File.Delete(file);
            }
            // Adding the source file added no name to the list, so only the two property edits
            // appear, in the order they were made.
            Assert.Equal(new[] { "ClosedPolylinesToPolygons", "Generalization" }, changed);
            Assert.Single(procedure.FileComponents);
        }
    }
}
