/*
 * Edits a widget's invoke-URL settings: the URL, a flag to disable when the selection is empty, a
 * layer list, extra key/value parameters and a target parameter. SetModelObject detaches listeners
 * from the previous model, takes the widget's custom content, fills the child editors, refreshes
 * the controls and then reattaches listeners. Changes made in this editor go to the CommandHandler
 * found for the control as commands. Change events from the model call back into UpdateControls or
 * UpdateLayerList, so the view follows edits from any source. The layer button and tree are
 * enabled only when the map widget's id leads to a MisaLor map with a non-empty resource id.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Text;
using System.ComponentModel;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Keeps this control out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ApplicationDefinitionInvokeUrlEditor : ApplicationDefinitionComponentEditor
    {
        private System.Windows.Forms.Button selectLayersButton;
        private System.Windows.Forms.TextBox executeUrlTextbox;
        private System.Windows.Forms.Label executeUrlLabel;
        private System.Windows.Forms.Label labelAdditionalParams;
        private System.Windows.Forms.Label labelLayerList;
        private System.Windows.Forms.CheckBox checkBoxDisableWhenNoSelection;
        private System.Windows.Forms.TreeView treeViewLayers;
        private ApplicationDefinitionKeyValuePairEditor keyValuePairEditor;
        private ApplicationDefinitionTargetParamEditor targetParamEditor;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Used to find the current map resource and to subscribe to map widget and map group
        /// changes; null until SetModelObject is first called.
        /// </summary>
        private ApplicationDefinition       applicationDefinition;
        /// <summary>
        /// Held so listeners attached in RegisterControls can later be removed from the same
        /// object. It stays null when the content is not invoke-URL content.
        /// </summary>
        ApplicationDefinitionInvokeUrlCustomContent customContent;

        public ApplicationDefinitionInvokeUrlEditor()
        {
            InitializeComponent();
        }

        //Loads the data for the editor
        public override void SetModelObject(ApplicationDefinition applicationDefinition, ApplicationDefinitionComponent modelObject)
        {
            // Listeners on the previously loaded content and definition must be removed before
            // these fields are overwritten. Otherwise events from the old model would keep
            // refreshing this editor.
            DeregisterControls();

            this.applicationDefinition = applicationDefinition;
            ApplicationDefinitionWidget widget = modelObject as ApplicationDefinitionWidget;

            if (null != widget)
            {
                customContent = widget.CustomContent as ApplicationDefinitionInvokeUrlCustomContent;

                if (null != customContent)
                {
                    // The child editor is given the AdditionalParams collection itself, not a copy
                    // made here.
                    keyValuePairEditor.KeyValuePairs = customContent.AdditionalParams;
                }

                // The target editor edits the widget's "Target" parameter, using a localized label
                // and description.
                targetParamEditor.Initialize(widget, "Target",
                    LocalizedStrings.GetString("ApplicationDefinition.TargetLabel"),
                    LocalizedStrings.GetString("ApplicationDefinition.TargetDescription"));
            }

            // The controls are filled before any listeners are attached. Writing the checkbox here
            // raises CheckedChanged, but that handler finds the value already equal to the model,
            // so it adds no command.
            UpdateControls();
            RegisterControls();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching from the model stops its events from reaching a disposed control.
                DeregisterControls();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out the controls from the resource file and wires the button Click, checkbox
        /// CheckedChanged and control Resize handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionInvokeUrlEditor));
            this.selectLayersButton = new System.Windows.Forms.Button();
            this.labelAdditionalParams = new System.Windows.Forms.Label();
            this.executeUrlTextbox = new System.Windows.Forms.TextBox();
            this.executeUrlLabel = new System.Windows.Forms.Label();
            this.labelLayerList = new System.Windows.Forms.Label();
            this.checkBoxDisableWhenNoSelection = new System.Windows.Forms.CheckBox();
            this.treeViewLayers = new System.Windows.Forms.TreeView();
            this.keyValuePairEditor = new ApplicationDefinitionKeyValuePairEditor();
            this.targetParamEditor = new ApplicationDefinitionTargetParamEditor();
            this.SuspendLayout();
            // 
            // selectLayersButton
            // 
            resources.ApplyResources(this.selectLayersButton, "selectLayersButton");
            this.selectLayersButton.Name = "selectLayersButton";
            this.selectLayersButton.Click += new System.EventHandler(this.selectLayersButton_Click);
            // 
            // labelAdditionalParams
            // 
            resources.ApplyResources(this.labelAdditionalParams, "labelAdditionalParams");
            this.labelAdditionalParams.Name = "labelAdditionalParams";
            // 
            // executeUrlTextbox
            // 
            resources.ApplyResources(this.executeUrlTextbox, "executeUrlTextbox");
            this.executeUrlTextbox.Name = "executeUrlTextbox";
            // 
            // executeUrlLabel
            // 
            resources.ApplyResources(this.executeUrlLabel, "executeUrlLabel");
            this.executeUrlLabel.Name = "executeUrlLabel";
            // 
            // labelLayerList
            // 
            resources.ApplyResources(this.labelLayerList, "labelLayerList");
            this.labelLayerList.Name = "labelLayerList";
            // 
            // checkBoxDisableWhenNoSelection
            // 
            resources.ApplyResources(this.checkBoxDisableWhenNoSelection, "checkBoxDisableWhenNoSelection");
            this.checkBoxDisableWhenNoSelection.Name = "checkBoxDisableWhenNoSelection";
            this.checkBoxDisableWhenNoSelection.CheckedChanged += new System.EventHandler(this.checkBoxDisableWhenNoSelection_CheckedChanged);
            // 
            // treeViewLayers
            // 
            resources.ApplyResources(this.treeViewLayers, "treeViewLayers");
            this.treeViewLayers.ItemHeight = 16;
            this.treeViewLayers.Name = "treeViewLayers";
            this.treeViewLayers.ShowLines = false;
            this.treeViewLayers.ShowPlusMinus = false;
            this.treeViewLayers.ShowRootLines = false;
            this.treeViewLayers.Sorted = true;
            // 
            // keyValuePairEditor
            // 
            resources.ApplyResources(this.keyValuePairEditor, "keyValuePairEditor");
            this.keyValuePairEditor.KeyValuePairs = null;
            this.keyValuePairEditor.Name = "keyValuePairEditor";
            // 
            // targetParamEditor
            // 
            resources.ApplyResources(this.targetParamEditor, "targetParamEditor");
            this.targetParamEditor.Name = "targetParamEditor";
            // 
            // ApplicationDefinitionInvokeUrlEditor
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.targetParamEditor);
            this.Controls.Add(this.keyValuePairEditor);
            this.Controls.Add(this.treeViewLayers);
            this.Controls.Add(this.checkBoxDisableWhenNoSelection);
            this.Controls.Add(this.labelLayerList);
            this.Controls.Add(this.executeUrlTextbox);
            this.Controls.Add(this.executeUrlLabel);
            this.Controls.Add(this.selectLayersButton);
            this.Controls.Add(this.labelAdditionalParams);
            this.Name = "ApplicationDefinitionInvokeUrlEditor";
            this.Resize += new System.EventHandler(this.ApplicationDefinitionInvokeUrlEditor_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region UI event handlers

        private void RegisterControls()
        {
            // Removing first means repeated calls never attach the same handler twice.
            DeregisterControls();

            if(customContent != null)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                if (null != ch)
                {
                    // Binds the textbox to a SetPropertyCommand on the content's "Url" property,
                    // so text edits reach the model through the command handler.
                    ch.RegisterTextBoxControl(executeUrlTextbox, 
                        new SetPropertyCommand(customContent, "Url",
                            LocalizedStrings.GetString("ApplicationDefinition.InvokeUrlUrl")));
                }

                //Listen to changes made from other sources
                customContent.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(CustomContentChanged);
                // Layer collection changes rebuild only the tree; they do not refresh the URL or
                // the checkbox.
                customContent.Layers.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(LayerCollectionChanged);
            }

            //Map's layer and group may change --> to update button's status
            if (null != applicationDefinition)
            {
                // The map widget and map groups together decide the map resource, so any change to
                // them re-evaluates whether layer selection is enabled.
                applicationDefinition.WidgetSet.MapWidget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(Map_PropertyChanged);

                applicationDefinition.MapGroups.CollectionChanged += new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                applicationDefinition.MapGroups.ItemPropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }
        }

        void MapGroups_ItemPropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }

        void MapGroups_CollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            UpdateControls();
        }

        /// <summary>
        /// Mirrors RegisterControls. It can be called when nothing is registered, because removing
        /// a delegate that was never added has no effect.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler ch = CommandHandler.FindCommandHandler(this);
            if (null != ch)
                ch.DeregisterControl(executeUrlTextbox);

            if(customContent != null)
            {
                customContent.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(CustomContentChanged);
                customContent.Layers.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(LayerCollectionChanged);
            }

            //Map's layer and group may change --> to update button's status
            if (null != applicationDefinition)
            {
                applicationDefinition.WidgetSet.MapWidget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(Map_PropertyChanged);

                applicationDefinition.MapGroups.CollectionChanged -= new ApplicationDefinitionObjectCollectionChangeEventHandler(MapGroups_CollectionChanged);
                applicationDefinition.MapGroups.ItemPropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(MapGroups_ItemPropertyChanged);
            }
        }

        //Data model called a data item changed
        private void CustomContentChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Reacts only when the sender is invoke-URL custom content, whatever property changed.
            if(sender is ApplicationDefinitionInvokeUrlCustomContent)
            {
                UpdateControls();
            }
        }

        //Data model layer collection changed
        private void LayerCollectionChanged(object sender, ApplicationDefinitionObjectCollectionChangeEventArgs e)
        {
            UpdateLayerList();
        }

        #endregion

        //Updates the editor from the data
        private void UpdateControls()
        {
            // With no custom content, the fields keep whatever they last showed, but availability
            // is still recomputed.
            if (null != customContent)
            {
                executeUrlTextbox.Text = customContent.Url;
                checkBoxDisableWhenNoSelection.Checked = customContent.DisableIfSelectionEmpty;
                UpdateLayerList();
            }
            UpdateControlAvailability();
        }

        private void UpdateControlAvailability()
        {
            // The map resource is looked up again on every refresh rather than cached, so map
            // edits take effect at once.
            string sResource = GetCurrentMapResource();
            //Setting Enabled = false seems to make control looks "disabled"
            //when parent control's Enabled=false, thus no need to include
            //parent's enable status here.
            selectLayersButton.Enabled = treeViewLayers.Enabled = (null != sResource && sResource.Length > 0); 
        }

        /// <summary>
        /// Expects customContent to be non-null. Both of its callers only run once content has been
        /// set.
        /// </summary>
        private void UpdateLayerList()
        {
            // The tree is sorted, so nodes appear alphabetically rather than in the model's list
            // order.
            treeViewLayers.Nodes.Clear();
            if (customContent.Layers.Count > 0)
            {
                foreach (string layer in customContent.Layers)
                {
                    treeViewLayers.Nodes.Add(layer);
                }
            }
            else
            {
                // An empty layer list is shown as a single localized all-layers entry instead of
                // an empty tree.
                treeViewLayers.Nodes.Add(LocalizedStrings.GetString("ApplicationDefinition.AllLayers"));
            }
        }

        string GetCurrentMapResource()
        {
            // Returns an empty string, never null, when there is no definition, no map widget, no
            // map id or no matching MisaLor map.
            string sResource = "";
            if (null != applicationDefinition)
            {
                ApplicationDefinitionMapWidget m = applicationDefinition.WidgetSet.MapWidget;
                if (null != m)
                {
                    string sMapId = m.MapId;
                    if (null != sMapId && sMapId.Length > 0)
                    {
                        // For example, with groups "A" and "B" and map id "B", group "A" is passed
                        // over and only group "B" is searched.
                        foreach (ApplicationDefinitionMapGroup g in applicationDefinition.MapGroups)
                        {
                            if (g.Id == sMapId)
                            {
                                foreach (ApplicationDefinitionMap mp in g.Maps)
                                {
                                    // The type is compared with ordinal string equality, so it
                                    // must match "MisaLor" exactly, including case.
                                    if (mp.Type == "MisaLor")
                                    {
                                        ApplicationDefinitionMapCustomContent c = mp.CustomContent as ApplicationDefinitionMapCustomContent;
                                        if (null != c)
                                            sResource = c.ResourceId;
                                    }
                                }
                                // Only the first group whose Id matches the map id is searched.
                                // Inside it, the last MisaLor map with map custom content decides
                                // the resource.
                                break;
                            }
                        }
                    }
                }
            }
            return sResource;
        }

        private void selectLayersButton_Click(object sender, System.EventArgs e)
        {
            // The dialog is opened on the same resource that decided whether the button is
            // enabled.
            string sResource = GetCurrentMapResource();
            WebLayoutSelectMapLayersDialog dlg 
                = new WebLayoutSelectMapLayersDialog(sResource);
            // When the list is empty, meaning all layers, the dialog opens with nothing
            // preselected.
            if (null != customContent.Layers && customContent.Layers.Count > 0)
            {
                // The layers are copied into an ArrayList because that is the form SelectLayers is
                // given here.
                ArrayList sLayers = new ArrayList();
                foreach (string sLayer in customContent.Layers)
                {
                    sLayers.Add(sLayer);
                }
                dlg.SelectLayers(sLayers);
            }
            // Cancelling leaves the layer list untouched and adds no commands.
            if (DialogResult.OK == dlg.ShowDialog())
            {
                //Add a guard collection for clearing while exiting
                //Using string.empty as an indicator for not triggering onrendercommand
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                // The clear is added just before the composite opens, which starts at the current
                // command, so it is grouped with the additions below. Every selected id is then
                // added to an emptied list, so the dialog result replaces the whole set.
                ch.AddCommand(new ApplicationDefinitionCommands.ClearItemsCommand(customContent.Layers, string.Empty));
                // The finally block closes the composite even if adding a layer command throws, so
                // later commands are not grouped into it.
                try
                {
                    ch.StartCompositeCommand(LocalizedStrings.GetString("ApplicationDefinition.LayerSetChange"));
                    foreach (string id in dlg.GetSelectedLayers())
                    {
                        // Each added layer raises LayerCollectionChanged, which rebuilds the tree.
                        ch.AddCommand(new ApplicationDefinitionCommands.AddItemCommand(customContent.Layers, id, string.Empty));
                    }
                }
                finally
                {
                    ch.EndCompositeCommand();
                }
            }
        }

        private void ApplicationDefinitionInvokeUrlEditor_Resize(object sender, EventArgs e)
        {
            // The text fields take the space right of the textbox's left edge, less a right
            // margin, capped at the maximum field width.
            int newWidth = this.Width - executeUrlTextbox.Left - MisaLorStudio.TextFieldRightMargin;
            if (newWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                newWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            executeUrlTextbox.Width = newWidth;
            keyValuePairEditor.Width = newWidth;
            // The tree and the button together fill the same width as the textbox. The tree gets
            // newWidth minus the spacing and the button width, and the button sits one spacing to
            // the right of the tree.
            treeViewLayers.Width = newWidth - MisaLorStudio.BrowseButtonSpacing - selectLayersButton.Width;
            selectLayersButton.Left = treeViewLayers.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        private void checkBoxDisableWhenNoSelection_CheckedChanged(object sender, EventArgs e)
        {
            // Comparing with the model value means a refresh from the model, which sets Checked,
            // does not add a new command.
            if (null != customContent && checkBoxDisableWhenNoSelection.Checked != customContent.DisableIfSelectionEmpty)
            {
                CommandHandler ch = CommandHandler.FindCommandHandler(this);
                ch.AddCommand(new SetPropertyCommand(customContent, "DisableIfSelectionEmpty", checkBoxDisableWhenNoSelection.Checked, 
                    LocalizedStrings.GetString("ApplicationDefinition.DisableWhenNoSelectionChange")));
            }
        }

        /// <summary>
        /// Any map widget property change refreshes all controls, including the enabled state of
        /// the layer selection.
        /// </summary>
        void Map_PropertyChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            UpdateControls();
        }
    }
}
