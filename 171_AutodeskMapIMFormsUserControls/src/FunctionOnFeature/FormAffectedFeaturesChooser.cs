/*
 * Asks the user whether a feature function should apply to only the current feature or to all
 * features, and is shown by FunctionOnFeatureHelper when a dialog holds more than one record. The
 * constructor builds the controls, then adjusts the desktop form, then sets the caption. OK stores
 * the radio-button choice in AllFeaturesChosen before closing, while Cancel closes without
 * changing it. On the desktop product the form is a fixed, auto-sized dialog whose Enter and
 * Escape keys map to OK and Cancel.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Config;

#endregion // Using Directives

namespace Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature
{
	public class FormAffectedFeaturesChooser : DocumentForm
	{
        /// <summary>
        /// Stays false unless OK is pressed while the all-features radio button is checked, so
        /// Cancel or closing the form reads as "one feature".
        /// </summary>
        private bool allFeaturesChosen; // initial = false
        private Dialog dialog;
        private string moduleName;

        private System.ComponentModel.IContainer components;
        private Label labelDescription;
        private RadioButton radioButtonOneFeature;
        private RadioButton radioButtonAllFeatures;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;

        #region Constructors

		/// <summary>
		/// InitializeDesktopComponent must run after InitializeComponent, because it reads
		/// buttonOK, buttonCancel and the other controls that InitializeComponent creates;
		/// reversing the two calls would dereference null fields.
		/// </summary>
		public FormAffectedFeaturesChooser (Document doc, Dialog dialog, string moduleName, string helpContext)
			: base (doc)
		{
            this.dialog = dialog;
            this.HelpContext = helpContext;
			InitializeComponent();
            InitializeDesktopComponent();

            this.ModuleName = moduleName;
		}

        /// <summary>
        /// The true flag makes any compiled call to this constructor a compile error, so only the
        /// designer can reach it.
        /// </summary>
        [Obsolete("Do not use this constructor, it is for the designer only.", true)]
        private FormAffectedFeaturesChooser()
        {
            InitializeComponent();
        }

        private void InitializeDesktopComponent()
        {
            // The desktop window settings apply only outside the Web product; anchoring below
            // applies to both products.
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                Desktop.FormBorderStyle = FormBorderStyle.FixedDialog;

                Desktop.AutoSize = true;
                Desktop.MinimizeBox = false;
                Desktop.MaximizeBox = false;

                // Linking AcceptButton and CancelButton makes Enter and Escape act like OK and
                // Cancel, and the DialogResult values let ShowDialog return OK or Cancel.
                Desktop.AcceptButton = buttonOK.Desktop;
                Desktop.CancelButton = buttonCancel.Desktop;

                buttonOK.Desktop.DialogResult = DialogResult.OK;
                buttonCancel.Desktop.DialogResult = DialogResult.Cancel;
            }
            // Anchoring
            this.labelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.radioButtonOneFeature.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.radioButtonAllFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));

            // Scales from the standard DPI to the current one, then copies this form's size onto
            // the desktop window so both agree before layout.
            if (Product.Web != ProductInfo.CurrentlyRunning)
            {
                // Needed to really set the size of the control. The AutoSize property is important here!
                Desktop.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
                Desktop.AutoScaleMode = AutoScaleMode.Dpi;
                Desktop.PerformAutoScale();
                Desktop.Width = this.Width;
                Desktop.Height = this.Height;
                Desktop.PerformLayout();
            }
        }

        #endregion // Constructors

        #region Properties

        public bool AllFeaturesChosen
        {
            get { return allFeaturesChosen; }
        }

        public Dialog Dialog
        {
            get { return dialog; }
        }

        public string ModuleName
        {
            get
            {
                return moduleName;
            }
            // Private setter: the value is set once from the constructor and also becomes the
            // window caption.
            private set
            {
                moduleName = value;
                Text = moduleName;
            }
        }

        #endregion // Properties

        #region Event Handlers

        /// <summary>
        /// Reads the radio button before closing, since the value is meant to be read after the
        /// form is gone.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            allFeaturesChosen = radioButtonAllFeatures.Checked;
            Close(DialogResult.OK);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close(DialogResult.Cancel);
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(HelpContext);
        }

        #endregion // Event Handlers

        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if disposing the component container
            // throws.
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// radioButtonOneFeature starts checked, so the default answer is "one feature".
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAffectedFeaturesChooser));
            this.labelDescription = new Label();
            this.radioButtonOneFeature = new RadioButton();
            this.radioButtonAllFeatures = new RadioButton();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            // 
            // radioButtonOneFeature
            // 
            this.radioButtonOneFeature.Checked = true;
            resources.ApplyResources(this.radioButtonOneFeature, "radioButtonOneFeature");
            this.radioButtonOneFeature.TabStop = true;
            // 
            // radioButtonAllFeatures
            // 
            resources.ApplyResources(this.radioButtonAllFeatures, "radioButtonAllFeatures");
            this.radioButtonAllFeatures.TabIndex = 1;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // FormAffectedFeaturesChooser
            // 
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.ContainerName = "radioButtonAllFeatures";
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.radioButtonOneFeature);
            this.Controls.Add(this.radioButtonAllFeatures);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            resources.ApplyResources(this, "$this");
        }

        #endregion
	}
}
