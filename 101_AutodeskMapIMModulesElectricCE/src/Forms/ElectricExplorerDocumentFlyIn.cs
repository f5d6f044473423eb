/*
 * Desktop Electric Explorer fly-in for the CE module, built on the common fly-in. It creates the
 * CE ElectricExplorerFunctions on first use and shares it with CEMapCommands and the menu. On load
 * it registers feature-item provider assemblies and claims the connection's ElectricExplorer slot
 * if that slot is empty. It also subscribes to MetaTablesLoaded, which rebuilds the functions
 * object and rewires the map commands. The fly-in reports itself unavailable unless topologies EL
 * and EL_STR are logical topologies, and on unload it saves the CE settings for all users.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Settings;
using log4net;

namespace Autodesk.Map.IM.Modules.ElectricCE.Forms
{
    public class ElectricExplorerDocumentFlyIn : Electric.Common.Forms.ElectricExplorerDocumentFlyIn
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricExplorerDocumentFlyIn));

        private ElectricExplorerFunctions eeFunctions;

        /// <summary>
        /// Created on first access, and always as the CE subtype, so the casts in
        /// RegisterMapCommands and InitMenu hold.
        /// </summary>
        protected override Electric.Common.ElectricExplorerFunctions EEFunctions
        {
            get
            {
                if (eeFunctions == null)
                {
                    eeFunctions = new ElectricExplorerFunctions(Document);
                }

                return eeFunctions;
            }
        }

        protected override void RegisterMapCommands()
        {
            // CEMapCommands needs the CE functions type, hence the cast on EEFunctions.
            MapCommands = new CEMapCommands(Document, (ElectricExplorerFunctions)EEFunctions);
            MapCommands.RegisterMapCommands();
        }

        protected override void InitMenu()
        {
            // The menu is extended both from the fly-in itself and from the functions object.
            ExtendMenu(this);
            ExtendMenu((ElectricExplorerFunctions)EEFunctions);
        }

        protected override void InitDashboard()
        {
            // Only hides the reconfigure-phase menu item; the override adds nothing else to the
            // dashboard.
            mnuReconfigPhase.Visible = false;
        }

        protected override void OnSelectFromTrace()
        {
            // BeginInvoke needs a window handle; without one the selection is skipped and only a
            // warning is logged.
            if (base.IsHandleCreated)
            {
                System.Windows.Forms.MethodInvoker method = (System.Windows.Forms.MethodInvoker)delegate
                {
                    EEFunctions.SelectFromTrace(this);
                };
                // Queues SelectFromTrace on the UI thread without waiting for it.
                BeginInvoke(method);
            }
            else
            {
                Log.Warn((object)"Handle not created");
            }
        }

        protected override void ElectricExplorerDocumentFlyIn_Load(object sender, EventArgs e)
        {
            FeatureItem.RegisterFeatureItemProviderAssembly(Document.Connection, Assembly.GetAssembly(GetType()));
            // Also registers the assembly that defines CrossSection, which may differ from this
            // fly-in's assembly.
            FeatureItem.RegisterFeatureItemProviderAssembly(Document.Connection, Assembly.GetAssembly(typeof(CrossSection)));
            ElectricHelper instance = ElectricHelper.GetInstance(Document.Connection);
            // Only the first registered explorer is kept; a later fly-in does not replace it.
            if (instance.ElectricExplorer == null)
            {
                instance.ElectricExplorer = this;
            }

            // Subscribes before the base load runs.
            Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
            base.ElectricExplorerDocumentFlyIn_Load(sender, e);
        }

        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            ElectricHelper instance = ElectricHelper.GetInstance(Document.Connection);
            if (instance.ElectricExplorer == null)
            {
                instance.ElectricExplorer = this;
            }

            // Always replaces the functions object. Existing map commands receive it through
            // Functions instead of being rebuilt.
            eeFunctions = new ElectricExplorerFunctions(Document);
            if (MapCommands == null)
            {
                RegisterMapCommands();
            }
            else
            {
                MapCommands.Functions = EEFunctions;
            }
        }

        protected override string GetIsNotAvailableMessage()
        {
            // Checked in order, so the message names the first id whose lookup is not a
            // LogicalTopology. If both pass, the base message is returned.
            string[] array = new string[2] { "EL", "EL_STR" };
            foreach (string id in array)
            {
                if (!(Document.Connection.Topologies[id] is Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology))
                {
                    return string.Format(Resources.errorMsg_TopologyNotFound, id);
                }
            }

            return base.GetIsNotAvailableMessage();
        }

        protected override void ElectricExplorerDocumentFlyIn_Unload(object sender, EventArgs e)
        {
            // Settings are stored for all users before the base unload runs.
            ElectricCESettings.GetInstance(Document.Connection, Dependency.AllUsers).Save(Dependency.AllUsers);
            base.ElectricExplorerDocumentFlyIn_Unload(sender, e);
        }
    }
}
