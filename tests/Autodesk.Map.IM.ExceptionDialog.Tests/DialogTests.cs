/*
 * Tests the exception dialogs and the error-report manager within one Windows Forms test process.
 * ShowAndClose starts a message-loop timer before a modal call. On a tick that finds open forms,
 * it records every control's Text and presses each form's accept button, so the blocking call
 * returns and its texts can be asserted. CallDialog reaches Dialog's non-public static methods by
 * name through reflection. The report tests take a snapshot of files under
 * CERManager.ReportDirectory, or rewrite or move them, and put them back in finally blocks so each
 * test leaves the folder as it found it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.CER;
using Autodesk.Map.IM.Exception.DbException;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

namespace Autodesk.Map.IM.ExceptionDialog.Tests
{
    // One class, so that the tests that share the report folder do not run in parallel.
    public class DialogTests
    {
        /// <summary>
        /// Read once when the type is initialised. Later tests list, create and temporarily replace
        /// this path, so every test sees the same location.
        /// </summary>
        private static readonly string ReportDirectory = CERManager.ReportDirectory;

        /// <summary>
        /// Gives the configuration tests an exception of a known configuration-related type with a
        /// fixed message that the dialog text can be matched against.
        /// </summary>
        private sealed class ConfigurationException : System.Exception, Autodesk.Map.IM.Exception.IConfigurationRelatedException
        {
            public ConfigurationException() : base("The feature class XY is not configured.") { }
        }

        /// <summary>Shows a dialog, reads the texts of every open form and clicks its accept button.</summary>
        private static List<string> ShowAndClose(Action show)
        {
            var texts = new List<string>();
            // A Windows Forms timer raises Tick through the message loop that a modal ShowDialog
            // runs. Ticks therefore keep arriving while show() blocks, about every 300 ms.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot because clicking or closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Stops ticking once a tick finds any open form, so those forms are read and
                    // dismissed once. Ticks that find no form simply wait for the next interval.
                    timer.Stop();
                    CollectTexts(form, texts);
                    // Clicking the accept button lets the dialog end with its own result; the
                    // configuration test relies on this to get DialogResult.OK. Forms without an
                    // accept button are just closed.
                    if (form.AcceptButton != null) form.AcceptButton.PerformClick(); else form.Close();
                }
            };
            timer.Start();
            // The finally block disposes the timer even when show throws, so no later tick reaches
            // into the next test's forms.
            try { show(); }
            finally { timer.Dispose(); }
            // An empty list means no form was open on any tick before show returned.
            return texts;
        }

        /// <summary>
        /// Collects texts depth first, parent before children. Container controls with empty Text
        /// still add an empty string.
        /// </summary>
        private static void CollectTexts(Control control, List<string> texts)
        {
            texts.Add(control.Text);
            foreach (Control child in control.Controls) CollectTexts(child, texts);
        }

        /// <summary>
        /// Looks the method up by name alone among non-public statics and invokes it with a null
        /// target. The args must match its parameters in count and order, and the result comes back
        /// boxed.
        /// </summary>
        private static object CallDialog(string method, params object[] args) =>
            typeof(Dialog).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);

        [Fact]
        public void WithoutAnInteractiveSessionTheExceptionIsOnlyLogged()
        {
            // Mono reports no interactive session, so the start's handler logs instead of showing.
            var appender = new MemoryAppender();
            // Routes the log4net repository of Dialog's assembly into an in-memory appender, so
            // the logged events can be inspected after the call.
            BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Dialog).Assembly), appender);
            var exception = new ApplicationException("boom");

            // killProcess: false keeps the test host alive after the handler runs.
            Dialog.ShowExceptionDialog(exception, killProcess: false);

            // Single requires exactly one Fatal event. The exception is expected wrapped in an
            // InvalidOperationException whose InnerException is the original.
            LoggingEvent fatal = appender.GetEvents().Single(e => e.Level == Level.Fatal);
            Assert.IsType<InvalidOperationException>(fatal.ExceptionObject);
            Assert.Same(exception, fatal.ExceptionObject.InnerException);
        }

        [Fact]
        public void FatalErrorDialogShowsTheMessagesInnermostFirst()
        {
            // Three levels: the outer ConnectionLostException wraps "socket closed", which wraps
            // "network down".
            var exception = new ConnectionLostException(new ApplicationException("socket closed", new ApplicationException("network down")));

            // Positional arguments to the private ShowFatalError; the same exception fills both
            // exception slots.
            List<string> texts = ShowAndClose(() => CallDialog("ShowFatalError", null, exception, exception, null, null, null, null, false, false));

            string description = texts.Single(t => t.Contains("Error messages:"));
            Assert.StartsWith("A fatal error occurred. The current operation must be aborted.", description);
            // Innermost first means "network down" comes before "socket closed", which comes
            // before the outer exception's message.
            Assert.True(description.IndexOf("network down") < description.IndexOf("socket closed"));
            Assert.True(description.IndexOf("socket closed") < description.IndexOf(exception.Message));
        }

        [Fact]
        public void ConfigurationDialogShowsTheCauseAndClosesWithOk()
        {
            var dialog = new ErrorRelatedToConfigurationDialogDesktop { ErrorMessage = new ConfigurationException().Message };
            DialogResult result = DialogResult.None;

            // The closure captures ShowDialog's result. It is OK only if the closer pressed the
            // form's accept button.
            List<string> texts = ShowAndClose(() => result = dialog.ShowDialog());

            Assert.Equal(DialogResult.OK, result);
            Assert.Contains("The feature class XY is not configured.", texts);
            Assert.Contains("Please ask your administrator to rectify the configuration.", texts);
        }

        [Theory]
        [InlineData(typeof(ConfigurationException), true)]
        [InlineData(typeof(FileNotFoundException), true)]
        [InlineData(typeof(ApplicationException), false)]
        public void ConfigurationRelatedCausesGetTheConfigurationDialog(Type exceptionType, bool expected)
        {
            // Activator.CreateInstance(type, true) also accepts non-public constructors. Per the
            // data, FileNotFoundException counts as configuration-related, while a plain
            // ApplicationException does not.
            Assert.Equal(expected, (bool)CallDialog("IsConfigurationRelated", Activator.CreateInstance(exceptionType, true)));
        }

        [Fact]
        public void ApplicationErrorIsFiledAsErrorReport()
        {
            var exception = new ApplicationException("unexpected state");
            MethodBase method = MethodBase.GetCurrentMethod();
            // Snapshots existing CER_*.txt reports so the Except below isolates the one this call
            // writes. A missing folder counts as no reports.
            string[] before = Directory.Exists(ReportDirectory) ? Directory.GetFiles(ReportDirectory, "CER_*.txt") : new string[0];

            // A report that fails shows a message box, which the closer closes.
            Assert.Empty(ShowAndClose(() => CallDialog("ShowCER", null, exception, exception, method, method.Module.Assembly, null, "Autodesk.Map.IM.X version 1.2")));

            // Single fails if no new report or more than one appeared during the call.
            string report = File.ReadAllText(Directory.GetFiles(ReportDirectory, "CER_*.txt").Except(before).Single());
            Assert.Contains("unexpected state", report);
            Assert.Contains("MethodToBlame: ", report);
            Assert.Contains("AssemblyVersionsCheck: Autodesk.Map.IM.X version 1.2", report);
        }

        [Fact]
        public void MetricsAreCountedAndAnUnreadableFileRaisesUpdateMetricsException()
        {
            string file = Path.Combine(ReportDirectory, "Metrics.txt");
            // Keeps any existing metrics file so the finally block can restore it. Null means
            // there was none.
            string saved = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // Deleting the file starts the count from nothing, so the two calls below must
                // yield exactly one line, "Sessions=2".
                if (saved != null) File.Delete(file);
                CERManager.UpdateMetrics();
                CERManager.UpdateMetrics();
                Assert.Equal(new[] { "Sessions=2" }, File.ReadAllLines(file));

                // A count that is not a number makes the next update fail with
                // UpdateMetricsException.
                File.WriteAllText(file, "Sessions=many");
                Assert.Throws<UpdateMetricsException>(() => CERManager.UpdateMetrics());
            }
            finally
            {
                // Removes the test's file first, then writes back the saved contents if there were
                // any.
                File.Delete(file);
                if (saved != null) File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void ReportThatCannotBeFiledRaisesSendCERExceptionAndLeavesNoDump()
        {
            string saved = ReportDirectory + ".saved";
            // Moves the real report folder aside and puts a plain file at its path, so nothing can
            // be filed into it.
            if (Directory.Exists(ReportDirectory)) Directory.Move(ReportDirectory, saved);
            File.WriteAllText(ReportDirectory, "a file where the report folder belongs");
            try
            {
                Assert.Throws<SendCERException>(() => CERManager.StartCERProcess(new ApplicationException(), null));
                // Besides the exception, no temporary CER_*.tmp file may remain in the parent
                // folder.
                Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(ReportDirectory), "CER_*.tmp"));
            }
            finally
            {
                // The placeholder file must go before the folder can be moved back to the same
                // path.
                File.Delete(ReportDirectory);
                if (Directory.Exists(saved)) Directory.Move(saved, ReportDirectory);
            }
        }
    }
}
