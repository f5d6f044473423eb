/*
 * Checks StatusDisplayData, bound to the current thread's dispatcher, on two things: its range
 * rules, and the cancel handshake, in which each RequestCancel raises ConfirmCancel until one
 * request has gone through.
 */
using System;
using System.Windows.Threading;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Xunit;

namespace Autodesk.Map.IM.Forms.WpfControls.Tests
{
    // The progress a wizard page shows while its task runs in the background.
    public class StatusDisplayDataTests
    {
        [Fact]
        public void ProgressStepsUpToTheMaximumAndOutOfRangeValuesAreRejected()
        {
            var status = new StatusDisplayData(Dispatcher.CurrentDispatcher) { Maximum = 2 };

            status.PerformStep();
            status.PerformStep();
            // The third step would reach 3, past Maximum 2, and the value is expected to stay at 2
            // rather than throw.
            status.PerformStep();

            Assert.Equal(2, status.Value);
            Assert.Throws<ArgumentOutOfRangeException>(() => status.Value = 3);
            // A Minimum of 2 would equal the Maximum of 2, and it is rejected as well.
            Assert.Throws<ArgumentOutOfRangeException>(() => status.Minimum = 2);
        }

        [Fact]
        public void CancelIsRequestedOnceUnlessAConfirmHandlerVetoesIt()
        {
            var status = new StatusDisplayData(Dispatcher.CurrentDispatcher);
            int asked = 0;
            bool allow = false;
            // Here setting e.Cancel to true agrees to the cancel, while false drops the request.
            status.ConfirmCancel += (sender, e) => { asked++; e.Cancel = allow; };

            status.RequestCancel();
            Assert.False(status.IsCancelRequested());

            allow = true;
            status.RequestCancel();
            // Trace: the first call asks and is refused (asked 1), the second asks and succeeds
            // (asked 2), and the third finds the cancel already requested and does not ask again.
            status.RequestCancel();
            Assert.True(status.IsCancelRequested());
            Assert.Equal(2, asked);
        }
    }
}
