/*
 * A WinForms panel for editing the web-service publishing properties of a layer or a feature
 * source. Assigning ResourceInfo pulls a ServiceProperties object from a LayerInfo or
 * FeatureSourceInfo, fills the controls, and shows the controls that fit that kind of resource.
 * UploadChanges copies the control values back into that same object and passes it to the
 * resource's SetServiceProperties. Every edit control sends its TextChanged or CheckedChanged
 * event to one handler, which raises PropertyTouched except while the setter is filling the
 * controls. The publish check box decides whether the other fields are enabled.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Summary description for ServicePropertiesPanel.
    /// </summary>
    [ToolboxItem(false)]
    public class ServicePropertiesPanel : UserControl
    {
        private Label labelTitle;
        private TextBox textBoxTitle;
        private Label labelAbstract;
        private TextBox textBoxAbstract;
        private Label labelKeywords;
        private TextBox textBoxKeywords;
        private Label labelExtendedMetadata;
        private TextBox textBoxExtendedMetadata;
        private Label labelBounds;
        private TextBox textBoxBounds;
        private Label labelSrs;
        private TextBox textBoxSrs;
        /// <summary>
        /// Holds the opaque and queryable check boxes; it is shown only for layers.
        /// </summary>
        private GroupBox groupBoxAttributes;
        private CheckBox checkBoxQueryable;
        private CheckBox checkBoxOpaque;
        private Label labelOtherSrs;
        private TextBox textBoxOtherSrs;
        private CheckBox checkBoxPublish;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The resource last assigned through ResourceInfo; UploadChanges casts it again to decide
        /// which fields to write and where to send them.
        /// </summary>
        private ResourceInfo resourceInfo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on the explicit Dispose path, not from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServicePropertiesPanel));
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelAbstract = new System.Windows.Forms.Label();
            this.textBoxAbstract = new System.Windows.Forms.TextBox();
            this.labelKeywords = new System.Windows.Forms.Label();
            this.textBoxKeywords = new System.Windows.Forms.TextBox();
            this.labelExtendedMetadata = new System.Windows.Forms.Label();
            this.textBoxExtendedMetadata = new System.Windows.Forms.TextBox();
            this.labelBounds = new System.Windows.Forms.Label();
            this.textBoxBounds = new System.Windows.Forms.TextBox();
            this.labelSrs = new System.Windows.Forms.Label();
            this.textBoxSrs = new System.Windows.Forms.TextBox();
            this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
            this.checkBoxQueryable = new System.Windows.Forms.CheckBox();
            this.checkBoxOpaque = new System.Windows.Forms.CheckBox();
            this.labelOtherSrs = new System.Windows.Forms.Label();
            this.textBoxOtherSrs = new System.Windows.Forms.TextBox();
            this.checkBoxPublish = new System.Windows.Forms.CheckBox();
            this.groupBoxAttributes.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // labelAbstract
            // 
            resources.ApplyResources(this.labelAbstract, "labelAbstract");
            this.labelAbstract.Name = "labelAbstract";
            // 
            // textBoxAbstract
            // 
            resources.ApplyResources(this.textBoxAbstract, "textBoxAbstract");
            this.textBoxAbstract.Name = "textBoxAbstract";
            this.textBoxAbstract.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // labelKeywords
            // 
            resources.ApplyResources(this.labelKeywords, "labelKeywords");
            this.labelKeywords.Name = "labelKeywords";
            // 
            // textBoxKeywords
            // 
            resources.ApplyResources(this.textBoxKeywords, "textBoxKeywords");
            this.textBoxKeywords.Name = "textBoxKeywords";
            this.textBoxKeywords.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // labelExtendedMetadata
            // 
            resources.ApplyResources(this.labelExtendedMetadata, "labelExtendedMetadata");
            this.labelExtendedMetadata.Name = "labelExtendedMetadata";
            // 
            // textBoxExtendedMetadata
            // 
            resources.ApplyResources(this.textBoxExtendedMetadata, "textBoxExtendedMetadata");
            this.textBoxExtendedMetadata.Name = "textBoxExtendedMetadata";
            this.textBoxExtendedMetadata.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // labelBounds
            // 
            resources.ApplyResources(this.labelBounds, "labelBounds");
            this.labelBounds.Name = "labelBounds";
            // 
            // textBoxBounds
            // 
            resources.ApplyResources(this.textBoxBounds, "textBoxBounds");
            this.textBoxBounds.Name = "textBoxBounds";
            this.textBoxBounds.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // labelSrs
            // 
            resources.ApplyResources(this.labelSrs, "labelSrs");
            this.labelSrs.Name = "labelSrs";
            // 
            // textBoxSrs
            // 
            resources.ApplyResources(this.textBoxSrs, "textBoxSrs");
            this.textBoxSrs.Name = "textBoxSrs";
            this.textBoxSrs.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // groupBoxAttributes
            // 
            resources.ApplyResources(this.groupBoxAttributes, "groupBoxAttributes");
            this.groupBoxAttributes.Controls.Add(this.checkBoxQueryable);
            this.groupBoxAttributes.Controls.Add(this.checkBoxOpaque);
            this.groupBoxAttributes.Name = "groupBoxAttributes";
            this.groupBoxAttributes.TabStop = false;
            // 
            // checkBoxQueryable
            // 
            resources.ApplyResources(this.checkBoxQueryable, "checkBoxQueryable");
            this.checkBoxQueryable.Name = "checkBoxQueryable";
            this.checkBoxQueryable.UseVisualStyleBackColor = true;
            this.checkBoxQueryable.CheckedChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // checkBoxOpaque
            // 
            resources.ApplyResources(this.checkBoxOpaque, "checkBoxOpaque");
            this.checkBoxOpaque.Name = "checkBoxOpaque";
            this.checkBoxOpaque.UseVisualStyleBackColor = true;
            this.checkBoxOpaque.CheckedChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // labelOtherSrs
            // 
            resources.ApplyResources(this.labelOtherSrs, "labelOtherSrs");
            this.labelOtherSrs.Name = "labelOtherSrs";
            // 
            // textBoxOtherSrs
            // 
            resources.ApplyResources(this.textBoxOtherSrs, "textBoxOtherSrs");
            this.textBoxOtherSrs.Name = "textBoxOtherSrs";
            this.textBoxOtherSrs.TextChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // checkBoxPublish
            // 
            resources.ApplyResources(this.checkBoxPublish, "checkBoxPublish");
            this.checkBoxPublish.Name = "checkBoxPublish";
            this.checkBoxPublish.UseVisualStyleBackColor = true;
            this.checkBoxPublish.CheckedChanged += new System.EventHandler(this.ServicePropertyPanel_TextChanged);
            // 
            // ServicePropertiesPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxPublish);
            this.Controls.Add(this.groupBoxAttributes);
            this.Controls.Add(this.textBoxOtherSrs);
            this.Controls.Add(this.textBoxSrs);
            this.Controls.Add(this.textBoxBounds);
            this.Controls.Add(this.textBoxExtendedMetadata);
            this.Controls.Add(this.labelOtherSrs);
            this.Controls.Add(this.textBoxKeywords);
            this.Controls.Add(this.labelSrs);
            this.Controls.Add(this.labelBounds);
            this.Controls.Add(this.labelExtendedMetadata);
            this.Controls.Add(this.labelKeywords);
            this.Controls.Add(this.textBoxAbstract);
            this.Controls.Add(this.labelAbstract);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelTitle);
            this.Name = "ServicePropertiesPanel";
            this.groupBoxAttributes.ResumeLayout(false);
            this.groupBoxAttributes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Occurs when the user changes a service property value
        /// </summary>
        [Browsable(true)]
        [Description("Occurs when the user changes a service property value")]
        public event EventHandler PropertyTouched;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServicePropertiesPanel"/> class.
        /// </summary>
        public ServicePropertiesPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Gets a value indicating whether the browser has loaded service properties of the selected resource/folder.
        /// </summary>
        /// <value><c>true</c> if [resource or folder info loaded]; otherwise, <c>false</c>.</value>
        /// <remarks>The panel cannot be used until the info is loaded.</remarks>
        [Browsable(false)]
        public bool ResourceOrFolderInfoLoaded
        {
            get {return infoLoaded;}
        }

        /// <summary>
        /// True while the ResourceInfo setter writes into the controls, so the change events those
        /// writes fire do not raise PropertyTouched.
        /// </summary>
        private bool initializing;
        private bool infoLoaded = false;
        /// <summary>
        /// The object read by the setter and written by UploadChanges; the same instance is handed
        /// back to the resource.
        /// </summary>
        private ServiceProperties serviceProperties;

        /// <summary>
        /// Gets the service properties.
        /// </summary>
        /// <value>The service properties.</value>
        [Browsable(false)]
        [DefaultValue(null)]
        public ResourceInfo ResourceInfo
        {
            get { return this.resourceInfo; }
            set
            {
                resourceInfo = value;
                // Cleared first so that a resource that is neither a layer nor a feature source
                // does not keep the previous resource's properties.
                this.serviceProperties = null;
                LayerInfo layerInfo = resourceInfo as LayerInfo;
                if (layerInfo != null)
                    this.serviceProperties = layerInfo.GetServiceProperties();

                FeatureSourceInfo fsrcInfo = resourceInfo as FeatureSourceInfo;
                if (fsrcInfo != null)
                    this.serviceProperties = fsrcInfo.GetServiceProperties();

                // Returns before touching any control, so the controls keep the previous
                // resource's values while ResourceOrFolderInfoLoaded reports false.
                if (this.serviceProperties == null)
                {
                    this.infoLoaded = false;
                    return;
                }

                this.initializing = true;
                // UpdateEnabledState is called directly because CheckedChanged fires only when the
                // value actually changes. If the box was already checked, the handler never runs
                // and the enabled state would not be refreshed.
                this.checkBoxPublish.Checked = this.serviceProperties.IsPublished;
                this.UpdateEnabledState();
                this.textBoxTitle.Text = this.serviceProperties.Title;
                this.textBoxAbstract.Text = this.serviceProperties.Abstract;
                this.textBoxExtendedMetadata.Text = this.serviceProperties.ExtendedMetadata;
                this.textBoxKeywords.Text = this.serviceProperties.Keywords;
                this.textBoxBounds.Text = this.serviceProperties.Bounds;
                this.textBoxOtherSrs.Text = this.serviceProperties.OtherSrs;
                this.textBoxSrs.Text = this.serviceProperties.PrimarySrs;

                // The publish caption and the visible fields depend on the resource kind, so each
                // load resets them for that kind.
                if (layerInfo != null)
                {
                    checkBoxPublish.Text = SiteLocalizedStrings.GetString("Properties.PublishWms");
                    this.labelSrs.Visible = false;
                    this.textBoxSrs.Visible = false;
                    this.groupBoxAttributes.Visible = true;
                    // "true" in any letter case or "1" counts as checked; for example "True"
                    // checks the box, while "0" or "yes" leaves it unchecked.
                    this.checkBoxOpaque.Checked = this.serviceProperties.Opaque.ToLowerInvariant()=="true" || this.serviceProperties.Opaque == "1";
                    this.checkBoxQueryable.Checked = this.serviceProperties.Queryable.ToLowerInvariant() == "true" || this.serviceProperties.Queryable == "1";
                }
                if (fsrcInfo != null)
                {
                    // Feature sources show the primary SRS field and hide the layer-only attribute
                    // group.
                    checkBoxPublish.Text = SiteLocalizedStrings.GetString("Properties.PublishWfs");
                    this.labelSrs.Visible = true;
                    this.textBoxSrs.Visible = true;
                    this.groupBoxAttributes.Visible = false;
                }
                this.initializing = false;
                // This is set only after every control is filled, and is cleared when the resource has no service properties.
                this.infoLoaded = true;
            }
        }

        /// <summary>
        /// Uploads the changes.
        /// </summary>
        public void UploadChanges()
        {
            // Copies every field whatever the enabled state, so text in disabled fields is still
            // saved.
            this.serviceProperties.IsPublished = this.checkBoxPublish.Checked;
            this.serviceProperties.Title = this.textBoxTitle.Text;
            this.serviceProperties.Abstract = this.textBoxAbstract.Text;
            this.serviceProperties.ExtendedMetadata = this.textBoxExtendedMetadata.Text;
            this.serviceProperties.Keywords = this.textBoxKeywords.Text;
            this.serviceProperties.Bounds = this.textBoxBounds.Text;
            this.serviceProperties.OtherSrs = this.textBoxOtherSrs.Text;
            LayerInfo layerInfo = resourceInfo as LayerInfo;
            if (layerInfo != null)
            {
                // Written as "1" or "0", so a loaded value of "true" comes back as "1".
                this.serviceProperties.Opaque = this.checkBoxOpaque.Checked ? "1" : "0";
                this.serviceProperties.Queryable = this.checkBoxQueryable.Checked ? "1" : "0";
            }
            FeatureSourceInfo fsrcInfo = resourceInfo as FeatureSourceInfo;
            if (fsrcInfo != null)
            {
                // PrimarySrs is written only for feature sources, because its text box is hidden
                // for layers.
                this.serviceProperties.PrimarySrs = this.textBoxSrs.Text;
            }

            // The edited object is pushed back to the resource it came from.
            if (layerInfo != null)
                layerInfo.SetServiceProperties(this.serviceProperties);
            if (fsrcInfo != null)
                fsrcInfo.SetServiceProperties(this.serviceProperties);
        }

        private void ServicePropertyPanel_TextChanged(object sender, EventArgs e)
        {
            // The check boxes' CheckedChanged events also arrive here, so toggling any check box
            // counts as a touch.
            if (!this.initializing)
            {
                if (this.PropertyTouched != null)
                    PropertyTouched(this, e);
            }
            // Sits outside the initializing check, so the enabled state follows the publish box
            // even while the setter is loading.
            if (sender == this.checkBoxPublish)
                UpdateEnabledState();
        }

        private void UpdateEnabledState()
        {
            // When publish is unchecked, every field and the attribute group are disabled. The
            // publish box itself stays enabled so it can be checked again.
            bool enabled = checkBoxPublish.Checked;
            this.labelAbstract.Enabled = enabled;
            this.labelKeywords.Enabled = enabled;
            this.labelBounds.Enabled = enabled;
            this.labelExtendedMetadata.Enabled = enabled;
            this.labelOtherSrs.Enabled = enabled;
            this.labelSrs.Enabled = enabled;
            this.labelTitle.Enabled = enabled;
            this.textBoxAbstract.Enabled = enabled;
            this.textBoxKeywords.Enabled = enabled;
            this.textBoxBounds.Enabled = enabled;
            this.textBoxExtendedMetadata.Enabled = enabled;
            this.textBoxOtherSrs.Enabled = enabled;
            this.textBoxSrs.Enabled = enabled;
            this.textBoxTitle.Enabled = enabled;
            this.groupBoxAttributes.Enabled = enabled;
        }
    }
}
