using System;
using System.Linq;
using Autodesk.Map.IM.Forms.Events;
using Xunit;

namespace Autodesk.Map.IM.Forms.Basis.Tests
{
    /// <summary>
    /// The model dialog fly-in (without the record dialog plug-in beside it), as the shipped tbp gives it to every form and as 016's
    /// ModelTableManager looks it up by class name, on the form of a model table: PIPE_MODEL is the
    /// attribute class that VALVE names as its model; PIPE is a plain table.
    /// </summary>
    public class ModelDialogFlyInTests : IDisposable
    {
        private readonly RecordDialogModel model = new RecordDialogModel(new[] { TbpReader.PlugInType.DialogFlyIn }, "Autodesk.Map.IM.Forms.Basis.tbp");

        public ModelDialogFlyInTests()
        {
            model.Execute("create table TB_ATTRIBUTE (ID integer primary key, NAME varchar(100), CAPTION varchar(100), DESCRIPTION varchar(100), F_CLASS_ID integer, UNIT_ID integer, IS_SYSTEM integer)");
            model.Execute("create table TB_UNIT_TYPE (ID integer primary key, NAME varchar(100), CAPTION varchar(100), EXP_LENGTH integer, EXP_MASS integer, EXP_TIME integer, EXP_ELECTRICCURRENT integer, EXP_TEMPERATURE integer, EXP_LUMINOUSINTENSITY integer, EXP_SUBSTANCEAMOUNT integer, ID_MAJOR_UNIT integer, ID_MINOR_UNIT integer)");
            model.Table("PIPE_MODEL", new[] { "NAME" }, new string[0], "FID");
            model.Table("VALVE", new[] { "NAME" }, new string[0], "FID");
            model.Execute("insert into PIPE_MODEL (FID, NAME) values (1, 'steel')");
            model.Execute("insert into PIPE_MODEL (FID, NAME) values (2, 'plastic')");
            model.Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'NETWORK', 'Network')");
            model.Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (8, 'PIPE_MODEL', 'Pipe model', 'T', 1, 0, 0, 1)");
            model.Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID, MODEL_F_CLASS_ID) values (9, 'VALVE', 'Valve', 'T', 1, 0, 0, 1, 8)");
            model.Execute("insert into TB_GN_DIALOG (ID, DIALOGNAME, TABLENAME, KEYCOLUMNNAME, CAPTION, DEFAULTMODE) values (6, 'PIPE_MODEL', 'PIPE_MODEL', 'FID', 'Pipe model', 0)");
        }

        public void Dispose() => model.Dispose();

        private static ModelDialogFlyIn FlyIn(Dialog dialog)
        {
            // the name ModelTableManager.OpenModelDialog asks the model form's plug-ins for
            PlugIn plugIn = dialog.PlugIns.Item("Autodesk.Map.IM.Forms.Basis.ModelDialogFlyIn");
            Assert.NotNull(plugIn);
            return Assert.IsType<ModelDialogFlyIn>(plugIn.PlugInObject);
        }

        [Fact]
        public void OnlyTheModelTablesFormShowsTheStripWithApplyOffWithoutAnOpener()
        {
            Dialog pipe = model.Open("PIPE");
            Assert.False(FlyIn(pipe).LicenseAvailable());

            Dialog pipeModel = model.Open("PIPE_MODEL");
            ModelDialogFlyIn flyIn = FlyIn(pipeModel);
            Assert.True(flyIn.LicenseAvailable());
            Button apply = flyIn.Controls.OfType<Button>().Single(b => b.Text == "Apply");
            Assert.Contains(flyIn.Controls.OfType<Button>(), b => b.Text == "Cancel");

            // Apply copies the chosen model onto the form that opened this one, so without an
            // opener it stays off (listing the records themselves needs the form's controls, whose
            // type does not load under Mono)
            RecordDialogModel.Raise(pipeModel, "Requeried", new RecordFilteringEventArgs { Filter = "" });
            Assert.False(apply.Enabled);
        }
    }
}
