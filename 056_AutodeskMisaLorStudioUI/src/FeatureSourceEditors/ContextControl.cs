/*
 * A user control that shows a feature source's data store and long transaction in read-only boxes,
 * each with a browse button. The host calls SetContext first, which stores the editor, its feature
 * source and feature source editor and subscribes to the feature source's change events. It then
 * calls PopulateControls and RegisterControls, which both rely on that context. The browse buttons
 * do not write into the boxes: they add commands to the command handler found for this control,
 * and the boxes are refreshed from FeatureSourceChanged events. Every change of the data store
 * text raises DataStoreChanged, so the host can decide again which controls are enabled.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Autodesk.MisaLor.Studio.Feature;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ContextControl : System.Windows.Forms.UserControl
    {
        private const string SPATIALCONTEXT = "SpatialContext";
        private System.ComponentModel.Container components = null;

        #region Constructor

        public ContextControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Register controls

        /// <summary>
        /// Needs SetContext to have run, since it passes the stored feature source and asks the
        /// stored editor for the data store property name. The command is built with a null value
        /// and handed to the command handler together with the data store box.
        /// </summary>
        public void RegisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

            // Register the data store control (other controls are registered in the
            // ContextControl).
            cmdHandler.RegisterTextBoxControl(
                textBoxDataStore,
                new CustomEditorBase.ConnectionPropertyCommand(
                    featureSource,
                    customEditorBase.GetDataStorePropertyName(),
                    null,
                    LocalizedStrings.GetString("ContextControl.DataStoreChange")));
        }

        #endregion

        #region Properties

        /// <summary>
        /// Any non-empty text counts as established, except the hint text PopulateControls
        /// writes when no data store is set.
        /// </summary>
        public bool DataStoreEstablished
        {
            // Example: PopulateControls runs on a source with no data store while the box is
            // read-only, so Text is the hint string and this returns false;
            // SqlServerEditor.UpdateUI then keeps the long transaction controls disabled.
            get
            {
                // If the datastore is not established (empty or hint text) return false
                if (textBoxDataStore.Text.Length == 0 ||
                    textBoxDataStore.Text == LocalizedStrings.GetString("ContextControl.HintText"))
                    return false;
                return true;
            }
        }

        #endregion

        #region Error handling

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContextControl));
            this.buttonLongTransactionBrowse = new System.Windows.Forms.Button();
            this.textBoxLongTransaction = new System.Windows.Forms.TextBox();
            this.labelLongTransaction = new System.Windows.Forms.Label();
            this.buttonDataStoreBrowse = new System.Windows.Forms.Button();
            this.textBoxDataStore = new System.Windows.Forms.TextBox();
            this.labelDataStore = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonLongTransactionBrowse
            // 
            resources.ApplyResources(this.buttonLongTransactionBrowse, "buttonLongTransactionBrowse");
            this.buttonLongTransactionBrowse.Name = "buttonLongTransactionBrowse";
            this.buttonLongTransactionBrowse.Click += new System.EventHandler(this.buttonLongTransactionBrowse_Click);
            // 
            // textBoxLongTransaction
            // 
            resources.ApplyResources(this.textBoxLongTransaction, "textBoxLongTransaction");
            this.textBoxLongTransaction.Name = "textBoxLongTransaction";
            this.textBoxLongTransaction.ReadOnly = true;
            this.textBoxLongTransaction.TabStop = false;
            // 
            // labelLongTransaction
            // 
            resources.ApplyResources(this.labelLongTransaction, "labelLongTransaction");
            this.labelLongTransaction.Name = "labelLongTransaction";
            // 
            // buttonDataStoreBrowse
            // 
            resources.ApplyResources(this.buttonDataStoreBrowse, "buttonDataStoreBrowse");
            this.buttonDataStoreBrowse.Name = "buttonDataStoreBrowse";
            this.buttonDataStoreBrowse.Click += new System.EventHandler(this.buttonDataStoreBrowse_Click);
            // 
            // textBoxDataStore
            // 
            resources.ApplyResources(this.textBoxDataStore, "textBoxDataStore");
            this.textBoxDataStore.Name = "textBoxDataStore";
            this.textBoxDataStore.ReadOnly = true;
            this.textBoxDataStore.TabStop = false;
            this.textBoxDataStore.TextChanged += new System.EventHandler(this.textBoxDataStore_TextChanged);
            // 
            // labelDataStore
            // 
            resources.ApplyResources(this.labelDataStore, "labelDataStore");
            this.labelDataStore.Name = "labelDataStore";
            // 
            // ContextControl
            // 
            this.Controls.Add(this.buttonLongTransactionBrowse);
            this.Controls.Add(this.textBoxLongTransaction);
            this.Controls.Add(this.labelLongTransaction);
            this.Controls.Add(this.buttonDataStoreBrowse);
            this.Controls.Add(this.textBoxDataStore);
            this.Controls.Add(this.labelDataStore);
            this.Name = "ContextControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Event handlers

        private System.Windows.Forms.Button buttonDataStoreBrowse;
        private System.Windows.Forms.Label labelDataStore;
        private System.Windows.Forms.TextBox textBoxDataStore;
        private string helpContextID;
        /// <summary>
        /// These three fields stay null until SetContext runs, and every member that uses them
        /// depends on that call.
        /// </summary>
        private CustomEditorBase customEditorBase;
        private FeatureSource featureSource;
        private FeatureSourceEditor featureSourceEditor;
        private System.Windows.Forms.Button buttonLongTransactionBrowse;
        private System.Windows.Forms.TextBox textBoxLongTransaction;
        private System.Windows.Forms.Label labelLongTransaction;

        public delegate void ContextControlResizeEventHandler(System.EventArgs eventArgs);

        public delegate void ContextEventHandler();

        /// <summary>
        /// Raised on every text change of the data store box; SqlServerEditor hooks its UpdateUI
        /// method to it.
        /// </summary>
        public event ContextEventHandler DataStoreChanged;

        /// <summary>
        /// Must run before PopulateControls, RegisterControls or either browse button, since all of
        /// them use the fields set here. Each call adds another FeatureSourceChanged subscription,
        /// so calling it twice makes the handler run twice per change. helpContextID is passed on
        /// to the selection dialogs that the browse buttons open.
        /// </summary>
        public void SetContext(CustomEditorBase ceb, string helpContextID)
        {
            this.customEditorBase = ceb;
            this.featureSource = ceb.FeatureSource;
            this.featureSourceEditor = ceb.FeatureSourceEditor;
            this.featureSource.FeatureSourceChanged += new FeatureSourceChangedEventHandler(FeatureSource_FeatureSourceChanged);
            this.helpContextID = helpContextID;
        }

        /// <summary>
        /// A non-empty data store is shown as it is. An empty one shows the hint only while the box
        /// is read-only; an editable box keeps the text it already had. The long transaction box
        /// always gets either the text from GetLongTransactionText or the hint. A data store write
        /// that changes the text raises TextChanged and so DataStoreChanged.
        /// </summary>
        public void PopulateControls()
        {
            if (customEditorBase.GetDataStore() != string.Empty)
            {
                textBoxDataStore.Text = customEditorBase.GetDataStore();
            }
            else if (customEditorBase.GetDataStore() == string.Empty && this.textBoxDataStore.ReadOnly)
            {
                textBoxDataStore.Text = LocalizedStrings.GetString("ContextControl.HintText");
            }
            if (customEditorBase.GetLongTransactionText(featureSource.LongTransaction) != string.Empty)
            {
                textBoxLongTransaction.Text = customEditorBase.GetLongTransactionText(featureSource.LongTransaction);
            }
            else
            {
                textBoxLongTransaction.Text = LocalizedStrings.GetString("ContextControl.HintText");
            }
        }

        private void FireDataStoreChangedEvent()
        {
            // Does nothing when no listener is attached.
            if (this.DataStoreChanged != null) this.DataStoreChanged();
        }

        /// <summary>
        /// These enable and disable pairs switch each text box together with its browse button;
        /// SqlServerEditor.UpdateUI calls them to match the service, credential and data store
        /// state.
        /// </summary>
        public void EnableDataStore()
        {
            textBoxDataStore.Enabled = true;
            buttonDataStoreBrowse.Enabled = true;
        }

        public void DisableDataStore()
        {
            textBoxDataStore.Enabled = false;
            buttonDataStoreBrowse.Enabled = false;
        }

        public void EnableSpatialAndLongTransaction()
        {
            textBoxLongTransaction.Enabled = true;
            buttonLongTransactionBrowse.Enabled = true;
        }

        public void DisableSpatialAndLongTransaction()
        {
            textBoxLongTransaction.Enabled = false;
            buttonLongTransactionBrowse.Enabled = false;
        }

        private string[] GetSpatialContextNames()
        {
            FdoSpatialContextListSpatialContext[] spatialContextArray = null;
            //Get the list of spatial contexts:
            FeatureSourceInfo featureSourceInfo = ResourceControl.FindResourceControl(this).ResourceInfo as FeatureSourceInfo;
            MemoryStream o = new MemoryStream();
            featureSourceInfo.GetSpatialContexts(o);
            //Deserialize it:
            XmlSerializer ser = new XmlSerializer(typeof(FdoSpatialContextList));
            FdoSpatialContextList scl = (FdoSpatialContextList)ser.Deserialize(o);
            o.Close();
            //Extract the spatial context names:
            spatialContextArray = scl.SpatialContext;
            string[] names = new string[spatialContextArray.Length];
            for (int i = 0; i < spatialContextArray.Length; i++)
            {
                names[i] = spatialContextArray[i].Name;
            }
            return names;
        }

        /// <summary>
        /// A long transaction change rewrites the box from GetLongTransactionText with no hint
        /// fallback, so an empty result leaves the box empty. A parameter update changes the box
        /// only when its name equals the editor's data store property name, which is DataStore for
        /// SqlServerEditor; other parameters are ignored here.
        /// </summary>
        private void FeatureSource_FeatureSourceChanged(object source, FeatureSourceEventArgs arg)
        {
            switch (arg.ChangeType)
            {
                case FeatureSourceEventArgs.ChangeTypeEnum.FeatureSourceLongTransaction:
                    textBoxLongTransaction.Text = customEditorBase.GetLongTransactionText(featureSource.LongTransaction);
                    break;
                case FeatureSourceEventArgs.ChangeTypeEnum.ParameterUpdated:
                    NameValuePair item = arg.Data as NameValuePair;
                    if (item.Name == customEditorBase.GetDataStorePropertyName())
                        {
                        textBoxDataStore.Text = item.Value;
                    }
                    break;
            }
        }

        /// <summary>
        /// This is the only place DataStoreChanged is raised, so it also fires for writes made by
        /// code: PopulateControls, the change handler and the hint text.
        /// </summary>
        private void textBoxDataStore_TextChanged(object sender, System.EventArgs e)
        {
            // Fire the DataStoreChanged event
            FireDataStoreChangedEvent();
        }

        private void buttonDataStoreBrowse_Click(object sender, System.EventArgs e)
        {
            // Any failure not caught by the inner try goes to FeatureSourceEditor.HandleError.
            try
            {
                // Find all instances of data store that this feature source can connect to:
                Dictionary<string, bool> dataStoreList = null;
                {
                    try
                    {
                        // If enumeration throws, the error is reported through the site explorer
                        // and dataStoreList stays null, so the else branch below also shows the
                        // no-data-stores message.
                        dataStoreList = featureSourceEditor.EnumerateDataStores();
                    }
                    catch (Exception ex)
                    {
                        MisaLorStudio.GetInstance().SiteExplorer.HandleError(ParentForm, ex);
                    }
                }
                // If any data stores found, show the data store selection dialog:
                if (dataStoreList != null && dataStoreList.Keys.Count > 0)
                {
                    SelectionListDialog slDlg = new SelectionListDialog(
                        LocalizedStrings.GetString("ContextControl.DataStore"),
                        helpContextID);

                    // Only the dictionary keys are offered and the bool values are not read. The
                    // current box text is passed as the item to preselect, and that text may be
                    // the hint.
                    string[] sa = new string[dataStoreList.Keys.Count];
                    dataStoreList.Keys.CopyTo(sa, 0);

                    slDlg.SetItems(sa, textBoxDataStore.Text);
                    if (slDlg.ShowDialog() == DialogResult.OK)
                    {
                        // Create the Command object:
                        CustomEditorBase.ConnectionPropertyCommand cmd = new CustomEditorBase.ConnectionPropertyCommand(
                            featureSource,
                            customEditorBase.GetDataStorePropertyName(), slDlg.Result,
                            LocalizedStrings.GetString("ContextControl.UndoSelectDataStore"));

                        // Attach it to the CommandHandler in the super-parent of this control:
                        CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                        // The box is not written here; it changes only through
                        // FeatureSource_FeatureSourceChanged.
                        cmdHandler.AddCommand(cmd);
                    }
                }
                else
                {
                    MessageBox.Show(LocalizedStrings.GetString("ContextControl.NoDataStoresFound"));
                }
            }
            catch (Exception ex)
            {
                FeatureSourceEditor.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Follows the same pattern as the data store browse. The names come from the editor's
        /// GetLongTransactionNames, and the choice goes through a SetPropertyCommand on the
        /// LongTransaction property instead of a connection property command.
        /// </summary>
        private void buttonLongTransactionBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                //Get the list of long transactions:
                string[] longTransactionArray = customEditorBase.GetLongTransactionNames();
                //Create the dialog
                SelectionListDialog slDlg = new SelectionListDialog(LocalizedStrings.GetString("ContextControl.LongTransaction"), helpContextID);
                slDlg.SetItems(longTransactionArray, textBoxLongTransaction.Text);
                if (slDlg.ShowDialog() == DialogResult.OK)
                {
                    //Set the feature source:
                    CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
                    SetPropertyCommand cmd = new SetPropertyCommand(featureSource, "LongTransaction", slDlg.Result,
                        LocalizedStrings.GetString("ContextControl.UndoSelectLongTransaction"));
                    cmdHandler.AddCommand(cmd);
                }
            }
            catch (Exception ex)
            {
                FeatureSourceEditor.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Hides the label, box and button in one chained assignment. Enabled is left as it is, so
        /// EnableSpatialAndLongTransaction still switches the hidden controls.
        /// </summary>
        public void HideLongTransactionControls()
        {
            textBoxLongTransaction.Visible =
            labelLongTransaction.Visible =
            buttonLongTransactionBrowse.Visible = false;
        }

        /// <summary>
        /// This changes how PopulateControls behaves: only a read-only box gets the hint text when
        /// no data store is set, and DataStoreEstablished treats any other non-empty text as an
        /// established data store.
        /// </summary>
        public void SetDataStoreTextBoxReadOnly(bool readOnly)
        {
            textBoxDataStore.ReadOnly = readOnly;
        }

        #endregion
    }
}
