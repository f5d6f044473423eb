/*
 * Shows the data resource (a drawing source or feature source) that a layer definition points to,
 * and lets the user replace it with the browse button or by dropping a single resource from the
 * site explorer onto the read-only text box. Both paths lead to ChangeDataResource, which uses
 * MigrateLayerSettings to build a new layer definition for the new source, keeping the old styling
 * where the old base layer type fits. If settings of a non-default layer would be lost, the user
 * is asked first. The change is then queued as a ChangeDataResourceCommand, whose execute and undo
 * raise LayerLoadEvent with the new or the old definition. Assigning Layer refreshes the text box
 * and the browse button's error icon through UpdateProperties.
 */
#pragma warning disable 1591

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    using System;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using Autodesk.MisaLor.Studio.Site;
    using Autodesk.MisaLor.Studio.Feature;
    using Autodesk.MisaLor.Studio.UI.Command;
    using static Autodesk.MisaLor.Studio.Site.UI.SiteExplorer;
    using Autodesk.MisaLor.Studio.Site.UI;

    /// <summary>
    /// Hidden from the designer toolbox and built only in code; Layer must be assigned before the
    /// browse or drop paths do any work.
    /// </summary>
    [ToolboxItem(false)]
    public class LayerPropertiesEditor : System.Windows.Forms.UserControl
    {      
        /// <summary>
        /// Occurs when the layer is to be loaded.
        /// </summary>
        [Description("Occurs when the layer is to be loaded.")]
        public event LayerLoadEventHandler LayerLoadEvent;

        private const string PROP_RESOURCEID = "ResourceId";

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The layer definition being edited. It stays null until Layer is set, and while it is
        /// null, UpdateProperties and the browse handler return without doing anything.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition layer;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label labelDataResource;
        private System.Windows.Forms.Button buttonDataResourceBrowse;
        private System.Windows.Forms.Panel panelTextField;
        private System.Windows.Forms.TextBox textBoxDataResource;
        /// <summary>
        /// The resource id for which the error message box was last checked. It starts as null, so
        /// the first UpdateProperties call with a non-null id can show the current data source
        /// error once.
        /// </summary>
        private string lastResourceId;

        public LayerPropertiesEditor()
        {
            InitializeComponent();
            this.lastResourceId = null;
        }

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not when called from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, text, fonts, accessibility and error-provider settings for every control come
        /// from the control's resource file, so localized resources can change them without code.
        /// Fixed here are the text box's AllowDrop and ReadOnly, which make the box drop-only, the
        /// control names, and the wiring of the drag, click and resize handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LayerPropertiesEditor));
            this.labelDataResource = new System.Windows.Forms.Label();
            this.textBoxDataResource = new System.Windows.Forms.TextBox();
            this.buttonDataResourceBrowse = new System.Windows.Forms.Button();
            this.panelTextField = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider();
            this.panelTextField.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDataResource
            // 
            this.labelDataResource.AccessibleDescription = resources.GetString("labelDataResource.AccessibleDescription");
            this.labelDataResource.AccessibleName = resources.GetString("labelDataResource.AccessibleName");
            this.labelDataResource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDataResource.Anchor")));
            this.labelDataResource.AutoSize = ((bool)(resources.GetObject("labelDataResource.AutoSize")));
            this.labelDataResource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDataResource.Dock")));
            this.labelDataResource.Enabled = ((bool)(resources.GetObject("labelDataResource.Enabled")));
            this.errorProvider.SetError(this.labelDataResource, resources.GetString("labelDataResource.Error"));
            this.labelDataResource.Font = ((System.Drawing.Font)(resources.GetObject("labelDataResource.Font")));
            this.errorProvider.SetIconAlignment(this.labelDataResource, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelDataResource.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelDataResource, ((int)(resources.GetObject("labelDataResource.IconPadding"))));
            this.labelDataResource.Image = ((System.Drawing.Image)(resources.GetObject("labelDataResource.Image")));
            this.labelDataResource.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataResource.ImageAlign")));
            this.labelDataResource.ImageIndex = ((int)(resources.GetObject("labelDataResource.ImageIndex")));
            this.labelDataResource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDataResource.ImeMode")));
            this.labelDataResource.Location = ((System.Drawing.Point)(resources.GetObject("labelDataResource.Location")));
            this.labelDataResource.Name = "labelDataResource";
            this.labelDataResource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDataResource.RightToLeft")));
            this.labelDataResource.Size = ((System.Drawing.Size)(resources.GetObject("labelDataResource.Size")));
            this.labelDataResource.TabIndex = ((int)(resources.GetObject("labelDataResource.TabIndex")));
            this.labelDataResource.Text = resources.GetString("labelDataResource.Text");
            this.labelDataResource.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDataResource.TextAlign")));
            this.labelDataResource.Visible = ((bool)(resources.GetObject("labelDataResource.Visible")));
            // 
            // textBoxDataResource
            // 
            this.textBoxDataResource.AccessibleDescription = resources.GetString("textBoxDataResource.AccessibleDescription");
            this.textBoxDataResource.AccessibleName = resources.GetString("textBoxDataResource.AccessibleName");
            this.textBoxDataResource.AllowDrop = true;
            this.textBoxDataResource.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxDataResource.Anchor")));
            this.textBoxDataResource.AutoSize = ((bool)(resources.GetObject("textBoxDataResource.AutoSize")));
            this.textBoxDataResource.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxDataResource.BackgroundImage")));
            this.textBoxDataResource.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxDataResource.Dock")));
            this.textBoxDataResource.Enabled = ((bool)(resources.GetObject("textBoxDataResource.Enabled")));
            this.errorProvider.SetError(this.textBoxDataResource, resources.GetString("textBoxDataResource.Error"));
            this.textBoxDataResource.Font = ((System.Drawing.Font)(resources.GetObject("textBoxDataResource.Font")));
            this.errorProvider.SetIconAlignment(this.textBoxDataResource, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxDataResource.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxDataResource, ((int)(resources.GetObject("textBoxDataResource.IconPadding"))));
            this.textBoxDataResource.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxDataResource.ImeMode")));
            this.textBoxDataResource.Location = ((System.Drawing.Point)(resources.GetObject("textBoxDataResource.Location")));
            this.textBoxDataResource.MaxLength = ((int)(resources.GetObject("textBoxDataResource.MaxLength")));
            this.textBoxDataResource.Multiline = ((bool)(resources.GetObject("textBoxDataResource.Multiline")));
            this.textBoxDataResource.Name = "textBoxDataResource";
            this.textBoxDataResource.PasswordChar = ((char)(resources.GetObject("textBoxDataResource.PasswordChar")));
            this.textBoxDataResource.ReadOnly = true;
            this.textBoxDataResource.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxDataResource.RightToLeft")));
            this.textBoxDataResource.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxDataResource.ScrollBars")));
            this.textBoxDataResource.Size = ((System.Drawing.Size)(resources.GetObject("textBoxDataResource.Size")));
            this.textBoxDataResource.TabIndex = ((int)(resources.GetObject("textBoxDataResource.TabIndex")));
            this.textBoxDataResource.Text = resources.GetString("textBoxDataResource.Text");
            this.textBoxDataResource.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxDataResource.TextAlign")));
            this.textBoxDataResource.Visible = ((bool)(resources.GetObject("textBoxDataResource.Visible")));
            this.textBoxDataResource.WordWrap = ((bool)(resources.GetObject("textBoxDataResource.WordWrap")));
            this.textBoxDataResource.DragOver += new System.Windows.Forms.DragEventHandler(this.textBoxDataResource_DragOver);
            this.textBoxDataResource.DragDrop += new System.Windows.Forms.DragEventHandler(this.textBoxDataResource_DragDrop);
            // 
            // buttonDataResourceBrowse
            // 
            this.buttonDataResourceBrowse.AccessibleDescription = resources.GetString("buttonDataResourceBrowse.AccessibleDescription");
            this.buttonDataResourceBrowse.AccessibleName = resources.GetString("buttonDataResourceBrowse.AccessibleName");
            this.buttonDataResourceBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonDataResourceBrowse.Anchor")));
            this.buttonDataResourceBrowse.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonDataResourceBrowse.BackgroundImage")));
            this.buttonDataResourceBrowse.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonDataResourceBrowse.Dock")));
            this.buttonDataResourceBrowse.Enabled = ((bool)(resources.GetObject("buttonDataResourceBrowse.Enabled")));
            this.errorProvider.SetError(this.buttonDataResourceBrowse, resources.GetString("buttonDataResourceBrowse.Error"));
            this.buttonDataResourceBrowse.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonDataResourceBrowse.FlatStyle")));
            this.buttonDataResourceBrowse.Font = ((System.Drawing.Font)(resources.GetObject("buttonDataResourceBrowse.Font")));
            this.errorProvider.SetIconAlignment(this.buttonDataResourceBrowse, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonDataResourceBrowse.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonDataResourceBrowse, ((int)(resources.GetObject("buttonDataResourceBrowse.IconPadding"))));
            this.buttonDataResourceBrowse.Image = ((System.Drawing.Image)(resources.GetObject("buttonDataResourceBrowse.Image")));
            this.buttonDataResourceBrowse.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDataResourceBrowse.ImageAlign")));
            this.buttonDataResourceBrowse.ImageIndex = ((int)(resources.GetObject("buttonDataResourceBrowse.ImageIndex")));
            this.buttonDataResourceBrowse.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonDataResourceBrowse.ImeMode")));
            this.buttonDataResourceBrowse.Location = ((System.Drawing.Point)(resources.GetObject("buttonDataResourceBrowse.Location")));
            this.buttonDataResourceBrowse.Name = "buttonDataResourceBrowse";
            this.buttonDataResourceBrowse.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonDataResourceBrowse.RightToLeft")));
            this.buttonDataResourceBrowse.Size = ((System.Drawing.Size)(resources.GetObject("buttonDataResourceBrowse.Size")));
            this.buttonDataResourceBrowse.TabIndex = ((int)(resources.GetObject("buttonDataResourceBrowse.TabIndex")));
            this.buttonDataResourceBrowse.Text = resources.GetString("buttonDataResourceBrowse.Text");
            this.buttonDataResourceBrowse.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonDataResourceBrowse.TextAlign")));
            this.buttonDataResourceBrowse.Visible = ((bool)(resources.GetObject("buttonDataResourceBrowse.Visible")));
            this.buttonDataResourceBrowse.Click += new System.EventHandler(this.dataResourceBrowse_button_Click);
            // 
            // panelTextField
            // 
            this.panelTextField.AccessibleDescription = resources.GetString("panelTextField.AccessibleDescription");
            this.panelTextField.AccessibleName = resources.GetString("panelTextField.AccessibleName");
            this.panelTextField.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panelTextField.Anchor")));
            this.panelTextField.AutoScroll = ((bool)(resources.GetObject("panelTextField.AutoScroll")));
            this.panelTextField.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panelTextField.AutoScrollMargin")));
            this.panelTextField.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panelTextField.AutoScrollMinSize")));
            this.panelTextField.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelTextField.BackgroundImage")));
            this.panelTextField.Controls.Add(this.textBoxDataResource);
            this.panelTextField.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panelTextField.Dock")));
            this.panelTextField.Enabled = ((bool)(resources.GetObject("panelTextField.Enabled")));
            this.errorProvider.SetError(this.panelTextField, resources.GetString("panelTextField.Error"));
            this.panelTextField.Font = ((System.Drawing.Font)(resources.GetObject("panelTextField.Font")));
            this.errorProvider.SetIconAlignment(this.panelTextField, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelTextField.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panelTextField, ((int)(resources.GetObject("panelTextField.IconPadding"))));
            this.panelTextField.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panelTextField.ImeMode")));
            this.panelTextField.Location = ((System.Drawing.Point)(resources.GetObject("panelTextField.Location")));
            this.panelTextField.Name = "panelTextField";
            this.panelTextField.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panelTextField.RightToLeft")));
            this.panelTextField.Size = ((System.Drawing.Size)(resources.GetObject("panelTextField.Size")));
            this.panelTextField.TabIndex = ((int)(resources.GetObject("panelTextField.TabIndex")));
            this.panelTextField.Text = resources.GetString("panelTextField.Text");
            this.panelTextField.Visible = ((bool)(resources.GetObject("panelTextField.Visible")));
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            this.errorProvider.Icon = ((System.Drawing.Icon)(resources.GetObject("errorProvider.Icon")));
            // 
            // LayerPropertiesEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.panelTextField);
            this.Controls.Add(this.labelDataResource);
            this.Controls.Add(this.buttonDataResourceBrowse);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.errorProvider.SetError(this, resources.GetString("$this.Error"));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "LayerPropertiesEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Resize += new System.EventHandler(this.LayerPropertiesEditor_Resize);
            this.panelTextField.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        #region Property Change Commands

        /// <summary>
        /// A command class to change the data resource of the layer.
        /// </summary>
        private class ChangeDataResourceCommand : DataCommand
        {
            // The layer properties editor to which the command applies.
            private LayerPropertiesEditor layerPropertiesEditor;
            /// <summary>
            /// Both definitions are cast once in the constructor so that Execute and Undo can hand
            /// them straight to LayerLoadEvent.
            /// </summary>
            private Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition oldLayerDef;
            private Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition newLayerDef;

            /// <summary>
            /// newValue and oldValue must be layer definitions or null; any other type makes the
            /// casts below throw InvalidCastException.
            /// </summary>
            public ChangeDataResourceCommand(LayerPropertiesEditor layerPropertiesEditor,
                object newValue, object oldValue, string description)
                : base(newValue, oldValue, description)
            {
                this.layerPropertiesEditor = layerPropertiesEditor;
                oldLayerDef = (Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition)this.OldValue;
                newLayerDef = (Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition)this.NewValue;
            }

            /// <summary>
            /// Execute the command.
            /// </summary>
            public override void Execute()
            {
                //call base class
                base.Execute();

                // Execute passes the new definition to listeners, and the sender is the command
                // rather than the editor.
                LayerLoadEventArgs e = new LayerLoadEventArgs(newLayerDef);
                // With no subscribers, nothing beyond the base class work happens.
                if (this.layerPropertiesEditor.LayerLoadEvent != null)
                {
                    this.layerPropertiesEditor.LayerLoadEvent(this, e);
                }
            }

            /// <summary>
            /// Undo the command.
            /// </summary>
            public override void Undo()
            {
                //call base class
                base.Undo();

                // Undo passes the definition that was current when the command was created, so
                // listeners load the previous data resource and its styling again.
                LayerLoadEventArgs e = new LayerLoadEventArgs(oldLayerDef);
                if (this.layerPropertiesEditor.LayerLoadEvent != null)
                {
                    this.layerPropertiesEditor.LayerLoadEvent(this, e);
                }
            }
        }

        #endregion

        #region Property Accessors

        /// <summary>
        /// Not shown in the property grid. Only the setter triggers the UI refresh.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition Layer
        {
            get
            {
                return this.layer;
            }
            set
            {
                // When a value equal by == is assigned again, the refresh is skipped, so the error
                // message box is not re-evaluated.
                if (Layer == value)
                    return;

                //set reference
                layer = value;

                //update UI
                UpdateProperties();
            }
        }

        #endregion

        #region Update Layer Properties from UI

        /// <summary>
        /// Update UI from layer properties.
        /// </summary>
        public void UpdateProperties()
        {
            // With no layer, the text box and error icon keep their previous contents.
            if (Layer == null)
                return;

            // The text box shows the base layer's resource id exactly as stored, not the
            // resource's display name.
            this.textBoxDataResource.Text = this.Layer.BaseLayerDefinition.ResourceId;

            // Validity is taken from the enclosing layer editor's data source helper, not from
            // this layer, so that helper must already describe the current resource.
            if (LayerEditor.FindLayerEditor(this).DataSourceHelper.IsValid)
            {
                // A null error clears the icon next to the browse button.
                this.errorProvider.SetError(buttonDataResourceBrowse, null);
            }
            else
            {
                this.errorProvider.SetError(buttonDataResourceBrowse,
                    LayerEditor.FindLayerEditor(this).DataSourceHelper.ErrorMessage);
            }

            // The message box appears only when the resource id differs from the last one checked.
            // For example, assigning two layers that both use the same broken source shows one
            // message, while the error icon stays on both times.
            if (this.lastResourceId != Layer.BaseLayerDefinition.ResourceId)
            {
                this.lastResourceId = Layer.BaseLayerDefinition.ResourceId;

                // The error is read back from the provider, so it is the message set just above,
                // or empty when the source is valid.
                string error = errorProvider.GetError(buttonDataResourceBrowse);
                if ((error != null) && (error != string.Empty))
                {
                    MessageBox.Show(this.ParentForm, error, Application.ProductName);
                }
            }
        }

        /// <summary>
        /// UPATE LAYER DEFINITION
        /// </summary>
        /// <remarks>
        /// This is one of the most complex routines.  It tries to maintain as
        /// many settings as it can from the old layerdefinition while switching data model.
        /// Therefore, the old layerdefinition is required.
        /// </remarks>
        /// <param name="currLayer"></param>
        /// <param name="dataResource"></param>
        /// <param name="newLayer"></param>
        /// <returns>true if the settings of the old layer definition were kept</returns>
        public bool MigrateLayerSettings(Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition currLayer,
            string dataResource,
            out Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition newLayer)
        {
            // newLayer stays null only when the resource cannot be found; every other path assigns
            // it.
            newLayer = null;

            ResourceInfo resInfo;
            resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(dataResource);
            // A missing resource returns false with no new layer. ChangeDataResource checks
            // existence before calling, so this guards direct callers.
            if (resInfo == null || resInfo.Exists == false)
            {
                return false;
            }
            else if (resInfo.ResourceType == ResourceType.DrawingSource)
            {
                // For a drawing source, the old settings are kept only when the current base layer
                // is also a drawing layer.
                newLayer = new Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition();
                // The old drawing definition is cloned and pointed at the new resource, so the
                // current layer object is not modified.
                if ((currLayer != null) && (currLayer.BaseLayerDefinition != null) &&
                    (currLayer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition))
                {
                    Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition drawingLayerDef =
                         (Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition)((Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinitionObject)
                                             currLayer.BaseLayerDefinition).Clone();
                    drawingLayerDef.ResourceId = dataResource;
                    newLayer.BaseLayerDefinition = drawingLayerDef;
                    return true;
                }
                else
                {
                    // Otherwise a fresh drawing definition is created that has only the resource
                    // id set, and false tells the caller the settings were reset.
                    newLayer.BaseLayerDefinition = new Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition();
                    newLayer.BaseLayerDefinition.ResourceId = dataResource;
                    return false;
                }
            }
            else
            {
                // Any resource type other than a drawing source is treated as a feature source and
                // inspected through a new FeatureSourceHelper.
                newLayer = new Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition();
                FeatureSourceHelper helper = new FeatureSourceHelper(dataResource, null);

                // Only raster properties are searched for, to decide between a grid layer and a
                // vector layer.
                FeatureDataType[] allFeatures = new FeatureDataType[] { FeatureDataType.DataType_Raster };
                FeatureClass defaultClass = null;
                FeatureProperty defaultProperty = null;
                // Only the first feature class is examined. If it has raster properties, the
                // source becomes a grid layer. Otherwise the loop stops with defaultClass null and
                // the vector path runs, even if a later class has such properties.
                foreach (FeatureClass fc in helper.FeatureClasses)
                {
                    // GetPropertiesInclusive returns the class's properties of the listed types,
                    // in this case only raster.
                    List<FeatureProperty> properties = helper.GetPropertiesInclusive(fc.QualifiedName, allFeatures);
                    if (properties.Count <= 0) break;
                    defaultClass = fc;
                    defaultProperty = properties[0];
                    break;
                }

                // A raster class was found, so the result is a grid layer bound to that class and
                // its first raster property.
                if (defaultClass != null)
                {
                    // An existing grid layer is cloned so that its scale ranges and color rules
                    // survive. Only the resource, feature name and geometry are replaced with the
                    // new source's values.
                    if ((currLayer != null) && (currLayer.BaseLayerDefinition != null) &&
                        (currLayer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition))
                    {
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition gridLayerDef =
                             (Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition)((Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinitionObject)
                                                 currLayer.BaseLayerDefinition).Clone();
                        gridLayerDef.ResourceId = dataResource;
                        gridLayerDef.FeatureName = defaultClass.QualifiedName;
                        gridLayerDef.Geometry = defaultProperty.Name;
                        newLayer.BaseLayerDefinition = gridLayerDef;
                        return true;
                    }
                    else
                    {
                        // A new grid layer receives one scale range with a color stylization and
                        // two explicit-color rules, so it has a usable style from the start.
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition l = new Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition();
                        l.ResourceId = dataResource;
                        l.FeatureName = defaultClass.QualifiedName;
                        l.Geometry = defaultProperty.Name;
                        //Add GridScaleRange To Grid
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridScaleRange gsr = new Autodesk.Gis.ObjectModels.LayerDefinition.GridScaleRange();
                        l.GridScaleRanges.Add(gsr);
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridColorStylization gcs = new Autodesk.Gis.ObjectModels.LayerDefinition.GridColorStylization();
                        gsr.ColorStyle = gcs;
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridColorRule gcr1 = new Autodesk.Gis.ObjectModels.LayerDefinition.GridColorRule();
                        gcs.ColorRules.Add(gcr1);
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridColor gc1 = new Autodesk.Gis.ObjectModels.LayerDefinition.GridColor();
                        gc1.ExplicitColor = "000000";
                        gcr1.Color = gc1;
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridColorRule gcr2 = new Autodesk.Gis.ObjectModels.LayerDefinition.GridColorRule();
                        gcs.ColorRules.Add(gcr2);
                        Autodesk.Gis.ObjectModels.LayerDefinition.GridColor gc2 = new Autodesk.Gis.ObjectModels.LayerDefinition.GridColor();
                        gc2.ExplicitColor = "FFFFFF";
                        gcr2.Color = gc2;
                        newLayer.BaseLayerDefinition = l;
                        // Returns false because none of the old layer's settings were carried
                        // over, even if that layer was a vector layer.
                        return false;
                    }
                }
                else
                {
                    // Vector settings can be kept only when the current base layer is a vector
                    // layer. This flag also selects the fallback branch below.
                    bool keepVectorLayer = (currLayer != null) && (currLayer.BaseLayerDefinition != null) &&
                        (currLayer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition);

                    if (keepVectorLayer)
                    {
                        Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition vectorLayerDef =
                             (Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition)((Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinitionObject)
                                                 currLayer.BaseLayerDefinition).Clone();
                        vectorLayerDef.ResourceId = dataResource;

                        // The old feature class is looked up in the layer editor's current data
                        // source helper, which still describes the old resource, using the saved
                        // feature name.
                        FeatureClass savedClass = StyleInit.FindBestFeatureClass(
                            LayerEditor.FindLayerEditor(this).DataSourceHelper as FeatureSourceHelper,
                            vectorLayerDef.FeatureName);
                        FeatureClass bestClass = null;
                        if (savedClass != null)
                        {
                            // The best class in the new source is chosen with the saved class as a
                            // guide. If no saved class was found, bestClass stays null and the
                            // layer is rebuilt with defaults.
                            bestClass = StyleInit.FindBestFeatureClass(helper, vectorLayerDef.FeatureName, savedClass);
                        }

                        if (bestClass != null)
                        {
                            // The feature name changes only when the matched class has a different
                            // qualified name, so a source with the same schema keeps the name
                            // unchanged.
                            if (bestClass.QualifiedName != vectorLayerDef.FeatureName)
                            {
                                vectorLayerDef.FeatureName = bestClass.QualifiedName;
                            }

                            // The old geometry property is resolved in the old class to learn its
                            // geometry type. The cast and savedGeometry are assumed non-null on
                            // this path.
                            FeatureProperty savedGeometry = StyleInit.FindBestGeometry(
                                (currLayer.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition).Geometry, //ok to throw when null
                                savedClass,
                                FeatureGeometryType.GeometryType_None);

                            // The new geometry is preferably chosen with the same geometry type as
                            // the old one. For example, a polygon geometry moves to a polygon
                            // property of the new class when one exists.
                            FeatureProperty bestGeometry = StyleInit.FindBestGeometry(
                                vectorLayerDef.Geometry,
                                bestClass,
                                savedGeometry.GeometryType);
                            // If no matching geometry is found, the cloned geometry name is left
                            // as it was.
                            if ((bestGeometry != null) && (bestGeometry.Name != vectorLayerDef.Geometry))
                            {
                                vectorLayerDef.Geometry = bestGeometry.Name;
                            }

                            if (vectorLayerDef.VectorScaleRanges.Count == 0)
                            {
                                // scale range(0 infinity) will be removed during style initialization,
                                // but we need a scale range to cache theme. Therefore add back the
                                // scale range here after style initialization.
                                vectorLayerDef.VectorScaleRanges.Add(
                                    StyleInit.CreateDefaultScaleRange(vectorLayerDef, bestGeometry));
                            }
                            newLayer.BaseLayerDefinition = vectorLayerDef;
                            // Returns true so that ChangeDataResource does not warn about lost
                            // settings.
                            return true;
                        }
                        else
                        {
                            //not using default vector definition
                            keepVectorLayer = false;
                        }
                    }

                    // A default vector layer is built from the new source's best feature class and
                    // geometry, with one default scale range when a geometry is found.
                    if (!keepVectorLayer)
                    {
                        Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition vectorLayerDef = new Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition();
                        vectorLayerDef.ResourceId = dataResource;
                        newLayer.BaseLayerDefinition = vectorLayerDef;

                        //initial setup with first class
                        FeatureClass fc = StyleInit.FindBestFeatureClass(helper, vectorLayerDef.FeatureName);
                        // When the source has no usable class, the feature name and geometry stay
                        // at their defaults and only an empty scale range is added below.
                        if (fc != null)
                        {
                            vectorLayerDef.FeatureName = fc.QualifiedName;
                            FeatureProperty geom = StyleInit.FindBestGeometry(vectorLayerDef.Geometry, fc, FeatureGeometryType.GeometryType_None);
                            if (geom != null)
                            {
                                vectorLayerDef.Geometry = geom.Name;
                                vectorLayerDef.VectorScaleRanges.Add(StyleInit.CreateDefaultScaleRange(vectorLayerDef, geom));
                            }
                        }

                        if (vectorLayerDef.VectorScaleRanges.Count == 0)
                        {
                            // scale range(0 infinity) will be removed during style initialization,
                            // but we need a scale range to cache theme. Therefore add back the
                            // scale range here after style initialization.
                            vectorLayerDef.VectorScaleRanges.Add(new Autodesk.Gis.ObjectModels.LayerDefinition.VectorScaleRange());
                        }
                    }
                }
            }

            // Every vector path that did not keep the old settings ends here, with newLayer
            // holding the fresh vector definition and a false result.
            return false;
        }

        #endregion

        #region Event Handlers

        // Event handler for the PropertyBrowse button clicks.
        private void dataResourceBrowse_button_Click(object sender, System.EventArgs e)
        {
            // Any exception while preparing or running the dialog is passed to the site explorer's
            // error handler instead of propagating to the message loop.
            try
            {
                if (Layer == null)
                    return;

                // The dialog filter offers only drawing sources and feature sources, the same two
                // types that dragging accepts.
                string filterFDS = LocalizedStrings.GetString("MisaLorStudio.FilterDataSource");
                string filter = OpenResourceDialogForm.GetFilterString(
                    filterFDS,
                    new ResourceType[] { ResourceType.DrawingSource, ResourceType.FeatureSource });

                OpenResourceDialogForm openDlg = new OpenResourceDialogForm();
                openDlg.SiteExplorer = MisaLorStudio.GetInstance().SiteExplorer;

                string startResourceName = string.Empty;
                // When the layer already has a resource, the dialog opens in that resource's
                // folder with that resource preselected.
                if (Layer.BaseLayerDefinition.ResourceId != string.Empty)
                {
                    string folder = ResourcePath.GetFolderPath(Layer.BaseLayerDefinition.ResourceId);
                    // The initial folder is used only if it still exists on the site; otherwise
                    // the dialog's default folder is used.
                    if (MisaLorStudio.GetInstance().SiteConnection.NewFolderInfo(folder).Exists)
                    {
                        openDlg.InitialFolder = folder;
                    }

                    startResourceName = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(Layer.BaseLayerDefinition.ResourceId).FullName;
                }

                openDlg.Filter = filter;
                openDlg.FilterIndex = 0;
                if (startResourceName != "")
                {
                    openDlg.ResourceName = startResourceName;
                }

                // The resource is changed only when the user confirms with OK; cancelling leaves
                // the layer untouched.
                DialogResult result = FormsUtilities.SetupDialog(openDlg);
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    ChangeDataResource(openDlg.ResourceName, openDlg.ResourceType);
                }
            }
            catch (Exception ex)
            {
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
        }

        /// <summary>
        /// change data resource
        /// </summary>
        /// <param name="resourceName">new resource name</param>
        /// <param name="resourceType">drawing resource or FDS</param>
        private void ChangeDataResource(string resourceName, ResourceType resourceType)
        {
            // Starts as true, so the command is added without a prompt unless the warning below is
            // shown and cancelled.
            bool reset = true;
            bool defaultedToVector;
            bool alreadyDefaultVector = false;
            ResourceInfo resInfo;

            // The lookup uses both the name and the type, because a name chosen in the dialog or
            // dropped from the explorer is resolved with its known type.
            resInfo = MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(resourceName, resourceType);
            // If the chosen resource does not exist, nothing happens and no error is shown.
            if (resInfo != null && resInfo.Exists)
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition newLayer = null;
                // This is the error that UpdateProperties last set on the browse button; a
                // non-empty value means the current source is broken.
                string currError = errorProvider.GetError(buttonDataResourceBrowse);

                // 1. Existing layer is not the default layer: preserve styles
                // 2. Existing data resource is not set:        proceed with defaults
                // 3. Existing data connection is broken:       proceed with defaults
                // 4. Existing layer is default:                proceed with defaults
                if (Layer.BaseLayerDefinition.ResourceId == "" ||
                    (currError != null && currError != string.Empty) ||
                    ((Layer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition) &&
                    StyleInit.IsDefaultVectorLayer(Layer.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition)) ||
                    ((Layer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition) &&
                    StyleInit.IsDefaultDrawingLayer(Layer.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.DrawingLayerDefinition)) ||
                    (Layer.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition) &&
                    StyleInit.IsDefaultGridLayer(Layer.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.GridLayerDefinition)
                    )
                {
                    // Passing null forces defaults for the new source. alreadyDefaultVector then
                    // suppresses the warning because nothing worth keeping is lost.
                    defaultedToVector = !MigrateLayerSettings(null, resInfo.ToString(), out newLayer);
                    alreadyDefaultVector = true;
                }
                else
                {
                    // Otherwise the current layer is migrated, and a false result means its
                    // settings could not be kept.
                    defaultedToVector = !MigrateLayerSettings(Layer, resInfo.ToString(), out newLayer);
                }

                // The warning appears only when a customized layer loses its settings. For
                // example, a styled vector layer switched to a drawing source makes
                // MigrateLayerSettings return false, so the user is prompted, and Cancel sets
                // reset to false so no command is added.
                if (defaultedToVector && !alreadyDefaultVector)
                {
                    DialogResult r = MessageBox.Show(
                        LocalizedStrings.GetString("StyleInit.ChangeWarning") + "\n" +
                        LocalizedStrings.GetString("StyleInit.Proceed"),
                        LocalizedStrings.GetString("StyleInit.ResetToDefaults"),
                        MessageBoxButtons.OKCancel);
                    reset = (r == DialogResult.OK);//true => reset
                }

                if (reset)
                {
                    // The command stores newLayer as the new value and the current Layer as the
                    // old one, so undoing it reloads the current definition.
                    CommandHandler commandHandler = CommandHandler.FindCommandHandler(this);
                    commandHandler.AddCommand(new ChangeDataResourceCommand(this, newLayer, Layer, LocalizedStrings.GetString("LayerDefinition.ResourceIDChange")));
                }
            }
        }

        private void LayerPropertiesEditor_Resize(object sender, EventArgs e)
        {
            // Width is the control width minus the right margin, a further 16 pixels and the
            // panel's left edge, capped at the maximum field width. For example, with a width of
            // 400, a margin of 10 and X at 100, this gives 400 - 26 - 100 = 274.
            int width = (this.Width - (MisaLorStudio.TextFieldRightMargin + 16)) - panelTextField.Location.X;
            if (width > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth;

            panelTextField.Width = width;
            // The browse button follows the panel's right edge with a fixed spacing and keeps its
            // vertical position.
            buttonDataResourceBrowse.Location = new Point(panelTextField.Location.X + panelTextField.Width + MisaLorStudio.BrowseButtonSpacing, buttonDataResourceBrowse.Location.Y);
        }

        private void textBoxDataResource_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // The drag data is checked again on drop, and a resource equal to the current
                // resource id is ignored so no redundant command is added.
                string resource = this.GetDraggedDataResource(e.Data);
                if ((resource != null) && (resource != this.Layer.BaseLayerDefinition.ResourceId))
                {
                    // The transfer data is read again to get the resource's full name and type,
                    // which ChangeDataResource needs for its lookup.
                    TransferData td =
                        (TransferData)e.Data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");
                    ResourceInfo resInfo = (ResourceInfo)td.transferResources[0];
                    this.ChangeDataResource(resInfo.FullName, resInfo.ResourceType);
                }
            }
            catch (Exception)
            {
            }
        }

        private void textBoxDataResource_DragOver(object sender, DragEventArgs e)
        {
            // Link is offered only for data that GetDraggedDataResource accepts; any other data
            // shows the no-drop cursor.
            string resource = this.GetDraggedDataResource(e.Data);
            if (resource != null)
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Get the resource Id of a new
        /// feature source or drawing resource that is
        /// being dragged to this control.
        /// </summary>
        /// <param name="data">Drag event data</param>
        /// <returns>The full resource Id of the resource being dragged, or null if this is not a valid drag data.</returns>
        private string GetDraggedDataResource(IDataObject data)
        {
            string resource = null;
            try
            {
                // Only the site explorer's transfer format is accepted, and with autoConvert
                // false, data in other formats is not converted to it.
                if ((data != null) && data.GetDataPresent("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData", false))
                {
                    TransferData td =
                        (TransferData)data.GetData("Autodesk.MisaLor.Studio.Site.UI.SiteExplorer.TransferData");
                    // Exactly one resource and no folders must be dragged; multi-selections and
                    // folders are rejected.
                    if ((td.transferResources.Count == 1) && (td.transferFolders.Count <= 0))
                    {
                        ResourceInfo resInfo = (ResourceInfo)td.transferResources[0];
                        if (resInfo != null)
                        {
                            // Only drawing sources and feature sources qualify, the same types the
                            // browse dialog offers.
                            if (resInfo.ResourceType.Equals(ResourceType.DrawingSource) ||
                                resInfo.ResourceType.Equals(ResourceType.FeatureSource))
                            {
                                // The resource's string form is returned, and the drop handler
                                // compares it with the layer's current resource id.
                                resource = resInfo.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported through the site explorer, and null is returned so the drag
                // is treated as not allowed.
                MisaLorStudio.GetInstance().SiteExplorer.HandleError(this, ex);
            }
            return resource;
        }

        #endregion
    }
}
