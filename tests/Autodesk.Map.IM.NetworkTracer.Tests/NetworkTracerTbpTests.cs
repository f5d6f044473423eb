using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

/// <summary>
/// The network tracer joins each document and each dialog through its plug-in file: the document
/// plug-in puts the tracer in the logical topology menu, the dialog plug-in adds the tracing menu to
/// the dialogs of traceable classes and finds the document plug-in among the document's plug-ins.
/// </summary>
public class NetworkTracerTbpTests
{
    private static readonly TbpFile File = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.NetworkTracer.tbp")));

    [Fact]
    public void ThePlugInFileCreatesTheTracersDocumentPlugIn()
    {
        var definition = File.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
        var plugIn = new PlugIn(definition);

        Assert.IsType<Autodesk.Map.IM.NetworkTracer.DocumentPlugIn>(plugIn.CreateInstance());
    }

    [Fact]
    public void ThePlugInFileCreatesTheTracersDialogPlugIn()
    {
        var definition = File.GetPlugInDefinitions(PlugInType.DialogPlugIn).Single();

        Assert.IsType<Autodesk.Map.IM.NetworkTracer.DialogPlugIn>(new PlugIn(definition).CreateInstance());
    }
}
