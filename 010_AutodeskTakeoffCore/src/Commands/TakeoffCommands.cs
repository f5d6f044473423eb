#region namespace

namespace Autodesk.Takeoff.Core.Commands
{
    using System;
    using Autodesk.Takeoff.Common;
    using Autodesk.Takeoff.Common.Interfaces;
    using Autodesk.Takeoff.Common.Data;
    using Autodesk.Takeoff.Core.Entities;
    using Autodesk.Takeoff.Core.Entities.UI;
    using Autodesk.Takeoff.Utilities.Diagnostics;
    using System.Windows.Forms;
    using Autodesk.Takeoff.Core.Properties;
    #endregion

    /// <summary>
    /// Class implementation for open takeoff command
    /// </summary>
    internal class OpenUndoableCommand : AUndoableCommand
    {
        #region Data

        /// <summary>
        /// File name
        /// </summary>
        private string mFileName = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the OpenUndoableCommand class
        /// </summary>
        /// <param name="takeoffInstance">Takeoff Instance</param>
        public OpenUndoableCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance, false, false, true)
        {
            // this command is alsways enabled - overwrite base class property
            this.Enabled = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets file name
        /// </summary>
        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }
        #endregion

        #region Public method(s)

        /// <summary>
        /// Executes all the internal takeoff methods
        /// </summary>
        public override void DoExecute()
        {
            // Every path out of this method must pop this timer. The early return below pops it
            // before leaving.
            MetricMonitor.Instance.Push(new MonitorItemTimer("OpenFile"));
            MetricMonitor.Instance.WriteInfo("FileName", FileName);

            // An empty file name does nothing beyond recording the metric.
            if (!string.IsNullOrEmpty(this.FileName))
            {
                // open existing file
                ITakeoffCore takeoffCore = this.mTakeoffInstance.TakeoffCore;
                if (takeoffCore == null)
                {
                    // Pops here because the return skips the pop at the end of the method.
                    MetricMonitor.Instance.Pop();
                    return;
                }
                // Open failures are reported to the user and not rethrown, so execution always
                // reaches the final pop.
                try
                {
                    this.TakeoffInstance.OpenProject(FileName);
                }
                catch (OutOfMemoryException)
                {
                    MetricMonitor.Instance.WriteInfo("Failed to open project", "Out of memory");
                    MessageBox.Show(Properties.Resources.STR_OUTOFMEMORY_EXCEPTION_MESSAGE, this.TakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
                catch (Exception e)
                {
                    MetricMonitor.Instance.WriteInfo("Failed to open project", e.Message);
                    MessageBox.Show(e.Message, this.TakeoffInstance.TakeoffApplication.ApplicationProductName);
                }
            }

            MetricMonitor.Instance.Pop();
        }

        /// <summary>
        /// Implementation of this function required by the interface
        /// No-op undo function - We don't need to Undo the Open
        /// </summary>
        public override void Undo()
        {
        }

        /// <summary>
        /// Implementation of this function required by the interface
        /// No-op redo function - We don't need to Redo the Open
        /// </summary>
        public override void Redo()
        {
        }
        #endregion
    }

    /// <summary>
    /// Does nothing on execute, undo or redo. Its only effect is whatever the base command does
    /// when it is created or run.
    /// </summary>
    internal class ResetCommand : AUndoableCommand
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ResetCommand class
        /// </summary>
        /// <param name="takeoffInstance">Takeoff Instance</param>
        public ResetCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance, false, false, true)
        {
        }
        #endregion

        #region Public method(s)

        /// <summary>
        /// No-op execute function
        /// </summary>
        public override void DoExecute()
        {
        }

        /// <summary>
        /// Implementation of this function required by the interface
        /// No-op undo function
        /// </summary>
        public override void Undo()
        {
        }

        /// <summary>
        /// Implementation of this function required by the interface
        /// No-op redo function
        /// </summary>
        public override void Redo()
        {
        }
        #endregion
    }

}
