/*
 * Shows and edits one base map layer's name, legend label, layer resource, group and
 * selectable/legend flags. Setting MapDefInfo subscribes to the map's model and group-collection
 * events, and setting Layer or MapDefInfo reloads the controls through UpdateProperties. User
 * edits are not written to the layer directly: each becomes an undoable command given to the
 * CommandHandler found for this control, and the resulting model change returns through
 * MapDefChanged to refresh the matching control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.UI;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Site.UI;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    [ToolboxItem(false)]
    public class BaseMapLayerProperties : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.LinkLabel linkLabelEditLayer;
        private System.Windows.Forms.GroupBox groupBoxLayerSettings;
        private System.Windows.Forms.Label labelLegendLabel;
        private System.Windows.Forms.CheckBox checkboxLayerVisibleInLegend;
        private System.Windows.Forms.CheckBox checkboxLegendExpanded;
        private System.Windows.Forms.Label labelGroup;
        private System.Windows.Forms.CheckBox checkboxFeatureSelectable;
        private System.Windows.Forms.Label labelResource;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.TextBox textboxResource;
        private System.Windows.Forms.TextBox textboxLayerName;
        private System.Windows.Forms.Button buttonSelectResource;
        private System.Windows.Forms.ComboBox comboboxLayerGroup;
        private System.Windows.Forms.TextBox textboxLayerLabel;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Its Map supplies the group collection and the change events this panel listens to, and
        /// it validates layer renames.
        /// </summary>
        private MapDefInfo mapDefInfo;
        private MdfBaseMapLayer layer;

        /// <summary>
        /// Backing delegate for ResourceOpen; add and remove lock on this instance, and it is
        /// raised from linkLabelEditLayer_LinkClicked.
        /// </summary>
        private ResourceInfoEventHandler ce;
        public event ResourceInfoEventHandler ResourceOpen
        {
            add
            {
                lock (this)
                {
                    this.ce += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.ce -= value;
                }
            }
        }

        #region Windows Forms Designer generated code
        public BaseMapLayerProperties()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout comes from the resource file; the group combo box starts with two resource-string
        /// items that UpdateGroupComboBox replaces with the map's group names.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseMapLayerProperties));
            this.groupBoxLayerSettings = new System.Windows.Forms.GroupBox();
            this.linkLabelEditLayer = new System.Windows.Forms.LinkLabel();
            this.labelLegendLabel = new System.Windows.Forms.Label();
            this.checkboxLayerVisibleInLegend = new System.Windows.Forms.CheckBox();
            this.checkboxLegendExpanded = new System.Windows.Forms.CheckBox();
            this.labelGroup = new System.Windows.Forms.Label();
            this.checkboxFeatureSelectable = new System.Windows.Forms.CheckBox();
            this.labelResource = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.textboxResource = new System.Windows.Forms.TextBox();
            this.textboxLayerName = new System.Windows.Forms.TextBox();
            this.buttonSelectResource = new System.Windows.Forms.Button();
            this.comboboxLayerGroup = new System.Windows.Forms.ComboBox();
            this.textboxLayerLabel = new System.Windows.Forms.TextBox();
            this.groupBoxLayerSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLayerSettings
            // 
            resources.ApplyResources(this.groupBoxLayerSettings, "groupBoxLayerSettings");
            this.groupBoxLayerSettings.Controls.Add(this.linkLabelEditLayer);
            this.groupBoxLayerSettings.Controls.Add(this.labelLegendLabel);
            this.groupBoxLayerSettings.Controls.Add(this.checkboxLayerVisibleInLegend);
            this.groupBoxLayerSettings.Controls.Add(this.checkboxLegendExpanded);
            this.groupBoxLayerSettings.Controls.Add(this.labelGroup);
            this.groupBoxLayerSettings.Controls.Add(this.checkboxFeatureSelectable);
            this.groupBoxLayerSettings.Controls.Add(this.labelResource);
            this.groupBoxLayerSettings.Controls.Add(this.labelName);
            this.groupBoxLayerSettings.Controls.Add(this.textboxResource);
            this.groupBoxLayerSettings.Controls.Add(this.textboxLayerName);
            this.groupBoxLayerSettings.Controls.Add(this.buttonSelectResource);
            this.groupBoxLayerSettings.Controls.Add(this.comboboxLayerGroup);
            this.groupBoxLayerSettings.Controls.Add(this.textboxLayerLabel);
            this.groupBoxLayerSettings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBoxLayerSettings.Name = "groupBoxLayerSettings";
            this.groupBoxLayerSettings.TabStop = false;
            // 
            // linkLabelEditLayer
            // 
            this.linkLabelEditLayer.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLabelEditLayer, "linkLabelEditLayer");
            this.linkLabelEditLayer.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelEditLayer.Name = "linkLabelEditLayer";
            this.linkLabelEditLayer.TabStop = true;
            this.linkLabelEditLayer.VisitedLinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabelEditLayer.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelEditLayer_LinkClicked);
            // 
            // labelLegendLabel
            // 
            resources.ApplyResources(this.labelLegendLabel, "labelLegendLabel");
            this.labelLegendLabel.Name = "labelLegendLabel";
            // 
            // checkboxLayerVisibleInLegend
            // 
            resources.ApplyResources(this.checkboxLayerVisibleInLegend, "checkboxLayerVisibleInLegend");
            this.checkboxLayerVisibleInLegend.Name = "checkboxLayerVisibleInLegend";
            this.checkboxLayerVisibleInLegend.CheckedChanged += new System.EventHandler(this.checkboxLayerVisibleInLegend_CheckedChanged);
            // 
            // checkboxLegendExpanded
            // 
            resources.ApplyResources(this.checkboxLegendExpanded, "checkboxLegendExpanded");
            this.checkboxLegendExpanded.Name = "checkboxLegendExpanded";
            this.checkboxLegendExpanded.CheckedChanged += new System.EventHandler(this.checkboxLegendExpanded_CheckedChanged);
            // 
            // labelGroup
            // 
            resources.ApplyResources(this.labelGroup, "labelGroup");
            this.labelGroup.Name = "labelGroup";
            // 
            // checkboxFeatureSelectable
            // 
            resources.ApplyResources(this.checkboxFeatureSelectable, "checkboxFeatureSelectable");
            this.checkboxFeatureSelectable.Name = "checkboxFeatureSelectable";
            this.checkboxFeatureSelectable.CheckedChanged += new System.EventHandler(this.checkboxFeatureSelectable_CheckedChanged);
            // 
            // labelResource
            // 
            resources.ApplyResources(this.labelResource, "labelResource");
            this.labelResource.Name = "labelResource";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // textboxResource
            // 
            this.textboxResource.AllowDrop = true;
            resources.ApplyResources(this.textboxResource, "textboxResource");
            this.textboxResource.Name = "textboxResource";
            this.textboxResource.ReadOnly = true;
            this.textboxResource.DragOver += new System.Windows.Forms.DragEventHandler(this.textboxResource_DragOver);
            this.textboxResource.DragDrop += new System.Windows.Forms.DragEventHandler(this.textboxResource_DragDrop);
            // 
            // textboxLayerName
            // 
            resources.ApplyResources(this.textboxLayerName, "textboxLayerName");
            this.textboxLayerName.Name = "textboxLayerName";
            this.textboxLayerName.Validating += new System.ComponentModel.CancelEventHandler(this.textboxLayerName_Validating);
            this.textboxLayerName.TextChanged += new System.EventHandler(this.textboxLayerName_TextChanged);
            // 
            // buttonSelectResource
            // 
            resources.ApplyResources(this.buttonSelectResource, "buttonSelectResource");
            this.buttonSelectResource.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSelectResource.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.buttonSelectResource.Name = "buttonSelectResource";
            this.buttonSelectResource.UseVisualStyleBackColor = false;
            this.buttonSelectResource.Click += new System.EventHandler(this.buttonSelectResource_Click);
            // 
            // comboboxLayerGroup
            // 
            resources.ApplyResources(this.comboboxLayerGroup, "comboboxLayerGroup");
            this.comboboxLayerGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboboxLayerGroup.Items.AddRange(new object[] {
            resources.GetString("comboboxLayerGroup.Items"),
            resources.GetString("comboboxLayerGroup.Items1")});
            this.comboboxLayerGroup.Name = "comboboxLayerGroup";
            this.comboboxLayerGroup.SelectionChangeCommitted += new System.EventHandler(this.comboboxLayerGroup_SelectionChangeCommitted);
            // 
            // textboxLayerLabel
            // 
            resources.ApplyResources(this.textboxLayerLabel, "textboxLayerLabel");
            this.textboxLayerLabel.Name = "textboxLayerLabel";
            // 
            // BaseMapLayerProperties
            // 
            this.Controls.Add(this.groupBoxLayerSettings);
            this.Name = "BaseMapLayerProperties";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.BaseMapLayerProperties_Resize);
            this.groupBoxLayerSettings.ResumeLayout(false);
            this.groupBoxLayerSettings.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The setter moves both event subscriptions from the old map to the new one, so only the
        /// shown map reaches this panel, and re-setting the same value leaves a single handler.
        /// </summary>
        public MapDefInfo MapDefInfo
        {
            get { return this.mapDefInfo; }
            set
            {
                if (this.mapDefInfo != null && this.mapDefInfo.Map != null)
                {
                    this.mapDefInfo.Map.ModelChanged -= new MapDefinitionChangedEventHandler(this.MapDefChanged);
                    this.mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged -= new MDFCollectionChangedEventHandler(this.BaseMapLayerGroups_CollectionChanged);
                }
                this.mapDefInfo = value;
                if (this.mapDefInfo != null && this.mapDefInfo.Map != null)
                {
                    this.mapDefInfo.Map.ModelChanged += new MapDefinitionChangedEventHandler(this.MapDefChanged);
                    this.mapDefInfo.Map.BaseMapLayerGroups.CollectionChanged += new MDFCollectionChangedEventHandler(this.BaseMapLayerGroups_CollectionChanged);
                }
                UpdateProperties();
            }
        }

        public MdfBaseMapLayer Layer
        {
            get { return this.layer; }
            // Each new layer rebuilds the text box commands, because they capture the layer when
            // they are registered.
            set
            {
                this.layer = value;
                UpdateProperties();
            }
        }

        /// <summary>
        /// Only property changes on the layer shown here are handled, each refreshing one control,
        /// while a change from a base map layer collection reloads everything. Setting a checkbox
        /// here fires its CheckedChanged handler, but model and checkbox then match, so no command
        /// is queued.
        /// </summary>
        private void MapDefChanged(object source, MapDefinitionChangedEventArgs arg)
        {
            if (source is MdfBaseMapLayer && arg.EventData is PropertyData)
            {
                MdfBaseMapLayer layer = source as MdfBaseMapLayer;
                PropertyData data = arg.EventData as PropertyData;
                if (layer == Layer)
                {
                    switch (data.PropertyName)
                    {
                        // A rename touches both the name box and the group box caption, so the
                        // whole panel is reloaded.
                        case "Name":
                            {
                                UpdateProperties();
                                break;
                            }
                        case "ExpandInLegend":
                            {
                                this.checkboxLegendExpanded.Checked = layer.ExpandInLegend;
                                break;
                            }

                        case "LayerResourceID":
                            {
                                this.textboxResource.Text = layer.LayerResourceID;
                                break;
                            }
                        case "LegendLabel":
                            {
                                this.textboxLayerLabel.Text = layer.LegendLabel;
                                break;
                            }
                        case "Selectable":
                            {
                                this.checkboxFeatureSelectable.Checked = layer.Selectable;
                                break;
                            }
                        case "ShowInLegend":
                            {
                                this.checkboxLayerVisibleInLegend.Checked = layer.ShowInLegend;
                                break;
                            }
                    }
                }
            }
            else if (source is MdfBaseMapLayerCollection)
            {
                UpdateProperties();
            }
        }

        private void BaseMapLayerGroups_CollectionChanged(object pSource, MdfCollectionChangedEventArgs pArgs)
        {
            UpdateGroupComboBox();
        }

        /// <summary>
        /// Typing in the label box becomes a SetPropertyCommand for LegendLabel and typing in the
        /// name box a RenameLayerCommand, both built around the current layer; nothing is bound
        /// without a layer or a handler.
        /// </summary>
        private void RegisterControls()
        {
            if (this.Layer != null)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                if (h != null)
                {
                    h.RegisterTextBoxControl(this.textboxLayerLabel, new SetPropertyCommand(this.Layer, "LegendLabel", 
                        LocalizedStrings.GetString("BaseMapLayerProperties.UndoLegendLabelChange")));
                    h.RegisterTextBoxControl(this.textboxLayerName, new RenameLayerCommand(this.Layer, 
                        LocalizedStrings.GetString("BaseMapLayerProperties.UndoNameChange")));
                }
            }
        }

        private void DeregisterControls()
        {
            CommandHandler h = CommandHandler.FindCommandHandler(this);
            if (h != null)
            {
                h.DeregisterControl(this.textboxLayerLabel);
                h.DeregisterControl(this.textboxLayerName);
            }
        }

        /// <summary>
        /// The text boxes are unbound, filled from the model, then bound again so that their
        /// commands target the current layer.
        /// </summary>
        private void UpdateProperties()
        {
            DeregisterControls();
            if (this.layer != null)
            {
                // The list must be filled before SelectedItem is set below, since a DropDownList
                // only selects an item that is already in Items.
                UpdateGroupComboBox();
                this.textboxLayerLabel.Text = this.Layer.LegendLabel;
                this.textboxLayerName.Text = this.Layer.Name;
                this.textboxResource.Text = this.Layer.LayerResourceID;
                this.groupBoxLayerSettings.Text = String.Format(
                    LocalizedStrings.GetString("LayerProperties.CaptionFormat"), this.Layer.Name);
                this.checkboxFeatureSelectable.Checked = Layer.Selectable;
                this.checkboxLayerVisibleInLegend.Checked = Layer.ShowInLegend;
                this.checkboxLegendExpanded.Checked = Layer.ExpandInLegend;
                MdfBaseMapLayerGroup grp = FindGroup();
                if (grp != null)
                {
                    this.comboboxLayerGroup.SelectedItem = grp.Name;
                }
            }
            RegisterControls();
        }

        /// <summary>
        /// Scans every group without stopping, so a layer listed in two groups yields the later
        /// one; null when the map is missing or no group holds the layer.
        /// </summary>
        private MdfBaseMapLayerGroup FindGroup()
        {
            MdfBaseMapLayerGroup layerGroup = null;
            MdfBaseMapLayerGroupCollection groups = GetAllGroups();
            if (groups != null)
            {
                foreach (MdfBaseMapLayerGroup group in groups)
                {
                    if (group.BaseMapLayers.Contains(this.Layer))
                    {
                        layerGroup = group;
                    }
                }
            }
            return layerGroup;
        }

        /// <summary>
        /// Returns null rather than an empty collection when no map definition or map is set.
        /// </summary>
        private MdfBaseMapLayerGroupCollection GetAllGroups()
        {
            if(this.MapDefInfo == null || this.MapDefInfo.Map == null)
            {
                return null;
            }

            return this.MapDefInfo.Map.BaseMapLayerGroups;
        }

        /// <summary>
        /// This method populates the group combo box with all current groups.
        /// </summary>
        private void UpdateGroupComboBox()
        {
            this.comboboxLayerGroup.Items.Clear();
            MdfBaseMapLayerGroupCollection groups = GetAllGroups();
            if (groups != null)
            {
                foreach (MdfBaseMapLayerGroup group in groups)
                {
                    this.comboboxLayerGroup.Items.Add(group.Name);
                }
            }
        }

        /// <summary>
        /// The current ID is the browser's starting point; a confirmed choice is applied as an
        /// undoable command, and the text box is then updated by MapDefChanged.
        /// </summary>
        private void buttonSelectResource_Click(object sender, System.EventArgs e)
        {
            string resId = this.textboxResource.Text;
            string resName;
            if (LayerList.BrowseLayerResource(ref resId, out resName))
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                h.AddCommand(new SetPropertyCommand(this.Layer, "LayerResourceID", resId,
                    LocalizedStrings.GetString("BaseMapLayerProperties.UndoLayerResourceChange")));
            }
        }

        private void checkboxLayerVisibleInLegend_CheckedChanged(object sender, System.EventArgs e)
        {
            // This equality check stops an echo: when the model sets Checked, the values already
            // match and no command is queued; the two handlers below use the same guard.
            if (this.Layer.ShowInLegend != checkboxLayerVisibleInLegend.Checked)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                h.AddCommand(new SetPropertyCommand(this.Layer, "ShowInLegend", checkboxLayerVisibleInLegend.Checked,
                    LocalizedStrings.GetString("BaseMapLayerProperties.UndoShowInLegendChange")));
            }
        }

        private void checkboxFeatureSelectable_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.Layer.Selectable != checkboxFeatureSelectable.Checked)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                h.AddCommand(new SetPropertyCommand(this.Layer, "Selectable", checkboxFeatureSelectable.Checked,
                    LocalizedStrings.GetString("BaseMapLayerProperties.UndoSelectableChange")));
            }
        }

        private void checkboxLegendExpanded_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.Layer.ExpandInLegend != checkboxLegendExpanded.Checked)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                h.AddCommand(new SetPropertyCommand(this.Layer, "ExpandInLegend", checkboxLegendExpanded.Checked,
                    LocalizedStrings.GetString("BaseMapLayerProperties.UndoExpandInLegendChange")));
            }
        }

        /// <summary>
        /// Renaming from the stored name to the typed text is checked by the map definition; on
        /// refusal Cancel keeps focus in the box, the error is shown, and the model's name is
        /// restored.
        /// </summary>
        private void textboxLayerName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!this.MapDefInfo.ValidateLayerNameChange(this.Layer.Name, this.textboxLayerName.Text))
            {
                e.Cancel = true;
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this, LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameMessage"),
                    LocalizedStrings.GetString("LayersByGroup.InvalidLayerNameCaption"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.textboxLayerName.Text = this.Layer.Name;
            }
        }

        /// <summary>
        /// The group box is never narrower than the name box offset plus minimum field width and
        /// margin. Example: name box at x=100, group box at x=5, minimum 150, margin 10 give a
        /// floor of 255; a 600-wide control yields a 595-wide group box and 485-wide fields, unless
        /// the maximum is smaller.
        /// </summary>
        private void BaseMapLayerProperties_Resize(object sender, System.EventArgs e)
        {
            //Set the max width based on the width of the form.
            int max = this.textboxLayerName.Location.X - this.groupBoxLayerSettings.Location.X +
                MisaLorStudio.MinTextFieldWidth + MisaLorStudio.TextFieldRightMargin;

            this.groupBoxLayerSettings.Width = Math.Max(max, this.Width - 5);

            int w = groupBoxLayerSettings.Width - MisaLorStudio.TextFieldRightMargin - this.textboxLayerName.Location.X;
            if (w > MisaLorStudio.MaxTextFieldWidth)
            {
                w = MisaLorStudio.MaxTextFieldWidth;
            }

            this.textboxLayerName.Width = w;
            this.textboxLayerLabel.Width = w;
            this.comboboxLayerGroup.Width = w;

            // The resource box gives up the button's width plus spacing, so box and button
            // together span w.
            this.textboxResource.Width = w - this.buttonSelectResource.Width - MisaLorStudio.BrowseButtonSpacing;
            this.buttonSelectResource.Left = this.textboxResource.Right + MisaLorStudio.BrowseButtonSpacing;
        }

        /// <summary>
        /// The check reads the layer's stored label, not the label box, so mirroring continues
        /// until a legend label is committed to the model.
        /// </summary>
        private void textboxLayerName_TextChanged(object sender, System.EventArgs e)
        {
            //Update the legend label when the user changes the layer name, but only if the legend label is
            //blank.
            if (this.Layer.LegendLabel == null || this.Layer.LegendLabel.Length == 0)
            {
                this.textboxLayerLabel.Text = this.textboxLayerName.Text;
            }
        }

        /// <summary>
        /// Returning None for anything but a layer resource makes WinForms refuse the drop, so
        /// DragDrop is not raised for it.
        /// </summary>
        private void textboxResource_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragUtil.IsDraggedLayerResource(e))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void textboxResource_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (this.Layer != null)
            {
                string layerResourceID = DragUtil.GetLayerResourceID(e.Data);
                // Empty IDs and the layer's current ID are ignored, so a drop never queues a
                // command that changes nothing.
                if (layerResourceID != null && layerResourceID.Length > 0 && layerResourceID != this.Layer.LayerResourceID)
                {
                    CommandHandler h = CommandHandler.FindCommandHandler(this);
                    if (h != null)
                    {
                        h.AddCommand(new SetPropertyCommand(this.Layer, "LayerResourceID", layerResourceID,
                            LocalizedStrings.GetString("BaseMapLayerProperties.UndoChangeLayerResource")));
                    }
                }
            }
        }

        /// <summary>
        /// Raises ResourceOpen only when the resolved resource exists and a handler is subscribed;
        /// the second event argument is null.
        /// </summary>
        private void linkLabelEditLayer_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            ResourceInfo resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(this.Layer.LayerResourceID);
            if (resInfo != null && resInfo.Exists && this.ce != null)
            {
                this.ce(this, new ResourceInfoEventArgs(resInfo, null));
            }
        }

        /// <summary>
        /// Case-insensitive lookup that returns the first matching group or null; it expects
        /// MapDefInfo and its Map to be set.
        /// </summary>
        private MdfBaseMapLayerGroup FindGroup(string groupName)
        {
            MdfBaseMapLayerGroup grp = null;
            foreach (MdfBaseMapLayerGroup group in this.MapDefInfo.Map.BaseMapLayerGroups)
            {
                if (String.Compare(group.Name, groupName, true) == 0)
                {
                    grp = group;
                    break;
                }
            }
            return grp;
        }

        /// <summary>
        /// SelectionChangeCommitted fires for user choices only, not when UpdateProperties sets
        /// SelectedItem, so reloads queue no move.
        /// </summary>
        private void comboboxLayerGroup_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            string name = "";
            name = this.comboboxLayerGroup.Text;
            // Nothing is moved when the layer is in no group; FindGroup returns null then.
            if (this.FindGroup() != null && this.FindGroup().Name != name)
            {
                CommandHandler h = CommandHandler.FindCommandHandler(this);
                h.AddCommand(new MoveToGroupCommand(this.Layer, 
                    this.FindGroup(), FindGroup(name)));
            }
        }

        /// <summary>
        /// The layer's index in its old group is captured at construction, so Undo reinserts it
        /// where it was instead of appending it.
        /// </summary>
        private class MoveToGroupCommand : Command.Command
        {
            private MdfBaseMapLayer layer;
            private MdfBaseMapLayerGroup group;
            private int savePosition;
            private MdfBaseMapLayerGroup saveGroup;

            /// <summary>
            /// oldGroup must be non-null because its index is read here; the caller builds the
            /// command only when the layer has a group.
            /// </summary>
            public MoveToGroupCommand(MdfBaseMapLayer layer, MdfBaseMapLayerGroup oldGroup, MdfBaseMapLayerGroup newGroup) 
                : base(LocalizedStrings.GetString("BaseMapLayerProperties.UndoChangeGroup"))
            {
                this.layer = layer;
                saveGroup = oldGroup;
                group = newGroup;
                savePosition = oldGroup.BaseMapLayers.IndexOf(this.layer);
            }

            /// <summary>
            /// The layer is removed from the old group and appended last to the new one; a layer at
            /// index 2 lands last in the target, and Undo puts it back at index 2.
            /// </summary>
            public override void Execute()
            {
                base.Execute();
                saveGroup.BaseMapLayers.Remove(layer);
                group.BaseMapLayers.Add(layer);
            }

            public override void Undo()
            {
                base.Undo();

                group.BaseMapLayers.Remove(layer);
                saveGroup.BaseMapLayers.Insert(savePosition, layer);
            }
        }
    }
}
