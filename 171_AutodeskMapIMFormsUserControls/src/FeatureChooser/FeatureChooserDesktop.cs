/*
 * A WinForms control that shows a title label and a choose button for an IFeatureChooserData.
 * Assigning Data subscribes to its DataChanged event and refreshes the view. The button reads the
 * features currently picked on the document's map, filters them through CleanUpChosenFeatures and
 * stores them back. That raises DataChanged, which updates the title count and the error icon. The
 * control registers with the theme reactor in its constructor and unregisters in Dispose.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.Properties;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureChooser
{
    public class FeatureChooserDesktop : System.Windows.Forms.UserControl, IThemeChange
    {
        #region Constructor

        public FeatureChooserDesktop()
        {
            InitializeComponent();

            // make sure errorprovider icon fits the screen resolution
            ControlHiPPIHelper.LoadErrorIconDPIAware(ref errorProvider);
            Register();
        }

        #endregion

        #region Fields

        private IFeatureChooserData _data;

        #endregion

        #region Properties

        /// <summary>
        /// Setting detaches the handler from the previous data, requires the new data's map to
        /// support feature selection, then attaches the handler and refreshes. Null clears the
        /// title and the error icon.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public IFeatureChooserData Data
        {
            get { return _data; }
            set
            {
                if (_data != null)
                {
                    _data.DataChanged -= Data_DataChanged;
                }
                _data = value;
                if (_data != null)
                {
                    if (!(_data.Document.Map.IsValid(Map.MapLogic.Members.SelectFeatures))) throw new InvalidOperationException(Resources.ExceptionTextMapDoesNotSupportChooseFeature);
                    _data.DataChanged += Data_DataChanged;
                }
                // Called directly so the label and error icon reflect the new data, or its
                // absence, at once.
                Data_DataChanged(null, EventArgs.Empty);
            }
        }
        #endregion

        #region Event Handlers

        private void btnChoose_Click(object sender, System.EventArgs e)
        {
            FeatureList chosenFeatures = Data.Document.Map.GetFeatures();
            // A null result from the map is treated as no picked features.
            if (chosenFeatures == null) chosenFeatures = new FeatureList();

            // CleanUpChosenFeatures always returns a new list, so this assignment always passes
            // the setter's reference check and raises DataChanged, even when the same features
            // were picked again.
            Data.ChosenFeatures = Data.CleanUpChosenFeatures(chosenFeatures);
        }

        void Data_DataChanged(object sender, EventArgs e)
        {
            UpdateTitleText();
            UpdateErrorProvider();
        }
        #endregion

        #region UI utility methods

        private void UpdateTitleText()
        {
            if (_data == null)
            {
                lblTitle.Text = string.Empty;
                return;
            }

            // Example: a label containing "{0}" with 3 chosen features has "{0}" replaced by 3,
            // formatted in the current culture. A label without the placeholder is shown
            // unchanged.
            if (_data.LabelText.Contains("{0}"))
                lblTitle.Text = string.Format(CultureInfo.CurrentCulture, _data.LabelText, _data.ChosenFeatures.Count);
            else
                lblTitle.Text = _data.LabelText;

        }

        private void UpdateErrorProvider()
        {
            // An empty error string clears the icon. The icon only shows when a feature is
            // required and none is chosen.
            if (_data == null || _data.RequirementsFulfilled)
            {
                errorProvider.SetError(lblTitle, string.Empty);
                return;
            }

            errorProvider.SetError(lblTitle, Resources.FeatureRequiredErrorText);
        }
        #endregion

        #region Registering controls

        public void Register()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        public void Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        /// <summary>
        /// Called by the theme reactor this control subscribed to; reapplies the theme colour to
        /// the choose button.
        /// </summary>
        public void OnThemeChanged()
        {
            btnChoose.SetThemeColor();
        }
        #endregion

        #region Dispose pattern

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the control from the theme reactor's subscribers, pairing the Register
                // call made in the constructor.
                Unregister();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeatureChooserDesktop));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.btnChoose = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedButton();
            this.lblTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // btnChoose
            // 
            resources.ApplyResources(this.btnChoose, "btnChoose");
            this.btnChoose.Name = "btnChoose";
            this.btnChoose.UseVisualStyleBackColor = true;
            this.btnChoose.Click += new System.EventHandler(this.btnChoose_Click);
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Name = "lblTitle";
            // 
            // FeatureChooserDesktop
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnChoose);
            this.Name = "FeatureChooserDesktop";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Label lblTitle;
        private AcMapThemedControls.AcMapThemedButton btnChoose;
        private System.ComponentModel.IContainer components;
    }
}
