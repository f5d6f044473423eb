/*
 * Loads the structure update plug-ins from the construction plug-in file and checks what they
 * report. The plug-ins are created in the file's order, and both report the extension category. A
 * stub plug-in stands in for other data models, so the dimension plug-in's compatibility check can
 * be run against made-up lists of neighbours.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Construct.DataModel;
using Autodesk.Map.IM.Construct.DataStructureDimension;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Construct.Tests
{
    /// <summary>
    /// The COGO and dimension data models install through the structure update plug-ins of the plug-in file;
    /// the dimension model can only be installed together with the COGO model.
    /// </summary>
    public class StructureUpdatePlugInsTests
    {
        private sealed class OtherPlugIn : DocumentStructureUpdatePlugIn
        {
            private readonly DMCodeNumber code;
            public OtherPlugIn(DMCodeNumber code) { this.code = code; }
            public override DMCodeNumber DataModelCode => code;
            public override string DataModelCodeText => code.ToString();
            public override VersionNumber GetCurrentVersion() => new VersionNumber(1, 0, 0);
            protected override List<DocumentStructureUpdateVersionBase> GetRawVersionSteps() => new List<DocumentStructureUpdateVersionBase>();
        }

        [Fact]
        public void ThePlugInFileCreatesBothStructureUpdatesAndTheDimensionModelNeedsTheCogoModel()
        {
            // The plug-in file is read from the test's base directory, the same folder the other
            // tests set as the default plug-in directory.
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Construct.tbp")));
            var created = file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn)
                .Select(d => new Autodesk.Map.IM.Forms.PlugIn(d).CreateInstance()).ToArray();
            // The indices rely on the definitions coming back in the file's order: CoGo first,
            // then dimension.
            Assert.IsType<CogoUpdatePlugIn>(created[0]);
            var dimension = Assert.IsType<DimensionUpdatePlugIn>(created[1]);
            // both are extensions, which the update sorts before the other models
            Assert.All(created.Cast<DocumentStructureUpdatePlugIn>(), p => Assert.Equal(CategoryType.Extension, p.Category()));

            string message;
            // The first neighbour carries an arbitrary code that is not CoGo's; adding one with
            // CoGo's code is what makes the list acceptable, and success leaves the message null.
            Assert.True(dimension.IsCompatible(new List<DocumentStructureUpdatePlugIn> { new OtherPlugIn(new DMCodeNumber(9, 1, 0)), new OtherPlugIn(CogoUpdatePlugIn.DMCode) }, out message));
            Assert.Null(message);
            // With only the unrelated neighbour the check fails and explains why in the out
            // message.
            Assert.False(dimension.IsCompatible(new List<DocumentStructureUpdatePlugIn> { new OtherPlugIn(new DMCodeNumber(9, 1, 0)) }, out message));
            Assert.Equal("The dimension extension requires the CoGo extension.", message);
            // A missing list is rejected outright rather than treated as empty.
            Assert.Throws<ArgumentNullException>(() => dimension.IsCompatible(null, out message));
        }
    }
}
