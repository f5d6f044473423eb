/*
 * Checks the job manager's plug-in file and two of its small forms. The first test creates every
 * dialog plug-in the file declares, plus its single option page. The second drives the lock
 * confirmation box by clicking its private buttons, which it reads by field name through
 * reflection. The third builds the template name form on a document with no connection and runs
 * its private name check directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.JobManager.Desktop;
using Autodesk.Map.IM.JobManager.JobExplorer.Desktop;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The job manager joins the program through its plug-in file: the job dialog's plug-in, the lock-features button's
    /// dialog plug-in and the job option page
    /// are created from it.
    /// </summary>
    public class PlugInTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheJobAndLockFeaturesDialogPlugInsAndTheJobOptionPage()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.JobManager.tbp")));

            // Every declared dialog plug-in is created, in the order the file lists them; the type
            // checks below depend on that order.
            var dialogPlugIns = file.GetPlugInDefinitions(PlugInType.DialogPlugIn).Select(d => new Forms.PlugIn(d).CreateInstance()).ToArray();
            Assert.Equal(2, dialogPlugIns.Length);
            Assert.IsType<DialogPlugIn>(dialogPlugIns[0]);
            Assert.IsType<LockFeaturesDialogPlugIn>(dialogPlugIns[1]);
            // Single fails unless exactly one option page is declared; the page is disposed at the
            // end of the block.
            using (var page = Assert.IsType<JobDesktopOptionPage>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentOptionPage).Single()).CreateInstance()))
            {
                Assert.NotNull(page);
            }
        }
    }

    /// <summary>
    /// The box that asks before features are locked to a job: a yes/no question, or a message the user only
    /// acknowledges.
    /// </summary>
    public class LockFeaturesConfirmBoxTests
    {
        /// <summary>
        /// Reads a button from its private field by name; a renamed field makes GetField return
        /// null and the read throw.
        /// </summary>
        private static Button ButtonOf(LockFeaturesConfirmBox box, string name)
        {
            return (Button)typeof(LockFeaturesConfirmBox).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        [Fact]
        public void AYesNoBoxAnswersYesOrNo()
        {
            using (var box = new LockFeaturesConfirmBox(LockFeaturesConfirmBox.Buttons.YesNo))
            {
                box.Message = "Lock 3 features?";
                Assert.Equal("Lock 3 features?", box.Message);
                // Shown before clicking: PerformClick raises Click only when the button can be
                // selected, which needs a visible form.
                box.Show();
                ButtonOf(box, "btn1").PerformClick();
                Assert.Equal(DialogResult.Yes, box.DialogResult);
            }

            // A fresh box for the second answer, since the first click has already set the earlier
            // box's DialogResult.
            using (var box = new LockFeaturesConfirmBox(LockFeaturesConfirmBox.Buttons.YesNo))
            {
                box.Show();
                ButtonOf(box, "btn2").PerformClick();
                Assert.Equal(DialogResult.No, box.DialogResult);
            }
        }

        [Fact]
        public void AnOkBoxHidesTheFirstButtonAndAnswersOk()
        {
            using (var box = new LockFeaturesConfirmBox(LockFeaturesConfirmBox.Buttons.Ok))
            {
                box.ErrorMessage = "The features are locked by another job.";
                // Visible on a control reports false while its form is hidden, so the box must be
                // shown for the visibility checks to mean anything.
                box.Show();
                Assert.False(ButtonOf(box, "btn1").Visible);
                Assert.True(ButtonOf(box, "btn2").Visible);
                // With the first button hidden, the second one carries the acknowledgement and
                // answers OK rather than No.
                ButtonOf(box, "btn2").PerformClick();
                Assert.Equal(DialogResult.OK, box.DialogResult);
            }
        }
    }
}

namespace Autodesk.Map.IM.JobManager.Tests
{
    /// <summary>
    /// The job template form of the job manager's admin page: a template needs a name before it can be confirmed.
    /// </summary>
    public class AdminFormJobSelectFeatureClassTests
    {
        private sealed class TestApplication : Forms.ApplicationImpl
        {
            protected override void LogOutSysConnection(bool ignoreErrors)
            {
            }
        }

        [Fact]
        public void ATemplateWithoutAName_CannotBeConfirmedAndTheBoxAsksForOne()
        {
            // A bare document from its non-public constructor, with no connection; the form is
            // given null as its second argument.
            var document = (Forms.Document)Activator.CreateInstance(typeof(Forms.DocumentImplementation), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { new TestApplication().Documents }, null);
            using (var form = new Administrator.AdminFormJobSelectFeatureClass(document, null))
            {
                // The private check runs on the form's empty name box without the form being
                // shown.
                typeof(Administrator.AdminFormJobSelectFeatureClass).GetMethod("ValidateTemplateName", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

                Button ok = (Button)typeof(Administrator.AdminFormJobSelectFeatureClass).GetField("btnOK", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var box = (TextBox)typeof(Administrator.AdminFormJobSelectFeatureClass).GetField("textBox1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                var errors = (ErrorProvider)typeof(Administrator.AdminFormJobSelectFeatureClass).GetField("errorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // An empty name disables OK and puts the Set Name text on the name box through the
                // error provider.
                Assert.False(ok.Enabled);
                Assert.Equal("Set Name", errors.GetError(box));
            }
        }
    }
}
