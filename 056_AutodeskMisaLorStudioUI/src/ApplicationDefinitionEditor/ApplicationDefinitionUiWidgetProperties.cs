/*
 * Edits the label, tooltip, image URL, status text and image class of a UI widget, and shows a
 * preview of its image. Assigning Widget unbinds the old widget, copies the new one's values into
 * the textboxes and binds them again. Binding has three parts: each textbox is registered with the
 * enclosing CommandHandler as a SetPropertyCommand, the widget's PropertyChanged refreshes the
 * fields, and the shared image loader's ImageLoaded refreshes the preview. ApplicationDefinition
 * must be set before Widget, because the refresh builds image URLs from
 * applicationDefinition.TemplateUrl.
 */
using WinForms = System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    [ToolboxItem(true)]
    public class ApplicationDefinitionUiWidgetProperties : WinForms.UserControl
    {
        /// <summary>
        /// Supplies TemplateUrl for turning the widget's relative image paths into absolute URLs.
        /// </summary>
        private ApplicationDefinition applicationDefinition;
        /// <summary>
        /// The widget being edited; while it is null no textbox is registered and no event is
        /// subscribed.
        /// </summary>
        private ApplicationDefinitionUiWidget widget;
        private WinForms.TextBox imageUrlTextbox;
        private WinForms.Label imageUrlLabel;
        private WinForms.TextBox tooltipTextbox;
        private WinForms.Label tooltipLabel;
        private WinForms.PictureBox pictureBoxImageOn;
        private WinForms.TextBox textBoxLabel;
        private WinForms.Label labelLabel;
        private WinForms.Label labelDescription;
        private WinForms.TextBox textBoxStatusText;
        private WinForms.Label labelImageClass;
        private WinForms.TextBox textBoxImageClass;
        private WinForms.ToolTip toolTip;

        public ApplicationDefinition ApplicationDefinition
        {
            get { return applicationDefinition; }
            // Only stores the value; the preview is not rebuilt until the next UpdateControls.
            set 
            {
                if (this.applicationDefinition != value)
                {
                    this.applicationDefinition = value;
                }
            }
        }

        public ApplicationDefinitionUiWidget Widget
        {
            get { return widget; }
            set 
            {
                if (widget != value)
                {
                    // The old widget is unbound first, since DeregisterControls unsubscribes from
                    // whatever widget is held at the time of the call.
                    DeregisterControls();
                    widget = value;
                    UpdateControls();
                    RegisterControls();
                }
            }
        }

        public ApplicationDefinitionUiWidgetProperties()
        {
            InitializeComponent();
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationDefinitionUiWidgetProperties));
            this.imageUrlTextbox = new System.Windows.Forms.TextBox();
            this.imageUrlLabel = new System.Windows.Forms.Label();
            this.tooltipTextbox = new System.Windows.Forms.TextBox();
            this.tooltipLabel = new System.Windows.Forms.Label();
            this.pictureBoxImageOn = new System.Windows.Forms.PictureBox();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.labelLabel = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.textBoxStatusText = new System.Windows.Forms.TextBox();
            this.labelImageClass = new System.Windows.Forms.Label();
            this.textBoxImageClass = new System.Windows.Forms.TextBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageOn)).BeginInit();
            this.SuspendLayout();
            // 
            // imageUrlTextbox
            // 
            resources.ApplyResources(this.imageUrlTextbox, "imageUrlTextbox");
            this.imageUrlTextbox.Name = "imageUrlTextbox";
            // 
            // imageUrlLabel
            // 
            resources.ApplyResources(this.imageUrlLabel, "imageUrlLabel");
            this.imageUrlLabel.Name = "imageUrlLabel";
            this.toolTip.SetToolTip(this.imageUrlLabel, resources.GetString("imageUrlLabel.ToolTip"));
            // 
            // tooltipTextbox
            // 
            resources.ApplyResources(this.tooltipTextbox, "tooltipTextbox");
            this.tooltipTextbox.Name = "tooltipTextbox";
            // 
            // tooltipLabel
            // 
            resources.ApplyResources(this.tooltipLabel, "tooltipLabel");
            this.tooltipLabel.Name = "tooltipLabel";
            this.toolTip.SetToolTip(this.tooltipLabel, resources.GetString("tooltipLabel.ToolTip"));
            // 
            // pictureBoxImageOn
            // 
            this.pictureBoxImageOn.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBoxImageOn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.pictureBoxImageOn, "pictureBoxImageOn");
            this.pictureBoxImageOn.Name = "pictureBoxImageOn";
            this.pictureBoxImageOn.TabStop = false;
            // 
            // textBoxLabel
            // 
            resources.ApplyResources(this.textBoxLabel, "textBoxLabel");
            this.textBoxLabel.Name = "textBoxLabel";
            // 
            // labelLabel
            // 
            resources.ApplyResources(this.labelLabel, "labelLabel");
            this.labelLabel.Name = "labelLabel";
            this.toolTip.SetToolTip(this.labelLabel, resources.GetString("labelLabel.ToolTip"));
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            this.toolTip.SetToolTip(this.labelDescription, resources.GetString("labelDescription.ToolTip"));
            // 
            // textBoxStatusText
            // 
            resources.ApplyResources(this.textBoxStatusText, "textBoxStatusText");
            this.textBoxStatusText.Name = "textBoxStatusText";
            // 
            // labelImageClass
            // 
            resources.ApplyResources(this.labelImageClass, "labelImageClass");
            this.labelImageClass.Name = "labelImageClass";
            this.toolTip.SetToolTip(this.labelImageClass, resources.GetString("labelImageClass.ToolTip"));
            // 
            // textBoxImageClass
            // 
            resources.ApplyResources(this.textBoxImageClass, "textBoxImageClass");
            this.textBoxImageClass.Name = "textBoxImageClass";
            // 
            // ApplicationDefinitionUiWidgetProperties
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.textBoxImageClass);
            this.Controls.Add(this.labelImageClass);
            this.Controls.Add(this.textBoxStatusText);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.textBoxLabel);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.pictureBoxImageOn);
            this.Controls.Add(this.imageUrlTextbox);
            this.Controls.Add(this.imageUrlLabel);
            this.Controls.Add(this.tooltipTextbox);
            this.Controls.Add(this.tooltipLabel);
            this.Name = "ApplicationDefinitionUiWidgetProperties";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.OnResize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxImageOn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void RegisterControls()
        {
            // Unbinding first keeps repeated calls for the same widget from subscribing the
            // handlers twice.
            DeregisterControls();
            if (widget != null)
            {
                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null)
                {
                    // Each SetPropertyCommand names one widget property and a localized
                    // description for that change.
                    handler.RegisterTextBoxControl(this.textBoxLabel, new SetPropertyCommand(widget, ApplicationDefinitionUiWidget.PROP_LABEL, LocalizedStrings.GetString("ApplicationDefinition.LabelChange")));
                    handler.RegisterTextBoxControl(this.imageUrlTextbox, new SetPropertyCommand(widget, ApplicationDefinitionUiWidget.PROP_IMAGEURL, LocalizedStrings.GetString("ApplicationDefinition.ImageUrlChange")));
                    handler.RegisterTextBoxControl(this.tooltipTextbox, new SetPropertyCommand(widget, ApplicationDefinitionUiWidget.PROP_TOOLTIP, LocalizedStrings.GetString("ApplicationDefinition.TooltipChange")));
                    handler.RegisterTextBoxControl(this.textBoxStatusText, new SetPropertyCommand(widget, ApplicationDefinitionUiWidget.PROP_STATUSTEXT, LocalizedStrings.GetString("ApplicationDefinition.StatusTextChange")));
                    handler.RegisterTextBoxControl(this.textBoxImageClass, new SetPropertyCommand(widget, ApplicationDefinitionUiWidget.PROP_IMAGECLASS, LocalizedStrings.GetString("ApplicationDefinition.ImageClassChange")));
                }

                //register the property changed event
                widget.PropertyChanged += new ApplicationDefinitionObjectPropertyChangeEventHandler(WidgetChanged);

                //register the image loaded event to update the preview image when ready
                ApplicationDefinitionComponentImageLoader.GetInstance().ImageLoaded += new System.EventHandler(this.ApplicationDefinitionUiWidgetProperties_ImageLoaded);
            }
        }

        

        private void DeregisterControls()
        {
            if (widget != null)
            {

                CommandHandler handler = CommandHandler.FindCommandHandler(this);
                if (handler != null)
                {
                    handler.DeregisterControl(textBoxLabel);
                    handler.DeregisterControl(tooltipTextbox);
                    handler.DeregisterControl(imageUrlTextbox);
                    handler.DeregisterControl(textBoxStatusText);
                    handler.DeregisterControl(textBoxImageClass);
                }

                //deregister the property change event
                widget.PropertyChanged -= new ApplicationDefinitionObjectPropertyChangeEventHandler(WidgetChanged);

                // Removes the subscription to the shared loader so a replaced widget or closed
                // control stops receiving image callbacks.
                ApplicationDefinitionComponentImageLoader.GetInstance().ImageLoaded -= new System.EventHandler(this.ApplicationDefinitionUiWidgetProperties_ImageLoaded);
            }
        }

        private void WidgetChanged(object sender, ApplicationDefinitionObjectPropertyChangeEventArgs e)
        {
            // Events whose sender is not an ApplicationDefinitionWidget are ignored.
            if (sender is ApplicationDefinitionWidget)
            {
                UpdateControls();
            }
        }

        private void UpdateControls()
        {
            if (widget != null)
            {
                textBoxLabel.Text = widget.Label;
                tooltipTextbox.Text = widget.Tooltip;

                //update the ImageUrl textbox and preview pane
                imageUrlTextbox.Text = widget.ImageUrl;
                textBoxStatusText.Text = widget.StatusText;
                textBoxImageClass.Text = widget.ImageClass;
                //get and set the preview image
                pictureBoxImageOn.Image = ApplicationDefinitionComponentImageLoader.GetInstance().GetImage(ApplicationDefinitionEditor.GetAbsoluteUrl(applicationDefinition.TemplateUrl, widget.ImageUrl), ApplicationDefinitionEditor.GetAbsoluteUrl(applicationDefinition.TemplateUrl, "icons.css"), widget.ImageClass);
            }
        }

        private void OnResize(object sender, System.EventArgs e)
        {
            // Example with assumed values: Width 400, textBoxLabel.Left 100 and a right margin of
            // 20 give 280, which is then capped at MaxTextFieldWidth.
            int width = this.Width - textBoxLabel.Left - MisaLorStudio.TextFieldRightMargin;
            if (width > MisaLorStudio.MaxTextFieldWidth)
                width = MisaLorStudio.MaxTextFieldWidth;

            textBoxLabel.Width = width;
            tooltipTextbox.Width = width;
            textBoxStatusText.Width = width;
            // The URL box gets the common width shifted by the offset between the picture box and
            // itself. For example, width 280, imageUrlTextbox.Left 150 and pictureBoxImageOn.Left
            // 100 give 230.
            imageUrlTextbox.Width = width - imageUrlTextbox.Left + pictureBoxImageOn.Left;
            textBoxImageClass.Width = width;
        }

        /// <summary>
        /// A parameterless delegate that matches UpdateControls so it can be passed to Invoke.
        /// </summary>
        private delegate void ImageLoadedCallback();

        /// <summary>
        /// Every ImageLoaded event refreshes all fields, whichever image finished loading.
        /// </summary>
        private void ApplicationDefinitionUiWidgetProperties_ImageLoaded(object sender, System.EventArgs e)
        {
            //make sure control is still active 
            if (this.IsHandleCreated)
            {
                // Invoke needs a window handle, hence the IsHandleCreated check. It runs
                // UpdateControls on the control's UI thread and blocks the caller until that is
                // done.
                this.Invoke(new ImageLoadedCallback(UpdateControls), null);
            }
        }
    }
}
