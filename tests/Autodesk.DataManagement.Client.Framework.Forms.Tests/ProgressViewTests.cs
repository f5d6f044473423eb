/*
 * Tests the progress view from Library.GetProgressView, the parent rule of WindowSettings and the
 * restrictions dialog. ShowDialog is given a running task and a cancellation source. The first
 * test expects the call to return once the task ends, with the last report still on the dialog and
 * nothing cancelled. The second test closes the dialog while the task is still looping and expects
 * that to cancel the source. The restrictions test checks how the number of distinct objects picks
 * the description template, and how continuation picks the buttons.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Forms.Tests
{
    public class ProgressViewTests
    {
        [Fact]
        public void ProgressView_ShowsReportsAndClosesWhenTheTaskEnds()
        {
            IProgressView view = Library.GetProgressView("Get files");
            var cancel = new CancellationTokenSource();
            // The first sleep lets the report arrive while the dialog is already showing; the
            // second keeps the dialog open after the report, so it is closed by the task ending
            // and not by the report.
            Task task = Task.Run(() =>
            {
                Thread.Sleep(200);
                // A two-argument value appears as "File: a.ipt" and a one-argument value as its
                // text alone, and the lines are joined with Environment.NewLine, as the assert on
                // Values shows.
                view.ReportProgress("Downloading", new[] { new ProgressValue("File", "a.ipt"), new ProgressValue("2 of 3") }, 50);
                Thread.Sleep(200);
            });

            // The asserts that follow expect this call to block until the task has completed and
            // the dialog has hidden itself.
            view.ShowDialog(task, cancel);

            var dialog = (ProgressDialog)view;
            Assert.True(task.IsCompleted);
            Assert.False(dialog.Visible);
            Assert.Equal("Get files", dialog.Text);
            Assert.Equal("Downloading", dialog.Header);
            Assert.Equal("File: a.ipt" + Environment.NewLine + "2 of 3", dialog.Values);
            Assert.Equal(50, dialog.Percent);
            // A task that ends normally must leave the cancellation source untouched.
            Assert.False(cancel.IsCancellationRequested);
            dialog.Dispose();
        }

        [Fact]
        public void ProgressView_ClosedBeforeTheTaskEndsCancelsIt()
        {
            IProgressView view = Library.GetProgressView("Get files");
            var cancel = new CancellationTokenSource();
            Task task = Task.Run(() =>
            {
                // The loop ends only when the source is cancelled, so the task can finish only if
                // closing the dialog cancels it.
                while (!cancel.IsCancellationRequested)
                {
                    Thread.Sleep(20);
                }
            });
            var dialog = (ProgressDialog)view;
            // Closing from Shown acts as a user closing the dialog as soon as it appears, while
            // the task is still running.
            dialog.Shown += (s, e) => view.Close();

            view.ShowDialog(task, cancel);

            Assert.True(cancel.IsCancellationRequested);
            // The five-second timeout turns a missing cancellation into a failed assert instead of
            // a hung test.
            Assert.True(task.Wait(5000));
            dialog.Dispose();
        }

        [Fact]
        public void WindowSettings_TakesAHandleOnlyForASpecificWindowOrAFormsControl()
        {
            var settings = new WindowSettings();
            settings.SetParent(WindowSettings.ParentType.WindowsFormsControl, new IntPtr(42));
            Assert.Equal(WindowSettings.ParentType.WindowsFormsControl, settings.ParentAlgorithm);
            Assert.Equal(new IntPtr(42), settings.ParentWindowHandle);

            // A handle with NoParent is refused with InvalidOperationException, while
            // WindowsFormsControl keeps both the type and the handle.
            Assert.Throws<InvalidOperationException>(() => settings.SetParent(WindowSettings.ParentType.NoParent, new IntPtr(42)));
        }
    }
}

namespace Autodesk.DataManagement.Client.Framework.Forms.Tests
{
    public class RestrictionsDialogTests
    {
        [Fact]
        public void Restrictions_NameTheSingleObjectAndOfferContinuation()
        {
            var settings = new ShowRestrictionsSettings("Download", ShowRestrictionsSettings.IconType.Info);
            settings.AddRestriction(new Restriction("a.ipt", "Checked out by someone else"));
            // Both restrictions name a.ipt, so they count as one object: the singular template is
            // filled with the name, yet the list still shows both rows.
            settings.AddRestriction(new Restriction("a.ipt", "Locked"));
            settings.SetDescription("{0} can't be downloaded.", "{0} files can't be downloaded.");
            // Allowing continuation gives the buttons No and Yes, in that order.
            settings.AllowContinuation("Download the rest?");

            using (var dialog = new RestrictionsDialog(settings))
            {
                Assert.Equal("Download", dialog.Text);
                Assert.Equal("a.ipt can't be downloaded.", dialog.Description.Text);
                Assert.Equal(2, dialog.List.Items.Count);
                Assert.Equal("Locked", dialog.List.Items[1].SubItems[1].Text);
                Assert.Equal(new[] { DialogResult.No, DialogResult.Yes }, dialog.Buttons.Select(b => b.DialogResult).ToArray());
            }

            // No continuation and two different objects: the plural template is filled with the
            // count 2, and Cancel is the only button.
            var closeOnly = new ShowRestrictionsSettings("Download", ShowRestrictionsSettings.IconType.Error);
            closeOnly.AddRestriction(new Restriction("a.ipt", "Locked"));
            closeOnly.AddRestriction(new Restriction("b.ipt", "Locked"));
            closeOnly.SetDescription("{0} can't be downloaded.", "{0} files can't be downloaded.");
            using (var dialog = new RestrictionsDialog(closeOnly))
            {
                Assert.Equal("2 files can't be downloaded.", dialog.Description.Text);
                Assert.Equal(new[] { DialogResult.Cancel }, dialog.Buttons.Select(b => b.DialogResult).ToArray());
            }
        }
    }
}
