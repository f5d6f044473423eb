/*
 * Lets the user choose the metadata record for an export: no metadata, a newly created WW_EXPORT
 * record, an earlier WW_IMPORT record or an earlier WW_EXPORT record. The choice is written to
 * contextData.SelectedMetadata, and the chosen record's property name and number are shown in
 * read-only labels. Exports are split into a snapshot taken when they are first loaded
 * (previousExportFeatures, listed in comboBoxFeatureList) and records inserted since (newFeatures,
 * inserted at the top of comboBoxMetadata). exportFeatures holds both, with the snapshot first.
 * Record event handlers on both feature classes are attached when the control loads and removed
 * when the workflow container closes, and they keep the lists, the combo boxes and the selected
 * metadata in step while the workflow is open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows
{
    /// <summary>
    /// The control for selecting the metadata of an export.
    /// </summary>
    internal partial class ExportMetadataComboxControlDesktop : WorkflowUserControlDesktop
    {
        /// <summary>
        /// Import features shown in the combobox feature list.
        /// </summary>
        private List<Import> importFeatures;

        /// <summary>
        /// Collection of export features, including those created since the control was opened.
        /// </summary>
        private List<Export> exportFeatures;

        /// <summary>
        /// Collection of export features that have been created since the control was opened.
        /// </summary>
        private List<Export> newFeatures;

        /// <summary>
        /// Collection of export features that existed before the control was opened.
        /// </summary>
        private List<Export> previousExportFeatures;

        /// <summary>
        /// Context data.
        /// </summary>
        private ExportMetadataComboxData contextData;

        /// <summary>
        /// Attach the record events to the WW_EXPORT and WW_IMPORT feature classes 
        /// </summary>
        private void AttachRecordHandler()
        {
            // The eight handlers attached here are the ones DetachRecordHandler removes, so a
            // handler added to one method must be added to the other as well, or it keeps running
            // after the workflow closes.
            var exportFc = Document.Connection.FeatureClasses["WW_EXPORT"];
            var importFc = Document.Connection.FeatureClasses["WW_IMPORT"];
            exportFc.Inserting += exportFC_Inserting;
            exportFc.Inserted += exportFC_RecordInserted;
            exportFc.Updated += exportFC_RecordUpdated;
            exportFc.Deleting += exportFC_Deleting;

            importFc.Inserting += importFC_Inserting;
            importFc.Inserted += importFC_Inserted;
            importFc.Deleting += importFC_Deleting;
            importFc.Updated += importFC_Updated;
        }

        /// <summary>
        /// Detach the record events from the WW_EXPORT and WW_IMPORT feature classes 
        /// </summary>
        private void DetachRecordHandler(object sender, EventArgs e)
        {
            // Has the EventHandler signature so it can be subscribed directly to
            // WorkflowContainer.Closed.
            var exportFc = Document.Connection.FeatureClasses["WW_EXPORT"];
            var importFc = Document.Connection.FeatureClasses["WW_IMPORT"];
            exportFc.Inserting -= exportFC_Inserting;
            exportFc.Inserted -= exportFC_RecordInserted;
            exportFc.Updated -= exportFC_RecordUpdated;
            exportFc.Deleting -= exportFC_Deleting;

            importFc.Inserting -= importFC_Inserting;
            importFc.Inserted -= importFC_Inserted;
            importFc.Deleting -= importFC_Deleting;
            importFc.Updated -= importFC_Updated;
        }

        /// <summary>
        /// Starts with only comboBoxMetadata and the prompt button shown. The feature list and the
        /// property labels stay hidden until a record is selected.
        /// </summary>
        public ExportMetadataComboxControlDesktop(ExportMetadataComboxData data)
            : base(data)
        {
            InitializeComponent();
            // Passed by ref, so the helper may replace the ErrorProvider instance; it has to run
            // after InitializeComponent has created it.
            Forms.ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
            contextData = data;
            btnPrompt.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.Attributes;
            comboBoxFeatureList.Visible = false;
            labelPropertyNameTitle.Visible = false;
            labelPropNumberTitle.Visible = false;
            labelPropName.Visible = false;
            labelPropNumber.Visible = false;
            comboBoxMetadata.BeginUpdate();
            comboBoxMetadata.Items.Clear();
            // The items were just cleared, so the returned index is 0 and the no-metadata item
            // starts out selected.
            int index = AppendSpecialItems(comboBoxMetadata);
            comboBoxMetadata.SelectedIndex = index;
            comboBoxMetadata.EndUpdate();
            // Any change to the workflow data re-applies the error text to comboBoxMetadata
            // through RefreshGuiElements.
            contextData.DataChanged += Data_DataChanged;
            RefreshGuiElements();
            // Record handlers are attached in the Load handler rather than here.
            Load += new EventHandler(ExportMetadataComboxControlDesktop_Load);
        }

        /// <summary>
        /// Handle the desktop control load event.
        /// </summary>
        private void ExportMetadataComboxControlDesktop_Load(object sender, EventArgs e)
        {
            AttachRecordHandler();
            // The export lists may already exist if a metadata choice was made before Load ran;
            // the null check keeps the earlier snapshot from being taken again.
            if (exportFeatures == null)
            {
                LoadExportFeatures();
            }
            // Detaching is tied to the container's Closed event, so the record handlers stay
            // attached for as long as the workflow is open.
            if (WorkflowContainer != null)
                WorkflowContainer.Closed += DetachRecordHandler;
        }

        /// <summary>
        /// Handle the data change event.
        /// </summary>
        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            RefreshGuiElements();
        }

        /// <summary>
        /// Items are appended in a fixed order: no metadata, create new, select previous import,
        /// select previous export. Later, new export records are inserted above them at index 0,
        /// and the first insert removes the no-metadata item. That leaves three special items at
        /// the bottom, and exportFC_RecordUpdated and exportFC_Deleting rely on that count of
        /// three.
        /// </summary>
        private int AppendSpecialItems(System.Windows.Forms.ComboBox comboBox)
        {
            int index = comboBox.Items.Add(Resources.ExportWorkflowComboBoxItemNoMetadataItem);
            comboBox.Items.Add(Resources.ExportWorkflowComboBoxItemCreateNew);
            comboBox.Items.Add(Resources.ExportWorkflowComboBoxItemSelectPreviousImport);
            comboBox.Items.Add((Resources.ExportWorkflowComboBoxItemSelectPreviousExport));
            return index;
        }

        /// <summary>
        /// The feature list is bound to either importFeatures or previousExportFeatures, depending
        /// on the branch taken in comboBoxMetadata_SelectionChangeCommitted. The entry picked here
        /// becomes the workflow's selected metadata.
        /// </summary>
        private void comboBoxFeatureList_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                contextData.SelectedMetadata = comboBox.SelectedItem as MetadataFeature;
                UpdatePropNameNumber(contextData.SelectedMetadata);
            }
        }

        /// <summary>
        /// Handle the selection change of the metadata combobox.
        /// </summary>
        private void comboBoxMetadata_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // exportFC_Deleting also calls this handler directly with null event args, so the code
            // reads only the sender.
            ComboBox comboBox = sender as ComboBox;

            // Hide the readonly prop name and id on change
            labelPropertyNameTitle.Visible = false;
            labelPropNumberTitle.Visible = false;
            labelPropName.Visible = false;
            labelPropNumber.Visible = false;
            comboBoxFeatureList.Visible = false;

            // The export lists are loaded when the control loads, or here if that has not run yet.
            // This snapshot defines which records count as earlier exports for the rest of the
            // control's life.
            if (exportFeatures == null)
            {
                LoadExportFeatures();
            }

          
            // Branches compare the displayed text with the resource strings. A selected export
            // record matches none of them and reaches the last branch.
            if (comboBox.Text.Equals(Resources.ExportWorkflowComboBoxItemCreateNew))
            {
                // The new record arrives later through exportFC_RecordInserted, which selects it.
                // Returning here leaves the property labels hidden.
                contextData.SelectedMetadata = null;
                var dialog = Document.Dialogs.Item("WW_EXPORT");
                dialog.Show();
                btnPrompt.Enabled = false;
                return;
            }
            else if (comboBox.Text.Equals(Resources.ExportWorkflowComboBoxItemSelectPreviousImport))
            {
                // Imports are loaded once, the first time this item is chosen. Afterwards the
                // import record handlers change the list only while this item is the current
                // selection.
                if (importFeatures == null)
                {
                    LoadImportFeatures();
                }
                comboBoxFeatureList.DataSource = importFeatures;
                comboBoxFeatureList.DisplayMember = "Name";
                comboBoxFeatureList.Visible = true;
                // With no imports, the list is shown empty and the selected metadata is cleared.
                if (importFeatures.Count > 0)
                {
                    comboBoxFeatureList.SelectedIndex = 0;
                    contextData.SelectedMetadata = comboBoxFeatureList.SelectedItem as MetadataFeature;
                    UpdatePropNameNumber(comboBoxFeatureList.SelectedItem as MetadataFeature);
                    btnPrompt.Enabled = true;
                }
                else
                {
                    contextData.SelectedMetadata = null;
                }
            }
            else if (comboBox.Text.Equals(Resources.ExportWorkflowComboBoxItemSelectPreviousExport))
            {
                // Only the snapshot taken at load is offered here; exports created since then
                // appear directly in comboBoxMetadata instead.
                comboBoxFeatureList.DataSource = previousExportFeatures;
                comboBoxFeatureList.DisplayMember = "Name";
                comboBoxFeatureList.Visible = true;
                if (previousExportFeatures.Count > 0)
                {
                    comboBoxFeatureList.SelectedIndex = 0;
                    contextData.SelectedMetadata = comboBoxFeatureList.SelectedItem as MetadataFeature;
                    UpdatePropNameNumber(comboBoxFeatureList.SelectedItem as MetadataFeature);
                    btnPrompt.Enabled = true;
                }
                else
                {
                    contextData.SelectedMetadata = null;
                }
            }
            else if (comboBox.Text.Equals(Resources.ExportWorkflowComboBoxItemNoMetadataItem))
            {
                // Clears the selection and disables the prompt button, because there is no record
                // to open.
                contextData.SelectedMetadata = null;
                btnPrompt.Enabled = false;
            }
            else
            {
                // Only export records inserted by exportFC_RecordInserted sit in comboBoxMetadata
                // besides the special strings, so a non-null feature here is one of the newly
                // created exports.
                var selectedFeature = comboBox.SelectedItem as MetadataFeature;
                if (selectedFeature != null)
                {
                    UpdatePropNameNumber(selectedFeature);
                    contextData.SelectedMetadata = selectedFeature as Export;
                    btnPrompt.Enabled = true;
                }
            }
        }
        
        /// <summary>
        /// Event for when an export record is inserted
        /// </summary>
        private void exportFC_RecordInserted(object sender, FeatureEventArgs e)
        {
            if (null == e.Feature)
                throw new ArgumentException("Feature property of argument e can not be of null reference");
            // The record is re-read by FID to get an Export wrapper. If nothing is returned, the
            // lists and combo boxes stay unchanged.
            Export createdFeature = FeatureItem.Get<Export>(Document.Connection, "WW_EXPORT", e.FID);
            
            if (createdFeature != null)
            {
                // On the first insert the items are [no metadata, create new, previous import,
                // previous export], so index 0 is the no-metadata item. After its removal the new
                // export takes index 0, and the check skips the removal on later inserts.
                if (comboBoxMetadata.Items.Contains(Resources.ExportWorkflowComboBoxItemNoMetadataItem))
                {
                    comboBoxMetadata.Items.RemoveAt(0);
                }
                // This assumes LoadExportFeatures has already run. That happens in the control's
                // Load handler, right after the record event handlers are attached.
                newFeatures.Add(createdFeature);
                // Appending keeps exportFeatures ordered as the snapshot followed by the new
                // records in creation order. exportFC_RecordUpdated splits the list by that
                // layout.
                exportFeatures.Add(createdFeature);
                comboBoxMetadata.Items.Insert(0, createdFeature);
                // While the user is browsing earlier imports or exports in the feature list, their
                // current choice is kept; otherwise the new export becomes the selection.
                if (!comboBoxFeatureList.Visible)
                {
                    comboBoxMetadata.SelectedIndex = 0;
                    contextData.SelectedMetadata = createdFeature;
                    btnPrompt.Enabled = true;
                    UpdatePropNameNumber(createdFeature);
                }
            }
        }

        /// <summary>
        /// Event for when an export record is inserting
        /// 
        /// Populate NAME attribute with FID of the created feature if
        /// the attribute is empty.
        /// </summary>
        private void exportFC_Inserting(object sender, FeatureCancelEventArgs e)
        {
            if (e.Feature == null)
                throw new ArgumentException("Feature property of argument e can not be of null reference");
            // The NAME attribute is filled with the FID text only when it exists and holds no
            // string value, so a name the user entered is kept.
            Data.Attribute nameAttribute = e.Feature.Attributes["NAME"];
            if (nameAttribute != null && string.IsNullOrEmpty(nameAttribute.Value as string))
            {
                nameAttribute.Value = e.Feature.FID.ToString();
            }
        }

        /// <summary>
        /// Event for when an export record is updated
        /// </summary>
        private void exportFC_RecordUpdated(object sender, FeatureEventArgs e)
        {
            if (null == e.Feature)
                throw new ArgumentException("Feature property of argument e can not be of null reference");

            // Re-reads the record so the lists hold its updated values.
            Export updatedFeature = FeatureItem.Get<Export>(Document.Connection, "WW_EXPORT", e.FID);

            if (updatedFeature != null)
            {
                // The updated wrapper replaces the old one at the same position, which keeps the
                // snapshot-then-new layout intact.
                int exportFeaturesIndex = GetIndex(exportFeatures, updatedFeature.FID);
                if (exportFeaturesIndex != -1)
                {
                    exportFeatures.RemoveAt(exportFeaturesIndex);
                    exportFeatures.Insert(exportFeaturesIndex, updatedFeature);
                }

                // The first oldPreviousExportFeaturesCount entries of exportFeatures are the
                // snapshot and the rest are new records. For example, with 5 earlier and 2 new
                // exports, an index of 6 takes the else branch and newFeatures becomes GetRange(5,
                // 2). An FID that is not found gives -1, which also takes this first branch.
                int oldPreviousExportFeaturesCount = previousExportFeatures.Count;
                int newPreviousExportFeaturesCount = this.newFeatures.Count;
                if (exportFeaturesIndex < oldPreviousExportFeaturesCount)
                {
                    previousExportFeatures = exportFeatures.GetRange(0, oldPreviousExportFeaturesCount);
                    // Setting DataSource to null first makes the feature list rebind. Re-assigning
                    // the same list reference would not refresh the displayed items.
                    comboBoxFeatureList.DataSource = null;
                    comboBoxFeatureList.DataSource = previousExportFeatures;
                }
                else
                {
                    this.newFeatures = exportFeatures.GetRange(oldPreviousExportFeaturesCount, newPreviousExportFeaturesCount);
                    // Strips everything above the three trailing special items, then re-inserts
                    // each new record at index 0. For new records [A, B], the items become [B, A,
                    // create new, previous import, previous export], which is the same order
                    // repeated inserts produced.
                    while (comboBoxMetadata.Items.Count > 3)
                    {
                        comboBoxMetadata.Items.RemoveAt(0);
                    }
                    for (int i = 0; i < newFeatures.Count; i++)
                    {
                        comboBoxMetadata.Items.Insert(0, newFeatures[i]);
                    }
                }


                int comboBoxFeatureListIndex = comboBoxFeatureList.Items.IndexOf(updatedFeature);
                int comboBoxMetadataIndex = comboBoxMetadata.Items.IndexOf(updatedFeature);
                // When the updated record is in the feature list but the list is hidden, the
                // handler returns without changing the selection or the labels.
                if (comboBoxFeatureListIndex != -1)
                {
                    if (comboBoxFeatureList.Visible)
                    {
                        comboBoxFeatureList.SelectedIndex = comboBoxFeatureListIndex;
                        contextData.SelectedMetadata = comboBoxFeatureList.SelectedItem as MetadataFeature;
                    }
                    else
                    {
                        return;
                    }
                }
                else if (comboBoxMetadataIndex != -1)
                {
                    comboBoxMetadata.SelectedIndex = comboBoxMetadataIndex;
                    contextData.SelectedMetadata = comboBoxMetadata.SelectedItem as MetadataFeature;
                }

                // The labels are refreshed only when a record ended up selected.
                if (contextData.SelectedMetadata != null)
                {
                    UpdatePropNameNumber(contextData.SelectedMetadata);
                }
            }
        }

        /// <summary>
        /// Event for when an export record is deleting
        /// </summary>
        private void exportFC_Deleting(object sender, FidCancelEventArgs e)
        {
            // Runs before the delete, while the record can still be read by its FID.
            Export deletingFeature = FeatureItem.Get<Export>(Document.Connection, "WW_EXPORT", e.FID);
            if (deletingFeature != null)
            {
                int comboBoxMetadataIndex = comboBoxMetadata.Items.IndexOf(deletingFeature);
                if (comboBoxMetadataIndex != -1)
                {
                    comboBoxMetadata.Items.RemoveAt(comboBoxMetadataIndex);
                    // Selects the item that was above the removed one, or index 0. For example,
                    // removing index 2 selects index 1.
                    comboBoxMetadata.SelectedIndex = comboBoxMetadataIndex - 1 >= 0 ? comboBoxMetadataIndex - 1 : 0;

                    if(comboBoxMetadata.Items.Count == 3)
                    {//No newly created export features. At least some previous one exists.
                        comboBoxMetadata.SelectedIndex = comboBoxMetadata.Items.IndexOf(Resources.ExportWorkflowComboBoxItemSelectPreviousExport);
                        // Calling the selection handler directly rebinds the feature list to
                        // previousExportFeatures and sets the selected metadata, just as if the
                        // user had picked the item.
                        comboBoxMetadata_SelectionChangeCommitted(comboBoxMetadata, null);
                    }
                }

                // The wrappers in the lists are separate instances from deletingFeature, so each
                // list is searched by FID. The record is removed from every list that holds it.
                int previousExportFeaturesIndex = GetIndex(previousExportFeatures, deletingFeature.FID);
                if (previousExportFeaturesIndex != -1)
                {
                    previousExportFeatures.RemoveAt(previousExportFeaturesIndex);
                    if (previousExportFeatures.Count == 0)
                    {
                        btnPrompt.Enabled = false;
                    }
                    // Rebinds through null so the feature list shows the shortened list. Once the
                    // list is empty, the property labels are blanked.
                    comboBoxFeatureList.DataSource = null;
                    comboBoxFeatureList.DataSource = previousExportFeatures;
                    if (comboBoxFeatureList.Items.Count == 0)
                    {
                        labelPropName.Text = string.Empty;
                        labelPropNumber.Text = string.Empty;
                    }
                    else if (comboBoxFeatureList.SelectedIndex == -1)
                    {
                        comboBoxFeatureList.SelectedIndex = 0;
                    }
                }

                int exportFeaturesIndex = GetIndex(exportFeatures, deletingFeature.FID);
                if (exportFeaturesIndex != -1)
                {
                    exportFeatures.RemoveAt(exportFeaturesIndex);
                }

                int newFeaturesIndex = GetIndex(newFeatures, deletingFeature.FID);
                if (newFeaturesIndex != -1)
                {
                    newFeatures.RemoveAt(newFeaturesIndex);
                }

                // The selected metadata is taken from whichever combo box the user is working in.
                if (comboBoxFeatureList.Visible)
                {
                    contextData.SelectedMetadata = comboBoxFeatureList.SelectedItem as MetadataFeature;
                }
                else
                {
                    contextData.SelectedMetadata = comboBoxMetadata.SelectedItem as MetadataFeature;
                }

                if (contextData.SelectedMetadata != null)
                {
                    UpdatePropNameNumber(contextData.SelectedMetadata);
                }
            }
        }

        /// <summary>
        /// Event for when an import record is updated
        /// </summary>
        private void importFC_Updated(object sender, FeatureEventArgs e)
        {
            // Import changes are applied only while the previous-import item is selected. The
            // string check excludes the case where an export record is selected in
            // comboBoxMetadata.
            if(comboBoxMetadata.SelectedItem is string && comboBoxMetadata.Text.Equals(Resources.ExportWorkflowComboBoxItemSelectPreviousImport))
            {
                Import updatedFeature = FeatureItem.Get<Import>(Document.Connection, "WW_IMPORT", e.FID);
                int comboBoxFeatureListIndex = comboBoxFeatureList.Items.IndexOf(updatedFeature);
                if (comboBoxFeatureListIndex != -1)
                {
                    // The feature list is bound to importFeatures, so an index in the list is also
                    // the index in importFeatures.
                    importFeatures.RemoveAt(comboBoxFeatureListIndex);
                    importFeatures.Insert(comboBoxFeatureListIndex, updatedFeature);
                    comboBoxFeatureList.DataSource = null;
                    comboBoxFeatureList.DataSource = importFeatures;
                    if (comboBoxFeatureListIndex != -1 && comboBoxFeatureListIndex == comboBoxFeatureList.SelectedIndex)
                    {
                        UpdatePropNameNumber(updatedFeature);
                    }
                }
            }
        }

        private void importFC_Deleting(object sender, FidCancelEventArgs e)
        {
            if(comboBoxMetadata.SelectedItem is string && comboBoxMetadata.Text.Equals(Resources.ExportWorkflowComboBoxItemSelectPreviousImport))
            {
                // The list is rebound even when the record was not found in it.
                Import deletedFeature = FeatureItem.Get<Import>(Document.Connection, "WW_IMPORT", e.FID);             
                int comboBoxFeatureListIndex = comboBoxFeatureList.Items.IndexOf(deletedFeature);
                if (comboBoxFeatureListIndex != -1)
                {
                    importFeatures.RemoveAt(comboBoxFeatureListIndex);
                }
                comboBoxFeatureList.DataSource = null;
                comboBoxFeatureList.DataSource = importFeatures;
                // Once the last import is gone, the labels are blanked and the selection cleared.
                // The return skips the label refresh below.
                if (comboBoxFeatureList.Items.Count == 0)
                {
                    labelPropName.Text = string.Empty;
                    labelPropNumber.Text = string.Empty;
                    contextData.SelectedMetadata = null;
                    return;
                }
                else if (comboBoxFeatureList.SelectedIndex == -1)
                {
                    comboBoxFeatureList.SelectedIndex = 0;
                }
                contextData.SelectedMetadata = comboBoxFeatureList.SelectedItem as MetadataFeature;
                if (contextData.SelectedMetadata != null)
                {
                    UpdatePropNameNumber(contextData.SelectedMetadata);
                }
            }
        }


        private void importFC_Inserted(object sender, FeatureEventArgs e)
        {
            if (comboBoxMetadata.SelectedItem is string && comboBoxMetadata.Text.Equals(Resources.ExportWorkflowComboBoxItemSelectPreviousImport))
            {
                // The new import is appended at the end of the list.
                Import createdFeature = FeatureItem.Get<Import>(Document.Connection, "WW_IMPORT", e.FID);
                importFeatures.Add(createdFeature);
                comboBoxFeatureList.DataSource = null;
                comboBoxFeatureList.DataSource = importFeatures;
                // An index of -1 means the list was empty before this insert, so the new import
                // becomes the first entry and is selected.
                if (comboBoxFeatureList.SelectedIndex == -1)
                {
                    comboBoxFeatureList.SelectedIndex = 0;
                    contextData.SelectedMetadata = comboBoxFeatureList.SelectedItem as MetadataFeature;
                }
                // The labels are refreshed only if the new import is the one currently selected.
                if (comboBoxFeatureList.SelectedItem == createdFeature)
                {
                    UpdatePropNameNumber(createdFeature);
                }
            }
        }

        /// <summary>
        /// Event for when an import record is inserting
        /// 
        /// Populate NAME attribute with FID of the created feature if
        /// the attribute is empty.
        /// </summary>
        private void importFC_Inserting(object sender, FeatureCancelEventArgs e)
        {
            if (e.Feature == null)
                throw new ArgumentException("Feature property of argument e can not be of null reference");
            Data.Attribute nameAttribute = e.Feature.Attributes["NAME"];
            if (nameAttribute != null && string.IsNullOrEmpty(nameAttribute.Value as string))
            {
                nameAttribute.Value = e.Feature.FID.ToString();
            }
        }

        /// <summary>
        /// Handle the mouse click event.
        /// </summary>
        private void btnPrompt_MouseClick(object sender, MouseEventArgs e)
        { 
            // Opens the record's dialog. It uses comboBoxMetadata when a new export is selected
            // there; otherwise it uses the visible feature list's entry. With a special item
            // selected and the list hidden, nothing opens.
            if (!string.IsNullOrEmpty(comboBoxMetadata.Text) && comboBoxMetadata.SelectedItem is FeatureItem)
            {
                FeatureItem featureItem = comboBoxMetadata.SelectedItem as FeatureItem;
                Document.OpenDialog(featureItem.Feature);
            }
            else if (comboBoxFeatureList.Visible && comboBoxFeatureList.SelectedItem is FeatureItem)
            {
                FeatureItem featureItem = comboBoxFeatureList.SelectedItem as FeatureItem;
                Document.OpenDialog(featureItem.Feature);
            }
        }

        /// <summary>
        /// Shows the four property labels and fills them from the feature, so the caller must pass
        /// a non-null feature. It ends by re-applying the error text.
        /// </summary>
        private void UpdatePropNameNumber(MetadataFeature feature)
        {
            labelPropertyNameTitle.Visible = true;
            labelPropNumberTitle.Visible = true;
            labelPropName.Visible = true;
            labelPropNumber.Visible = true;

            labelPropName.Text = feature.PropertyName;
            labelPropNumber.Text = feature.PropertyNumber;

            RefreshGuiElements();
        }

        /// <summary>
        /// Builds a new list on each call, wrapping every WW_IMPORT feature as an Import. It throws
        /// if the feature class is missing.
        /// </summary>
        private void LoadImportFeatures()
        {
            importFeatures = new List<Import>();
            FeatureClass fc = Document.Connection.FeatureClasses["WW_IMPORT"];
            if (fc == null)
                throw new FeatureClassNotFoundException("WW_IMPORT");
            FeatureList list = fc.GetFeatures(false);
            foreach (Data.Feature feature in list)
            {
                importFeatures.Add(FeatureItem.CreateInstance<Import>(feature));
            }
        }

        /// <summary>
        /// Builds exportFeatures in the same way for WW_EXPORT. previousExportFeatures is a
        /// separate copy, so records appended to exportFeatures later are not added to it.
        /// </summary>
        private void LoadExportFeatures()
        {
            exportFeatures = new List<Export>();
            FeatureClass fc = Document.Connection.FeatureClasses["WW_EXPORT"];
            if (fc == null)
                throw new FeatureClassNotFoundException("WW_EXPORT");
            FeatureList list = fc.GetFeatures(false);
            foreach (Data.Feature feature in list)
            {
                exportFeatures.Add(FeatureItem.CreateInstance<Export>(feature));
            }

            //Initialize previousExportFeatures and newFeatures
            previousExportFeatures = new List<Export>(exportFeatures);
            newFeatures = new List<Export>();
        }

        /// <summary>
        /// Refresh the GUI elements based on the workflow data values.
        /// </summary>
        private void RefreshGuiElements()
        {
            // An empty ErrorText clears the icon next to comboBoxMetadata; a non-empty one shows
            // it.
            errorProvider.SetError(comboBoxMetadata, contextData.ErrorText);
        }

        /// <summary>
        /// A linear search by FID that returns the index of the first match, or -1 if none matches.
        /// For example, FIDs [10, 20, 30] and fid 20 return 1.
        /// </summary>
        private int GetIndex(List<Export> features, long fid)
        {
            int retVal = -1;
            foreach (var feature in features)
            {
                if (feature.FID.Equals(fid))
                {
                    retVal = features.IndexOf(feature);
                    break;
                }
            }
            return retVal;
        }
    }
}
