/*
 * Tests StatusDisplayData, the progress an automatic wizard page reports, each instance built on
 * the current thread's dispatcher. The tests check three things: stepping stops at Maximum,
 * out-of-range settings throw without changing the current value, and a ConfirmCancel handler
 * decides whether RequestCancel leaves a recorded request.
 */
using System;
using System.Windows.Threading;
using Autodesk.Gis.UI.WizardFramework.Wizard.Pages;
using Xunit;

namespace Autodesk.Gis.UI.WizardFramework.Tests
{
    // The progress an automatic wizard page shows while its task runs in the background.
    public class StatusDisplayDataTests
    {
        [Fact]
        public void ProgressStepsUpToTheMaximumAndNoFurther()
        {
            // The third PerformStep would pass Maximum 2, so Value must stay at 2 instead of going
            // beyond it.
            var status = new StatusDisplayData(Dispatcher.CurrentDispatcher) { Maximum = 2 };

            status.PerformStep();
            status.PerformStep();
            status.PerformStep();

            Assert.Equal(2, status.Value);
        }

        [Fact]
        public void RangeAndValueOutsideTheRangeAreRejected()
        {
            // The initializer sets Minimum, then Maximum, then Value, so 15 already lies inside
            // 10..20 when it is assigned. Every rejected assignment below must leave it at 15.
            var status = new StatusDisplayData(Dispatcher.CurrentDispatcher) { Minimum = 10, Maximum = 20, Value = 15 };

            // Minimum equal to Maximum is refused from either side, so the range can never become
            // empty. 9 and 21 lie just outside 10..20, and an UpdateInterval of 0 is refused as
            // well.
            Assert.Throws<ArgumentOutOfRangeException>(() => status.Minimum = 20);
            Assert.Throws<ArgumentOutOfRangeException>(() => status.Maximum = 10);
            Assert.Throws<ArgumentOutOfRangeException>(() => status.Value = 9);
            Assert.Throws<ArgumentOutOfRangeException>(() => status.Value = 21);
            Assert.Throws<ArgumentOutOfRangeException>(() => status.UpdateInterval = 0);
            Assert.Equal(15, status.Value);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, false)]
        public void CancelIsRequestedUnlessAConfirmHandlerVetoesIt(bool confirm, bool requested)
        {
            var status = new StatusDisplayData(Dispatcher.CurrentDispatcher);
            // The handler's e.Cancel gives the outcome: true leads to a recorded request and false
            // to none.
            status.ConfirmCancel += (sender, e) => e.Cancel = confirm;

            status.RequestCancel();

            Assert.Equal(requested, status.IsCancelRequested());
            // ResetCancelRequest clears the flag in both cases.
            status.ResetCancelRequest();
            Assert.False(status.CancelRequested);
        }
    }
}
