using System;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.Utils
{

    /// <summary>This class upates a specific progress bar with information from an <see cref="FileStream"/></summary>
    public class FileLoadProgress : IDisposable
    {
        private readonly double diffValue;
        private readonly ProgressBar progressBar;
        private readonly bool progressBarVisibleState;
        private readonly FileStream stream;
        private readonly ToolStripProgressBar toolStripProgressBar;
        private readonly bool toolStripProgressBarVisisbleState;
        private bool disposed;
        private double nextPos;

        /// <summary>Creates an new FileLoadProgress instance</summary>
        /// <param name="stream">FileStream to look at</param>
        /// <param name="progressBar">ProgressBar to work with</param>
        public FileLoadProgress([NotNull] FileStream stream, [NotNull] ProgressBar progressBar)
        {
            this.stream = stream;
            this.stream.ByteRead += stream_ByteRead;
            // Stream length divided into 100 steps, e.g. a 2,000-byte file gives 20, so the bar
            // moves about every 20 bytes.
            diffValue = ((double) stream.Length)/100;

            this.progressBar = progressBar;
            // Remembered so Dispose can restore it.
            progressBarVisibleState = this.progressBar.Visible;

            this.progressBar.Visible = true;
            this.progressBar.Minimum = 0;
            this.progressBar.Value = 0;
            this.progressBar.Maximum = 100;

            // Pumps messages so the bar paints before loading blocks this thread.
            Application.DoEvents();
        }

        /// <summary>Creates an new FileLoadProgress instance</summary>
        /// <param name="stream">FileStream to look at</param>
        /// <param name="toolStripProgressBar">toolStripProgressBar to work with</param>
        public FileLoadProgress([NotNull] FileStream stream, [NotNull] ToolStripProgressBar toolStripProgressBar)
            : this(stream, toolStripProgressBar.ProgressBar)
        {
            // The chained constructor already showed the inner bar; the tool strip item is shown
            // here too.
            this.toolStripProgressBar = toolStripProgressBar;

            toolStripProgressBarVisisbleState = this.toolStripProgressBar.Visible;
            this.toolStripProgressBar.Visible = true;

            Application.DoEvents();
        }

        /// <summary>Gets whether this instance is disposed</summary>
        public bool Disposed
        {
            get { return disposed; }
        }

        /// <summary>Gets the progress bar</summary>
        public ProgressBar ProgressBar
        {
            get { return progressBar; }
        }

        /// <summary>Gets the tool strip progress bar</summary>
        public ToolStripProgressBar ToolStripProgressBar
        {
            get { return toolStripProgressBar; }
        }

        /// <summary>Gets the stream</summary>
        public FileStream Stream
        {
            get { return stream; }
        }

        /// <summary>Handles the ByteRead event of the stream. Updates the progress bar.</summary>
        private void stream_ByteRead(object sender, EventArgs e)
        {
            var fileStream = (FileStream) sender;
            // Throttles repaints to about one per percent.
            if (fileStream.Position < nextPos)
            {
                return;
            }
            // Percent read, e.g. position 500 of 2,000 gives 25.
            progressBar.Value = (int)(((double)fileStream.Position / fileStream.Length) * 100);
            progressBar.Refresh();

            Application.DoEvents();

            // Moves the threshold past the position in whole steps, so a large read skips several
            // percent at once.
            while (nextPos < fileStream.Position)
            {
                nextPos += diffValue;
            }
        }


        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Restores the bars' earlier visibility and unhooks the stream. Later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            progressBar.Visible = progressBarVisibleState;
            if (toolStripProgressBar != null)
                toolStripProgressBar.Visible = toolStripProgressBarVisisbleState;

            stream.ByteRead -= stream_ByteRead;
            Application.DoEvents();

            GC.SuppressFinalize(this);
            disposed = true;
        }

        #endregion
    }
}
