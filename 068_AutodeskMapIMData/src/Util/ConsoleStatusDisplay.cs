/*
 * Prints a job's progress to the console as a percentage, optionally followed by the status text.
 * Setting Value or Status rebuilds the line, and the line is printed only when it differs from the
 * last one printed, so steps within the same percent produce no output. The cancel calls only set
 * and clear a flag for the job to poll.
 */
using System;
using System.Globalization;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Util
{
    /// <summary>
    /// Shows a job's progress on the console for the batch clients: one line whenever the
    /// percentage, or the status text where it is shown, changes.
    /// </summary>
    public class ConsoleStatusDisplay : IStatusDisplay
    {
        private readonly bool showStatus;
        private bool cancelRequested;
        private int value;
        private string status;
        /// <summary>
        /// Null at first, so the first Write always prints.
        /// </summary>
        private string lastLine;

        /// <param name="showStatus">true to print the status text beside the percentage.</param>
        public ConsoleStatusDisplay(bool showStatus)
        {
            this.showStatus = showStatus;
        }

        public int UpdateInterval { get; set; }

        public int Minimum { get; set; }

        public int Maximum { get; set; }

        public int Value
        {
            get { return value; }
            set
            {
                this.value = value;
                Write();
            }
        }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                Write();
            }
        }

        public bool CancelRequested
        {
            get { return cancelRequested; }
        }

        public void PerformStep()
        {
            // Stepping stops at Maximum, so extra steps leave the value and the output unchanged.
            if (Value < Maximum)
            {
                Value++;
            }
        }

        public bool IsCancelRequested()
        {
            return cancelRequested;
        }

        public void RequestCancel()
        {
            cancelRequested = true;
        }

        public void ResetCancelRequest()
        {
            cancelRequested = false;
        }

        private void Write()
        {
            int range = Maximum - Minimum;
            // With Minimum 0, Maximum 200 and value 50, this gives 50*100/200 = 25. The product is
            // computed as long so large values cannot overflow int, and an empty or inverted range
            // shows 0.
            long percent = range > 0 ? (long)(value - Minimum) * 100 / range : 0;
            string line = showStatus
                ? string.Format(CultureInfo.CurrentCulture, Resources.ConsoleStatusDisplayFormatStringWithStatus, percent, status)
                : string.Format(CultureInfo.CurrentCulture, Resources.ConsoleStatusDisplayFormatStringOnlyPercentage, percent);
            if (line != lastLine)
            {
                lastLine = line;
                Console.WriteLine(line);
            }
        }
    }
}
