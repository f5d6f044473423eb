/*
 * Runs a ProgressBar whose worker delegate receives the status and the bar's Data, then inspects
 * the arguments passed to Finished. The assertions come after the using block, so both tests
 * expect ShowProgressBar, with ExecuteInGuiThreadOnDesktop set, to have run the worker and raised
 * Finished before it returns.
 */
using System;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    /// <summary>
    /// The progress bar a module runs a function on features with: its worker gets the bar's data
    /// and Finished reports how the worker ended.
    /// </summary>
    public class ProgressBarTests
    {
        [Fact]
        public void TheWorkerGetsTheDataAndFinishedReportsSuccess()
        {
            string seen = null;
            ProgressBarEventArgs finished = null;
            using (var bar = new ProgressBar<string>(true, (status, data) => seen = data))
            {
                bar.ExecuteInGuiThreadOnDesktop = true;
                bar.Data = "pipes";
                bar.Finished += (sender, e) => finished = e;

                bar.ShowProgressBar("Working", false);
            }

            Assert.Equal("pipes", seen);
            Assert.True(finished.Succeeded);
            Assert.Null(finished.Exception);
        }

        [Fact]
        public void AWorkerThatThrowsFinishesUnsuccessfullyWithItsException()
        {
            var thrown = new InvalidOperationException("no pipes");
            ProgressBarEventArgs finished = null;
            using (var bar = new ProgressBar<int>(true, (status, data) => throw thrown))
            {
                bar.ExecuteInGuiThreadOnDesktop = true;
                // The handler marks the exception handled, and the test then expects
                // ShowProgressBar to return without throwing.
                bar.Finished += (sender, e) => { finished = e; e.ExceptionHandled = true; };

                bar.ShowProgressBar("Working", false);
            }

            Assert.False(finished.Succeeded);
            // Finished is expected to carry the very exception object the worker threw, not a
            // wrapper around it.
            Assert.Same(thrown, finished.Exception);
        }
    }
}
