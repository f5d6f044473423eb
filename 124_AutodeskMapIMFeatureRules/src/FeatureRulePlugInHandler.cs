using Autodesk.Map.IM.PlugInHandler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Map;
using log4net;

namespace Autodesk.Map.IM.FeatureRules
{
    /// <summary>
    /// This class handles and provides all currently available <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRulePlugIn"/>
    /// and is retrieved with calling <see cref="M:Autodesk.Map.IM.FeatureRules.Extensions.GetFeatureRulesPlugInHandler(Autodesk.Map.IM.Data.TBConnection)"/>.
    /// </summary>
    [DebuggerDisplay("Workspace: {Workspace}, Target: {Target}")]
    public sealed class FeatureRulePlugInHandler
    {
        /// <summary>
        /// Null before the first load and again after unload; AttachRules assumes the list was
        /// loaded.
        /// </summary>
        private List<FeatureRulePlugIn> plugIns;
        /// <summary>
        /// The name for <see cref="Autodesk.Map.IM.PlugInHandler.Handler.LoadPlugIns"/>.
        /// </summary>
        public const string PlugInName = "FeatureRulePlugIn";
        private RuleEngine engine;
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Gets the <see cref="Autodesk.Map.IM.Data.TBConnection"/> object used to access the persistent storage.
        /// </summary>
        public TBConnection Connection { get; private set; }

        /// <summary>
        /// Gets the <see cref="Autodesk.Map.IM.Map.MapLogic"/> object used to access map features.
        /// </summary>
        public MapLogic MapLogic { get; private set; }

        /// <summary>
        /// Gets the <see cref="Autodesk.Map.IM.PlugInHandler.PlugInTarget"/> for which this handler was installed from. This is also
        /// the target for which feature rule plug-ins are retrieved.
        /// </summary>
        public PlugInTarget Target { get; private set; }

        /// <summary>
        /// Gets the <see cref="Autodesk.Map.IM.Data.Sys.Workspace"/> with which this instance is associated.
        /// </summary>
        public Workspace Workspace { get; private set; }

        /// <summary>
        /// Gets the <see cref="T:Autodesk.Map.IM.FeatureRules.RuleEngine"/> object.
        /// </summary>
        public RuleEngine Engine
        {
            get
            {
                return this.engine;
            }

            private set
            {
                // Unhooks the old engine before hooking the new one, so its messages are not
                // forwarded twice.
                if (value == null)
                    throw new ArgumentNullException("value");
                if (this.engine != null)
                    this.engine.MessageOccurred -= new EventHandler<LogEventArgs>(this.Engine_MessageOccurred);
                this.engine = value;
                this.engine.MessageOccurred += new EventHandler<LogEventArgs>(this.Engine_MessageOccurred);
            }
        }

        /// <summary>
        /// Occurs when a exception or warning has occurred.
        /// </summary>
        public event EventHandler<LogEventArgs> MessageOccurred;

        private void Engine_MessageOccurred(object sender, LogEventArgs e)
        {
            this.InvokeMessageOccurred(e);
        }

        private void InvokeMessageOccurred(LogEventArgs e)
        {
            EventHandler<LogEventArgs> messageOccurred = this.MessageOccurred;
            // The delegate is copied first, so a handler that unsubscribes during the check cannot
            // cause a null call.
            if (messageOccurred != null)
                messageOccurred((object) this, e);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler" /> class.
        /// </summary>
        /// <param name="connection">The <see cref="Autodesk.Map.IM.Data.TBConnection"/> object to access the persistent
        /// storage.</param>
        /// <param name="target">The <see cref="Autodesk.Map.IM.PlugInHandler.PlugInTarget"/>; it is ignored.</param>
        /// <param name="workspace">The <see cref="Autodesk.Map.IM.Data.Sys.Workspace"/> to use for checking the availability.
        /// If this is <c>null</c> any element is considered available.</param>
        [Obsolete("Don't use this ctor. Use FeatureRulePlugInHandler(TBConnection, Workspace) instead.", true)]
        public FeatureRulePlugInHandler(TBConnection connection, PlugInTarget target, Workspace workspace)
          : this(connection, (MapLogic) null, workspace)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler" /> class.
        /// </summary>
        /// <param name="connection">The <see cref="Autodesk.Map.IM.Data.TBConnection"/> object to access the persistent
        /// storage.</param>
        /// <param name="mapLogic">The <see cref="Autodesk.Map.IM.Map.MapLogic"/> object to access map features.</param>
        /// <param name="target">The <see cref="Autodesk.Map.IM.PlugInHandler.PlugInTarget"/>; it is ignored.</param>
        /// <param name="workspace">The <see cref="Autodesk.Map.IM.Data.Sys.Workspace"/> to use for checking the availability.
        /// If this is <c>null</c> any element is considered available.</param>
        [Obsolete("Don't use this ctor. Use FeatureRulePlugInHandler(TBConnection, MapLogic, Workspace) instead.", true)]
        public FeatureRulePlugInHandler(TBConnection connection, MapLogic mapLogic, PlugInTarget target, Workspace workspace)
          : this(connection, mapLogic, workspace)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler" /> class.
        /// </summary>
        /// <param name="connection">The <see cref="Autodesk.Map.IM.Data.TBConnection"/> object to access the persistent
        /// storage.</param>
        /// <param name="workspace">The <see cref="Autodesk.Map.IM.Data.Sys.Workspace"/> to use for checking the availability.
        /// If this is <c>null</c> any element is considered available.</param>
        public FeatureRulePlugInHandler(TBConnection connection, Workspace workspace)
          : this(connection, (MapLogic) null, workspace)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.FeatureRules.FeatureRulePlugInHandler" /> class.
        /// </summary>
        /// <param name="connection">The <see cref="Autodesk.Map.IM.Data.TBConnection"/> object to access the persistent
        /// storage.</param>
        /// <param name="mapLogic">The <see cref="Autodesk.Map.IM.Map.MapLogic"/> object to access map features.</param>
        /// <param name="workspace">The <see cref="Autodesk.Map.IM.Data.Sys.Workspace"/> to use for checking the availability.
        /// If this is <c>null</c> any element is considered available.</param>
        public FeatureRulePlugInHandler(TBConnection connection, MapLogic mapLogic, Workspace workspace)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.Connection = connection;
            this.Target = Handler.CurrentlyRunningPlugInTarget;
            this.Workspace = workspace;
            // Uses the given map logic, else the one held by the connection, else creates a new
            // one.
            this.MapLogic = mapLogic ?? Autodesk.Map.IM.Map.Extensions.GetMapLogic(connection) ?? MapLogicService.GetInstance().CreateMapLogic((IMapLogicContext)null, this.Connection);
            this.Engine = new RuleEngine(this.Connection, this.MapLogic);
            // The engine is built before the duplicate check, so a second handler throws without
            // registering, leaving the first one in place.
            if (this.Connection.GetFeatureRulesPlugInHandler() != null)
            {
                FeatureRulePlugInHandler.logger.Error("The feature rules plug-in handler was started twice or more which is not allowed. Make sure that it will be called only once per open connection.");
                throw new InvalidOperationException("The feature rules plug-in handler was started twice or more which is not allowed. Make sure that it will be called only once per open connection.");
            }
            this.Connection.RegisterFeatureRulesPlugInHandler(this);
        }

        /// <summary>
        /// Starts this instance.
        /// <para>This method initially loads and attaches all installed plug-ins and should be called
        /// before working with any object of the connection.</para>
        /// </summary>
        public void LoadAndStartFeatureRules()
        {
            // Plug-ins must be loaded before rules are attached, because AttachRules walks the
            // loaded list.
            this.LoadPlugins();
            this.AttachRules();
            // Events are hooked only after the first load, so a metadata reload before this call
            // does nothing here.
            this.Connection.MetaTablesLoaded += new EventHandler(this.Connection_MetaTablesLoaded);
            this.Connection.MetaTablesCleared += new EventHandler(this.Connection_MetaTablesCleared);
            this.Connection.Closed += new EventHandler<EventArgs>(this.Connection_Closed);
        }

        private void LoadPlugins()
        {
            // Only administrators sync rule definitions with the database; others only read the
            // stored definitions.
            bool flag = false;
            if (this.Connection.TBSysConnection.SelectedUser != null)
                flag = this.Connection.TBSysConnection.SelectedUser.IsAdmin;
            this.plugIns = new List<FeatureRulePlugIn>();
            // Guid.Empty is passed when no workspace is given.
            Guid workspaceId = this.Workspace != null ? this.Workspace.ID : Guid.Empty;
            Handler plugInHandler = new Handler(this.Connection, workspaceId);
            plugInHandler.LoadPlugIns(new string[1]{ FeatureRulePlugInHandler.PlugInName });
            foreach (PlugIn plugIn1 in (IEnumerable<PlugIn>) plugInHandler.LoadedPlugIns)
            {
                try
                {
                    FeatureRulePlugIn plugIn2 = plugIn1.CreateInstance() as FeatureRulePlugIn;
                    if (plugIn2 != null)
                    {
                        // The engine must be set before the licence check, since Connection and
                        // MapLogic on the plug-in read through it.
                        plugIn2.RuleEngine = this.Engine;
                        if (!plugIn2.LicenseAvailable())
                        {
                            FeatureRulePlugInHandler.logger.InfoFormat("License check for {0} failed. Skip feature rule.", (object) plugIn1.FullName);
                        }
                        else
                        {
                            Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef[] rules = plugIn2.GetRules();
                            foreach (Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef featureRuleDef in rules)
                            {
                                if (flag)
                                    this.Connection.RuleDefs.CheckRuleDefWithDB(featureRuleDef, plugIn2.Assembly, plugIn2.ClassName);
                                RuleDef ruleDef = this.Connection.RuleDefs[featureRuleDef.Name, plugIn2.Assembly, plugIn2.ClassName];
                                if (ruleDef != null)
                                {
                                    // Existing rules are rebound to the freshly built definition,
                                    // so they call this instance's delegates.
                                    foreach (RuleBase ruleBase in (List<RuleBase>)this.Connection.RuleBases[ruleDef])
                                        ruleBase.Def = featureRuleDef;
                                }
                            }
                            // OnLoad runs only after the rules are synced; if it throws, the
                            // plug-in is not added.
                            plugIn2.OnLoad((object) this, EventArgs.Empty);
                            this.plugIns.Add(plugIn2);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    FeatureRulePlugInHandler.logger.Warn((object) string.Format((IFormatProvider) CultureInfo.InvariantCulture, "The following feature rule can not be loaded:\r\n- Assembly name: {0}\r\n- Namespace: {1}\r\n- Class name: {2}\r\n- Company info: {3}", (object) plugIn1.AssemblyName, (object) plugIn1.Namespace, (object) plugIn1.ClassName, (object) plugIn1.Company), ex);
                    // The dialog is shown only when no MessageOccurred subscriber marked the error
                    // handled.
                    if (!this.ShowExceptionMessageBox(ex))
                        Dialog.ShowExceptionDialog(ex, true, false);
                }
            }
        }

        private void UnloadPlugins()
        {
            // Guards against unloading twice or before any load.
            if (this.plugIns == null)
                return;
            foreach (FeatureRulePlugIn featureRulePlugIn in this.plugIns)
            {
                try
                {
                    // One failing OnUnload does not stop the others from unloading.
                    featureRulePlugIn.OnUnload((object) this, EventArgs.Empty);
                }
                catch (System.Exception ex)
                {
                    if (!this.ShowExceptionMessageBox(ex))
                        Dialog.ShowExceptionDialog(ex, true, false);
                }
            }
            this.plugIns = (List<FeatureRulePlugIn>) null;
        }

        private void AttachRules()
        {
            // Plug-ins are registered before rules are attached, so each rule can find its
            // plug-in.
            foreach (FeatureRulePlugIn plugIn in this.plugIns)
                this.Engine.RegisterFeatureRulePlugin(plugIn);
            foreach (FeatureClass featureClass in this.Connection.FeatureClasses)
            {
                Autodesk.Map.IM.Data.RuleBaseList ruleBaseList = this.Connection.RuleBases[featureClass.ID];
                foreach (RuleBase ruleBase in (List<RuleBase>)ruleBaseList)
                {
                    // Only enabled, active rules whose definition names an assembly are attached.
                    if (ruleBase.RuleDef.Assembly != null && ruleBase.Enabled && ruleBase.Active)
                    {
                        IRuleEntity entity = (IRuleEntity) new RuleBaseWrapper(ruleBase);
                        this.Engine.AttachRule(entity);
                    }
                }
            }
            this.Engine.InvokeRulesAttached(EventArgs.Empty);
        }

        private void DetachRules()
        {
            this.Engine.DetachRules();
            this.Engine.ClearFeatureRulePlugins();
            // This is the same engine as Engine; the field is used directly.
            this.engine.InvokeRulesDetached(EventArgs.Empty);
        }

        private bool ShowExceptionMessageBox(System.Exception exception)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (System.Exception exception1 = exception; exception1 != null; exception1 = exception1.InnerException)
            {
                stringBuilder.AppendLine(exception1.Message);
                // The chain stops at the first database exception, so its inner details are not
                // added.
                if (exception1 is DatabaseException)
                    break;
            }
            ErrorLogEventArgs e = new ErrorLogEventArgs(stringBuilder.ToString(), exception);
            this.InvokeMessageOccurred((LogEventArgs) e);
            return e.Handled;
        }

        private void Connection_Closed(object sender, EventArgs e)
        {
            this.Connection.Closed -= new EventHandler<EventArgs>(this.Connection_Closed);
            this.Connection.MetaTablesCleared -= new EventHandler(this.Connection_MetaTablesCleared);
            this.Connection.MetaTablesLoaded -= new EventHandler(this.Connection_MetaTablesLoaded);
            // Removing the registration lets a new handler be created for the reopened connection.
            this.Connection.UnregisterFeatureRulesPlugInHandler();
        }

        private void Connection_MetaTablesCleared(object sender, EventArgs e)
        {
            // Rules are detached before plug-ins unload, so no rule fires on an unloaded plug-in.
            this.DetachRules();
            this.UnloadPlugins();
        }

        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            // Mirrors start-up order: load first, then attach.
            this.LoadPlugins();
            this.AttachRules();
        }
    }
}
