using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

/// <summary>
/// The workflows module joins each document through its plug-in file; the module's code finds its
/// document plug-in among the document's plug-ins by type.
/// </summary>
public class WorkflowsTbpTests
{
    [Fact]
    public void ThePlugInFileCreatesTheWorkflowsDocumentPlugIn()
    {
        var file = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Workflows.tbp"));
        var definition = new TbpFile(file).GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();

        Assert.IsType<Autodesk.Map.IM.Workflows.DocumentPlugIn>(new PlugIn(definition).CreateInstance());
    }
}
