using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Workflows.Properties;
using Microsoft.CodeAnalysis;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// WorkflowChecker is a helper type that allows clients to verify 
    /// the scripts in the Workflows of a specified document are syntax correct.
    /// The results from a source analysis are stored into its string Result.
    /// </summary>
    /// <example>  
    /// <code>
    /// WorkflowChecker checker = new WorkflowChecker(document);
    /// checker.Check();  
    /// if(checker.Result.Count > 0)
    ///	{
    ///   MessageBox.Show("Errors found in the active document.");       
    /// }
    /// </code>
    /// </example>
    public class WorkflowChecker
    {
        private readonly Document _Document;
        private List<string> _Result = new List<string>();
        /// <summary>
        /// Stays null until first read, then the getter fills in a display that does nothing.
        /// </summary>
        private IStatusDisplay _StatusDisplay;

        /// <summary>
        /// Initializes a new instance for the given document.
        /// </summary>
        public WorkflowChecker(Document document)
        {
            _Document = document;            
        }


        /// <summary>
        /// Gets the document whose workflows are checked.
        /// </summary>
        public Document Document
        {
            get { return _Document; }
        }

        /// <summary>
        /// Gets the lines reported by the last check.
        /// </summary>
        public List<string> Result
        {
            get { return _Result; }
        }

        /// <summary>
        /// Gets or sets the status display used while checking.
        /// </summary>
        public IStatusDisplay StatusDisplay
        {
            get
            {
                // A null display is replaced on read, so Check never needs a null test even when
                // no display was assigned.
                if (_StatusDisplay == null)
                {
                    _StatusDisplay = new DummyStatusDisplay();
                }

                return _StatusDisplay;
            }
            set { _StatusDisplay = value; }
        }

        /// <summary>
        /// This method defines what should happen when a source analysis is being run
        /// It will clear all existing results, then compile the script of each workflow
        /// and add the errors found to the results.
        /// </summary>
        public void Check()
        {
            // Results from an earlier run are dropped, so Result only ever reflects the latest
            // check.
            _Result.Clear();
            this.StatusDisplay.Minimum = 1;
            // Progress counts from 1 to the workflow count, matching itemCounter after its
            // increment.
            this.StatusDisplay.Maximum = this._Document.Connection.Workflows.Count;
            this.StatusDisplay.Status = Resources.CheckingWorkflows;

            WorkflowSupport support = new WorkflowSupport(_Document);
            // One engine is reused for all workflows in this run rather than built per script.
            ScriptEngine engine = new ScriptEngine(support);
            int itemCounter = 0;
            foreach (Workflow wf in _Document.Connection.Workflows)
            {
                itemCounter++;
                this.StatusDisplay.Value = itemCounter;
                // Cancelling stops the loop but keeps the errors collected so far.
                if (this.StatusDisplay.CancelRequested)
                    break;

                // Workflows with no script are skipped and reported as fine.
                if (string.IsNullOrEmpty(wf.ScriptCode) == false)
                {
                    List<Diagnostic> errors;
                    // The compiled result is discarded; only the diagnostics matter here.
                    engine.Compile(wf.ScriptCode, out errors);
                    if (errors.Count > 0)
                    {
                        // Each failing workflow adds a heading line, one line per diagnostic, then
                        // an empty separator line.
                        _Result.Add(string.Format(Resources.WorkflowHasErrors, wf.Name));
                        foreach (Diagnostic e in errors)
                            _Result.Add(e.ToString());
                        //make some space between the workflows
                        _Result.Add("");
                    }
                }
            }

            // Forces the display to full even after a cancel or skipped items.
            this.StatusDisplay.Value = this._Document.Connection.Workflows.Count;
        }
    }
}
