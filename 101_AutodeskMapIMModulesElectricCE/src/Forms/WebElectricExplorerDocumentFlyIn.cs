/*
 * Web-hosted counterpart of the desktop CE fly-in, served through the page named by MainPage. It
 * creates its CE functions on first use and shares them with CEMapCommands and the menu. On load
 * it registers the same provider assemblies and claims the connection's ElectricExplorer slot if
 * empty. It stores settings per document rather than for all users. Trace selection goes through
 * the application's Interaction call instead of BeginInvoke.
 */
using System;
using System.Reflection;
using JetBrains.Annotations;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.ElectricCE.Forms
{
    public class WebElectricExplorerDocumentFlyIn : Electric.Common.Forms.WebElectricExplorerDocumentFlyIn
    {
        private ElectricExplorerFunctions eeFunctions;

        /// <summary>
        /// The getter creates the object on first access, so it never returns null.
        /// </summary>
        [NotNull]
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
            MapCommands = new CEMapCommands(Document, (ElectricExplorerFunctions)EEFunctions);
            MapCommands.RegisterMapCommands();
        }

        public override string MainPage => "ElectricExplorerCE.aspx";

        protected override void WebElectricExplorerDocumentFlyIn_Load(object sender, EventArgs e)
        {
            FeatureItem.RegisterFeatureItemProviderAssembly(Document.Connection, Assembly.GetAssembly(GetType()));
            FeatureItem.RegisterFeatureItemProviderAssembly(Document.Connection, Assembly.GetAssembly(typeof(CrossSection)));
            ElectricHelper instance = ElectricHelper.GetInstance(Document.Connection);
            // Keeps an existing explorer; this fly-in is set only when the slot is empty.
            if (instance.ElectricExplorer == null)
            {
                instance.ElectricExplorer = this;
            }

            base.WebElectricExplorerDocumentFlyIn_Load(sender, e);
        }

        protected override void StoreElectricSettings()
        {
            // Uses Dependency.Document for both the lookup and the save, unlike the desktop
            // fly-in's AllUsers.
            ElectricCESettings.GetInstance(Document.Connection, Dependency.Document).Save(Dependency.Document);
        }

        protected override void OnSelectFromTrace()
        {
            // Hands SelectFromTrace to the application as an ElectricExplorerFunction delegate,
            // together with the toolbar interaction handler.
            Document.ApplicationObject.Interaction(ToolBtnHandler_Interaction, new ElectricExplorerFunction(EEFunctions.SelectFromTrace));
        }

        protected override void InitDashboard()
        {
            reconfigPhase.Visible = false;
        }

        protected override void InitMenu()
        {
            ExtendMenu(this);
            // Passes EEFunctions without the cast the desktop version uses.
            ExtendMenu(EEFunctions);
        }
    }
}
