/*
 * Checks how UpdatePlugInHandler finds structure-update plug-ins through tbp files. The static
 * constructor writes a genx data model and a tbp file into a new temporary folder, and makes that
 * folder the only tbp lookup directory. The tbp names one loadable class, GenxNamingPlugIn, and
 * one class that does not exist. GenxNamingPlugIn reports the genx file, so the handler also
 * creates an XML data model plug-in from it. The tests check the plug-ins that are created, the
 * failures passed to the callback, duplicate removal by CleanPlugIns, and the exception thrown
 * when the callback returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

public class UpdatePlugInHandlerTests
{
    /// <summary>
    /// A fresh GUID-named folder keeps each run's files apart. GenxFile must be set before the tbp
    /// is read, because the plug-in hands that path on when it loads.
    /// </summary>
    static UpdatePlugInHandlerTests()
    {
        if (ProductInfo.CurrentlyRunning == Product.Unknown)
            ProductInfo.SetCurrentlyRunningProduct(Product.Client);
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        GenxNamingPlugIn.GenxFile = Path.Combine(dir.FullName, "water.genx");
        File.WriteAllText(GenxNamingPlugIn.GenxFile,
            "<StructureVersioning><Version>2.6.0.0</Version><DataModelCode>7.1.0</DataModelCode><UpdateVersions /></StructureVersioning>");
        // Entry A (priority 1) names GenxNamingPlugIn in this test assembly; entry B (priority 9)
        // names a class that does not exist.
        File.WriteAllText(Path.Combine(dir.FullName, "update.tbp"), string.Format(
            "<PlugIn><Default Type='DocumentStructureUpdatePlugIn' Assembly='{0}' Namespace='' />" +
            "<A Class='GenxNamingPlugIn' Priority='1' /><B Class='Missing' Priority='9' /></PlugIn>",
            typeof(GenxNamingPlugIn).Assembly.Location));
        TbpFile.DefaultDirectories = new[] { dir };
    }

    [Fact]
    public void GetUpdatePlugIns_CreatesTheTbpPlugInsAndTheXmlDataModelsTheyName()
    {
        var failed = new List<PlugInCreationFailedException>();
        // The failure callback records each failure and returns true, so creation goes on past the
        // missing class.
        var plugIns = UpdatePlugInHandler.GetUpdatePlugIns(null, e => { failed.Add(e); return true; }).ToList();
        try
        {
            // Expected result: the GenxNamingPlugIn from entry A, then the data model plug-in made
            // from its genx file, with entry B reported once as "Missing".
            Assert.Equal(2, plugIns.Count);
            Assert.IsType<GenxNamingPlugIn>(plugIns[0]);
            var dataModel = Assert.IsType<FileXMLDocumentStructureUpdatePlugIn>(plugIns[1]);
            Assert.Equal(new DMCodeNumber(7, 1, 0), dataModel.DataModelCode);
            Assert.Equal("Missing", Assert.Single(failed).PlugInName);

            // The input holds the same data model twice plus the genx plug-in; exactly one plug-in
            // with a data model code must remain, and it must be that same instance.
            Assert.Same(dataModel, Assert.Single(UpdatePlugInHandler.CleanPlugIns(new[] { dataModel, plugIns[0], dataModel }), p => p.DataModelCode != null));
        }
        finally
        {
            // Every created plug-in is disposed, even when an assertion fails.
            plugIns.ForEach(p => p.Dispose());
        }
    }

    [Fact]
    public void GetUpdatePlugIns_StopsAtAPlugInThatCannotBeCreatedWhenTold()
    {
        // When the failure callback returns false, the creation failure is thrown as
        // PlugInCreationFailedException and the cause is kept as its inner exception.
        var ex = Assert.Throws<PlugInCreationFailedException>(() =>
            UpdatePlugInHandler.GetUpdatePlugIns(p => false, e => false));
        Assert.IsAssignableFrom<System.Exception>(ex.InnerException);
    }
}

/// <summary>
/// Adds the genx file written by the static constructor to the list of third-party genx files while
/// XML-based update plug-ins are being loaded.
/// </summary>
public class GenxNamingPlugIn : XmlBasedMultiStructureUpdatePlugIn
{
    internal static string GenxFile;

    protected override void OnLoadingXmlBasedUpdatePlugIns(LoadingXmlBasedUpdatePlugInsEventArgs e)
    {
        e.ThirdPartyGenxFileNames.Add(GenxFile);
    }
}
