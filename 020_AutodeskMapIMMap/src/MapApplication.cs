using System;

using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Util.Help;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Map
{
    #region MapApplication
    /// <summary>
    /// This application provides the toolbar entry for showing information
    /// about the selected features.
    /// </summary>
    public class MapApplication : ApplicationPlugIn
    {
        #region toolbar button
        public ToolBarButton TBInfo = new ToolBarButton();
        #endregion

        private IMapLogicProvider mapLogicProvider;

        /// <summary>
        /// Construtor()
        /// </summary>
        public MapApplication()
        {
            this.Load += new EventHandler(Loading);
            this.Unload += new EventHandler(Unloading);

            // Registered on construction, before Load fires. Unloading removes the same instance,
            // so the field must not be replaced in between.
            this.mapLogicProvider = new MapLogicImplProvider();
            MapLogicService.GetInstance().RegisterProvider(this.mapLogicProvider);
        }


        /// <summary>
        /// Class destructor.
        /// </summary>
        ~MapApplication()
        {
        }

        private void Loading(object sender, EventArgs e)
        {
            if (base.Application == null)
                return;

            Autodesk.Map.IM.Data.Sys.SysConnection connection = base.Application.Connection;

        }
        private void Unloading(object sender, EventArgs e)
        {
            MapLogicService.GetInstance().DeRegisterProvider(this.mapLogicProvider);
            // Cleared after deregistering so a later unload does not deregister a stale provider.
            this.mapLogicProvider = null;
        }

        /// <summary>
        /// This method is invoked when the toolbars are being initialized and allows the application
        /// to fill the contents of the toolbars using the api. This happens when the application is
        /// initialized or if the toolbar is reset.
        /// </summary>
        /// <param name="sender">Sender <see cref="System.Object"/>.</param>
        /// <param name="e">Toolbar event args <see cref="ToolBarsEventArgs"/>.</param>
        public override void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            if (Application == null)
                return;

            MapInterface mapInterface = Application.MapInterface;
            if (mapInterface == null)
                return;

            MapInterface.ImplementedMask implementedMembers = mapInterface.ImplementedMembers;
            // A zero mask means the map interface implements no members, so the toolbar button is
            // left unconfigured.
            if (implementedMembers == 0)
                return;

            if (Product.Web == ProductInfo.CurrentlyRunning)
                TBInfo.Web.ExecutionMode = WebExecutionMode.InDirect;

            TBInfo.Click += new EventHandler(this.ShowLinkInfoHandler);

            ToolBar barApp = e.ToolBars.Item(ApplicationToolbarType.Main);
        }

        private void ShowLinkInfoHandler(object sender, EventArgs e)
        {
            this.ShowLinkInfo();
        }


        /// <summary>
        /// Shows the information about the selected features in all map documents.
        /// </summary>
        public void ShowLinkInfo()
        {
            // The work is handed to Application.Interaction rather than run directly.
            base.Application.Interaction(this.ShowLinkInfo_Interaction);
        }

        /// <summary>
        /// Handles the interaction event of ShowLinkInfo.
        /// </summary>
        /// <param name="sender">Sender <see cref="System.Object"/>.</param>
        /// <param name="e">Interaction event args. <see cref="InteractionEventArgs"/>.</param>
        private void ShowLinkInfo_Interaction(Object sender, InteractionEventArgs e)
        {
            // CheckStatus already shows its own message on failure, so this only returns.
            bool temp = CheckStatus();

            if (!temp)
            {
                return;
            }

            MapInterface mapInterface = base.Application.MapInterface;
            if (mapInterface == null)
                return;

            // The selection is gathered once across all connections and then split per document by
            // connection handle.
            MapCommon.ConnFidTidArray allSelected = MapCommon.GetLinkInfoSorted(mapInterface, null, false).Features;

            if (allSelected == null)
                return;

            foreach (Document document in Application.Documents)
            {
                // Uninitialized documents are skipped.
                if (!document.IsInitialized)
                {
                    // skip documents that are not initialized
                    continue;
                }

                Autodesk.Map.IM.Data.TBConnection connection = document.Connection;
                // Stays 0 when the interface cannot report handles, and then the selection is
                // looked up for handle 0.
                int connHandle = 0;
                if (mapInterface.IsImplemented(MapInterface.ImplementedMask.GetConnectionHandle))
                    connHandle = mapInterface.GetConnectionHandle(connection);

                Autodesk.Map.IM.Data.FidTidArray selected = allSelected.GetFidTid4Conn(connHandle);

                MapLogic mapLogic = document.Map;
                DocumentMapSettings settings = mapLogic.DocumentSettings;

                // Without document settings, labels are shown as they are and not replaced by
                // their parents.
                if ((settings != null) && settings.ShowInfoForLabelsParent)
                    selected = MapCommon.ReplaceLabelsWithParents(connection, selected);

                MapCommon.ShowInfoForDoc(document, selected, true);
            }
        }

        /// <summary>
        /// Check status of the connection to the gdb.
        /// </summary>
        /// <returns>True if all right.</returns>
        private bool CheckStatus()
        {
            MapInterface mapInterface = this.Application.MapInterface;
            if (mapInterface != null)
            {
                // A map interface that does not implement ConnectToServer needs no server connection. One
                // that does must be connected. A null interface always fails.
                if (!mapInterface.IsImplemented(MapInterface.ImplementedMask.ConnectToServer))
                    return true;
                if (mapInterface.ConnectedToServer)
                    return true;
            }

            string main;

            main = Resources.PerformGraphicsGenerationInfo;

            this.ShowMessageBox(main, Autodesk.Map.IM.Config.ProductInfo.CurrentProductName);
            return false;
        }

        /// <summary>
        /// Shows a message box.
        /// </summary>
        /// <param name="message">User message string.</param>
        /// <param name="title">Title caption string.</param>
        private void ShowMessageBox(string message, string title)
        {
            // Desktop products get an ownerless Windows Forms warning box. Web login routes the
            // message through the application instead.
            if(Product.Web != ProductInfo.CurrentlyRunning)
                System.Windows.Forms.MessageBox.Show(null, message, title, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            else
                this.Application.MessageBox(message, title);
        }
    }
}
#endregion //MapApplication
