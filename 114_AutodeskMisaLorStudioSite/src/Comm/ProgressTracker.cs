/*
 * Tracks the elapsed time and percent progress of a request sequence and raises Progress and
 * BusyChanged events. Initialize resets the phase count and marks the tracker busy. Each
 * StartPhase bumps the count and reports progress, Stop reports completion and clears busy, and
 * Abort only clears busy. The cancel flag set by CancelRequest is cleared whenever the tracker
 * becomes busy again.
 */
using System;

namespace Autodesk.MisaLor.Studio.Site.Comm
{
	// This class tracks elapsed time for operations and reports
	// progress via event.
	internal class ProgressTracker
	{
        internal enum Sequence
        {
	       ExecutePendingGetRequest1,
           ExecutePendingGetRequest2,
           ExecutePendingGetRequest3,
           ExecutePendingMultipartPostRequest
        }

        internal enum Phase
        {
            GetRequestCreation,
            GetRequestGetResponse,
            GetRequestSaveResponseToFile,
            GetRequestSaveResponseToString,
            GetRequestDeserializeXml,
            PostRequestCreation,
            PostRequestWriteRequestStream,
            PostRequestGetResponse
        }

		// Constructor.
		internal ProgressTracker()
		{
		}

		// Mark the beginning of a processing phase.
		internal void StartPhase(Phase phase, int workLoad)
		{
			// Time is taken only at the first phase after Initialize, so elapsed time spans the
			// whole sequence rather than the latest phase.
			if (this.phaseCount == 0)
				this.startTime = System.DateTime.Now;
			this.phaseCount++;
			this.ReportProgress(0.0);
		}

		internal void ReportProgress(double phaseCompletionFactor)
		{
			System.TimeSpan elapsedTime = System.DateTime.Now - this.startTime;
			// Special case since progress uses 8 phases instead of 4 and
			// we want a smooth progress bar.
			int progress;
			// Multipart posts report the given factor directly, e.g. 0.5 gives 50. Other sequences
			// ignore the factor and step by phase, e.g. phaseCount 1 gives 50 and phaseCount 3
			// gives 100.
			if (this.sequence == Sequence.ExecutePendingMultipartPostRequest)
				progress = (int)(phaseCompletionFactor * 100.0);
			else
				progress = (this.phaseCount + 1) * 25;
			// A phaseCount of 4 or more would give 125 or above, so the value is clamped to 100.
			if (progress > 100)
				progress = 100;
			ProgressEventArgs progressEvent =
				new ProgressEventArgs(elapsedTime, progress);
			if (this.Progress != null)
				this.Progress(this, progressEvent);
		}

		// Holds the time at which the last phase began.
		private System.DateTime startTime;

		// Counts phases started.
		private int phaseCount;

		internal void Initialize(Sequence sequence, Operation unused)
		{
			this.phaseCount = 0;
			this.sequence = sequence;
			this.SetBusy(true);
		}

		internal void Stop()
		{
			// For multipart posts this reports 100; other sequences report by phase count.
			this.ReportProgress(1.0);
			this.SetBusy(false);
		}

		/// <summary>
		/// Clears busy without a final progress report.
		/// </summary>
		internal void Abort()
		{
			this.SetBusy(false);
		}

        internal event EventHandler BusyChanged;
        internal event ProgressEventHandler Progress;

		private Sequence sequence;

        internal bool Busy
        {
            get 
            {
                return busy;
            }
        }

        internal void CancelRequest()
        {
            this.requestCancelled = true;
        }

        internal bool RequestCancelled
        {
            get
            {
                return requestCancelled;
            }
        }

        private bool busy;
        private void SetBusy(bool value)
        {
            if (this.busy != value)
            {
                // Only a change from false to true resets cancellation, so a cancel requested
                // while busy stays visible until the next Initialize.
                if (value)
                {
                    this.requestCancelled = false;
                }
                this.busy = value;
                // Raised only on an actual change, so repeated calls with the same value raise
                // nothing.
                if (this.BusyChanged != null)
        {
                    this.BusyChanged(this, System.EventArgs.Empty);
                }
            }
        }

        private bool requestCancelled;
	}
}
