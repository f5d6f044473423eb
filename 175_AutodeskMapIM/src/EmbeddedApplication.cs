using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Init;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Sys;
using log4net;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM
{
    /// <summary>
    /// An implementation of <see cref="Application"/> for embedded TBsys
    /// </summary>
    public class EmbeddedApplication : Autodesk.Map.IM.Forms.ApplicationImpl
    {
        /// <summary>
        /// Default workspace description
        /// </summary>
        internal const string DefaultWorkspaceDescription = "Default IDM workspace";

        private Autodesk.Map.IM.Data.Sys.Workspace uudmWorkspace;

        /// <summary>
        /// Constructor for EmbeddedApplication
        /// </summary>
        public EmbeddedApplication(string drawingName) : this(drawingName, false)
        {
        }

        /// <summary>
        /// Constructor for EmbeddedApplication which allows to switch to UI forms.
        /// </summary>
        /// <param name="showForms">if false don't produce UI haveing useful for batch scenarios</param>
        public EmbeddedApplication(string drawingName, bool showForms)
        {
            // The connection identifier comes from CreateConnectionIdentifier, which subclasses
            // may override.
            LoginInfo loginInfo = new LoginInfo("Topobase", "", CreateConnectionIdentifier(), drawingName);
            LoginInfo = loginInfo;
            // Getting LocalSysConnection opens the in-memory connection, which fills it from the
            // bundled file before Init uses it.
            Init(LocalSysConnectionManager.Instance.LocalSysConnection, loginInfo.Username, loginInfo.Password);
            CreateWorkspace(drawingName);
            // CreateWorkspace may have added a numeric postfix, so the actual name is taken from
            // the opened workspace rather than from drawingName.
            LoginInfo.Workspace = Workspace.Name;
            if (Autodesk.Map.IM.Config.Product.IMEditor == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning && showForms)
            {
                Autodesk.Map.IM.Forms.Init.TBControl tbcontrol = new TBControl(this);
                tbcontrol.Init();
            }
        }

        /// <summary>
        /// Opens the "Default IDM workspace"
        /// </summary>
        /// <returns></returns>
        public bool OpenIDMWorkspace()
        {
            return OpenIDMWorkspace(null);
        }

        /// <summary>
        /// Opens the "Default IDM workspace"
        /// </summary>
        /// <returns></returns>
        public bool OpenIDMWorkspace(IStatusDisplay status)
        {
            return OpenWorkspace(uudmWorkspace.Name, status);
        }

        /// <summary>
        /// Check if active workspace can be closed. This method fires the
        /// event WorkspaceClosing so that it can be cancelled by registered event handlers.
        /// </summary>
        public bool IDMWorkspaceCanBeClosed()
        {
            // Handlers can set Cancel to veto closing the workspace.
            CancelEventArgs cea = new CancelEventArgs();
            OnWorkspaceClosing(cea);
            return !cea.Cancel;
        }

        /// <summary>
        /// Override this function as the "Default IDM workspace" is not a system document but is
        /// an ordinary document (used for embedding).
        /// </summary>
        /// <returns></returns>
        protected virtual ConnectionIdentifier CreateConnectionIdentifier()
        {
            return LocalSysConnectionManager.Instance.LocalSysConnectionIdentifier;
        }

        private void CreateWorkspace(string workspaceName)
        {
            Guid guid = Guid.Empty;
            ILog loggerDebug = LogManager.GetLogger(PerformanceStrings.PerformanceLoggerName);

            try
            {
                if (loggerDebug.IsDebugEnabled)
                {
                    guid = Guid.NewGuid();
                    loggerDebug.DebugFormat(PerformanceStrings.BeginOperation, guid, string.Format("Create Workspace {0}", workspaceName));
                    if (PerformanceStrings.LogStackTrace)
                    {
                        loggerDebug.DebugFormat(PerformanceStrings.StackTraceOutput, new System.Diagnostics.StackTrace());
                    }
                }

                // Gives each drawing its own workspace; if "Plan" is already taken, "Plan_1" is
                // tried next, then "Plan_2", and so on.
                workspaceName = Utility.MakeUniqueWithPostfix(workspaceName, s => !Connection.Workspaces.Contains(s));

                uudmWorkspace = Connection.Workspaces.Add(workspaceName, DefaultWorkspaceDescription, Guid.Empty);

                OpenIDMWorkspace(new DummyStatusDisplay());
            }
            finally
            {
                // Logs the end of the operation even when creation fails; when debug logging is
                // off, the guid is still empty here.
                loggerDebug.DebugFormat(PerformanceStrings.EndOperation, guid);
            }
        }

        /// <summary>
        /// Assume user/password combination exist (EmbeddedApplication)
        /// </summary>
        /// <returns>true</returns>
        protected override bool Login()
        {
            return true;
        }

        /// <summary>
        /// Opens the "Default workspace" as EmbeddedApplication does not support another workspace
        /// than the embedded one.
        /// </summary>
        /// <param name="name">the name of the workspace to open</param>
        /// <returns>true</returns>
        public override bool OpenWorkspace(string name)
        {
            // The requested workspace is ignored and the embedded workspace is always opened
            // instead.
            return base.OpenWorkspace(uudmWorkspace.Name);
        }

        /// <summary>
        /// Opens the "Default workspace" as EmbeddedApplication does not support another workspace
        /// than the embedded one.
        /// </summary>
        /// <param name="name">the name of the workspace to open</param>
        /// <param name="status"></param>
        /// <returns>true</returns>
        public override bool OpenWorkspace(string name, IStatusDisplay status)
        {
            return base.OpenWorkspace(uudmWorkspace.Name, status);
        }

        /// <summary>
        /// Opens the "Default workspace" as EmbeddedApplication does not support another workspace
        /// than the embedded one.
        /// </summary>
        /// <param name="workspace">the workspace to open</param>
        /// <returns>true</returns>
        public override bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace workspace)
        {
            return base.OpenWorkspace(uudmWorkspace.Name);
        }

        /// <summary>
        /// Opens the "Default workspace" as EmbeddedApplication does not support another workspace
        /// than the embedded one.
        /// </summary>
        /// <param name="name">the workspace to open</param>
        /// <param name="status"></param>
        /// <returns>true</returns>
        public override bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace name, IStatusDisplay status)
        {
            return base.OpenWorkspace(uudmWorkspace.Name, status);
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Document names are gathered first and removed only after the workspace itself is
                // gone.
                var documentsToRemove = new List<string>();

                Autodesk.Map.IM.Data.Sys.SysConnection sysConnection = Connection;
                if (sysConnection != null)
                {
                    Workspaces workspaces = sysConnection.Workspaces;
                    if (workspaces != null)
                    {
                        Workspace workspace = workspaces[uudmWorkspace.Name];
                        if (workspace != null)
                        {
                            Autodesk.Map.IM.Data.Sys.Documents documents = workspace.Documents;
                            if (documents != null)
                            {
                                foreach (Autodesk.Map.IM.Data.Sys.Document document in documents)
                                {
                                    if (document != null)
                                    {
                                        documentsToRemove.Add(document.Name);
                                    }
                                }
                            }
                        }
                        // Runs even when the workspace lookup returned null.
                        workspaces.Remove(workspace);
                    }

                    Autodesk.Map.IM.Data.Sys.Documents connectionDocuments = Connection.Documents;
                    if (connectionDocuments != null)
                    {
                        foreach (string doc in documentsToRemove)
                        {
                            connectionDocuments.Remove(doc);
                        }
                    }
                }
            }
            finally
            {
                // Base disposal always runs, even when removing the workspace or its documents
                // throws.
                base.Dispose(disposing);
            }
        }
    }
}
