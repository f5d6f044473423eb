/*
 * Runs workflow scripts for one document. ExecuteWorkflow sets the fly-in title and clears its
 * feature register, then either runs a cached compiled script or compiles the script, caches it
 * and runs it. Cache keys compare workflow ID and script code, so edited code is compiled afresh.
 * Each load of the connection's meta tables empties the cache. A failed compile shows a message
 * box instead of running anything, and debug logging brackets every call with begin and end
 * entries.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Map.IM.Logging;
using log4net;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Data;
using Microsoft.CodeAnalysis;

namespace Autodesk.Map.IM.Workflows
{
    /// <summary>
    /// Compiles and runs workflow scripts, caching the compiled scripts.
    /// </summary>
    internal class WorkflowExecuter
    {
        private WorkflowSupport mWorkflowSupport;
        private ScriptEngine mScriptEngine;

        /// <summary>
        /// Maps workflow ID plus script code, through the comparer, to compiled scripts reused
        /// across calls until the meta tables reload.
        /// </summary>
        private readonly HashMap<Workflow, ScriptClass> mScriptCache
            = new HashMap<Workflow, ScriptClass>(WorkflowEqualityComparer.Instance);

        /// <summary>
        /// Initializes a new instance of the WorkflowExecuter class
        /// </summary>
        /// <param name="document">Document</param>
        internal WorkflowExecuter(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            this.mWorkflowSupport = new WorkflowSupport(document);
            this.mScriptEngine = new ScriptEngine(mWorkflowSupport);

            // Each meta-table load clears every cached script, so later runs recompile.
            document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
        }

        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            mScriptCache.Clear();
        }

        /// <summary>
        /// Execute passed workflow
        /// </summary>
        /// <param name="workflow">Workflow to executed</param>
        internal void ExecuteWorkflow(Workflow workflow)
        {
            // Stays empty unless debug logging is on, yet the finally block still writes the end
            // entry with whatever ID it holds.
            Guid operationID = Guid.Empty;
            ILog log = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);
            try
            {
                //Build the panel title for the user using the resource string format and the workflow caption
                string panelTitle = string.Format(
                    CultureInfo.CurrentCulture,
                    Properties.Resources.WorkflowUserPanelTitleFormat,
                    workflow.Caption);

                //Set the workflow panel title using the user facing string
                this.mWorkflowSupport.WorkflowExplorerFlyIn.SetWorkflowTitle(panelTitle);

                //Clear workflow feature registry
                this.mWorkflowSupport.WorkflowExplorerFlyIn.ClearFeatureRegister();

                if (log.IsDebugEnabled)
                {
                    operationID = Guid.NewGuid();
                    log.DebugFormat(PerformanceStrings.BeginOperation, operationID, workflow.Name);

                    if (PerformanceStrings.LogStackTrace)
                    {
                        log.DebugFormat(PerformanceStrings.StackTraceOutput, new StackTrace());
                    }
                }

                ScriptClass script;
                // A cache hit skips compiling, and the early return still passes through the
                // finally logging.
                if (this.mScriptCache.TryGetValue(workflow, out script))
                {
                    script.RunScript();
                    return;
                }
                
                List<Diagnostic> errors;
                // A null result signals a failed compile, which is handled by the message box
                // below.
                script = this.mScriptEngine.Compile(workflow.ScriptCode, out errors);
                if (script != null)
                {
                    // Cached before running, so an exception thrown inside RunScript still leaves
                    // the compiled script for the next call.
                    this.mScriptCache.Put(workflow, script);
                    script.RunScript();
                    return;
                }

                this.mWorkflowSupport.Application.MessageBox(
                        Properties.Resources.CompileFailedFixInAdminInfo,
                        Properties.Resources.MessageBoxTitle);

                return;
            }
            finally
            {
                log.DebugFormat(PerformanceStrings.EndOperation, operationID);
            }
        }
    }
}
