using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Autodesk.iLogic.Core.InventorEvents;
using iLogic;
using iLogic.InventorEvents;

namespace Autodesk.iLogic.Core
{
    /// <summary>
    /// The add-in that the host creates by this class's name and starts: it makes the iLogic
    /// object of the session and connects the rule runtime to the host's events.
    /// </summary>
    public class iLogicAddIn : Inventor.ApplicationAddInServer
    {
        private iLogicCentral m_central;
        private readonly List<DynamicHandler> m_handlers = new List<DynamicHandler>();
        private ManagedGroupsRuleDeleteListener m_managedGroupsListener;

        public void Activate(Inventor.ApplicationAddInSite addInSiteObject, bool firstTime)
        {
            var settings = new CommonSettingsImplementation
            {
                AddinPath = Path.GetDirectoryName(typeof(iLogicAddIn).Assembly.Location),
            };
            m_central = new iLogicCentral(addInSiteObject.Application, settings, string.Empty) { Addin = this };
            m_central.ExternalApi = new iLogicExternalApi(m_central);
            ForRuleCode.StandardObjectProvider.InitializeExternalFactory();

            m_handlers.Add(m_central.TransactionEventsManager);
            m_handlers.Add(new ModelStateEventsWrapper(m_central.InventorServerObject));
            m_handlers.Add(new ClientOperationEventsWrapper(m_central));
            m_handlers.Add(new myModelingEvents(m_central.InventorServerObject));
            m_handlers.Add(new myApplicationEvents(m_central));
            foreach (DynamicHandler handler in m_handlers)
                handler.AddHandlers();
            m_managedGroupsListener = new ManagedGroupsRuleDeleteListener();
        }

        public void Deactivate()
        {
            foreach (DynamicHandler handler in m_handlers)
                handler.RemoveHandlers();
            m_handlers.Clear();
            m_managedGroupsListener?.Detach();
            m_managedGroupsListener = null;
            m_central = null;
        }

        public void ExecuteCommand(int commandID)
        {
        }

        public object Automation
        {
            get { return m_central?.ExternalApi; }
        }

        /// <summary>
        /// Tells the rules browser to show the rules again (of the document, or of every document
        /// when none is given).
        /// </summary>
        internal void RulesBrowserUpdate(Inventor.Document doc, bool rulesChanged = false)
        {
            IlogicBrowserNodeOperations.RuleBrowserUpdateNotify();
        }

        /// <summary>
        /// Told when a document's entity names change. This version has no browser of entity
        /// names, so there is nothing to show again.
        /// </summary>
        internal void EntityNameBrowserUpdate(bool namesChanged, bool selectionChanged)
        {
        }

        /// <summary>
        /// Shows an exception that a rule operation caught to the user, headed by what was being
        /// done when it came.
        /// </summary>
        internal void ShowException(Exception ex, string caption)
        {
            MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Takes the host's silent operation as the rules' own before a rule runs, so that a rule
        /// run while the host shows no dialogs shows none either. The host without user interface
        /// is always silent.
        /// </summary>
        internal void SaveSilentOperation()
        {
            Inventor.Application app = m_central.Application;
            m_central.iLogicSilentOperation = app == null || app.SilentOperation;
        }
    }
}
