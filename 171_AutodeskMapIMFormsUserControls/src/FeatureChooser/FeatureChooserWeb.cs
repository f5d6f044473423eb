using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureChooser
{
    /// <summary>
    /// A user control that lets the user choose a list of features using indesign web.
    /// </summary>
    public class FeatureChooserWeb : ContainerControl
    {

        /// <summary>
        /// A flag indicating if the interaction was stopped.
        /// </summary>
        private bool _interactionStopped;

        /// <summary>
        /// The button that starts choosing features.
        /// </summary>
        private Button btnChoose;

        /// <summary>
        /// The label showing the title text.
        /// </summary>
        private Label lblTitle;

        #region Public

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureChooserWeb"/> class.
        /// </summary>
        public FeatureChooserWeb()
        {
            InitializeComponent();
        }

        public new System.Drawing.Size Size
        {
            get => base.Size;
            set
            {
                base.Size = value;

                // Layout only happens when Size is set through this type, because the property
                // hides the base member rather than overriding it. The button is kept at the right
                // edge and the label fills the rest. For example, width 300 with a 75-wide button
                // gives a label width of 225 and a button Left of 225.
                lblTitle.Width = Size.Width - btnChoose.Width;
                btnChoose.Left = Size.Width - btnChoose.Width;
            }
        }

        private IFeatureChooserData _data;
        
        /// <summary>
        /// Gets or sets the data to display.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [Browsable(false)]
        public IFeatureChooserData Data
        {
            get => _data;
            set
            {
                if (_data != null)
                {
                    // Deregister from old data changed event
                    _data.DataChanged -= Data_DataChanged;
                }

                _data = value;

                if (_data != null)
                {
                    // A map that does not support DrawProperty is rejected with
                    // InvalidOperationException before DataChanged is subscribed.
                    if (!_data.Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.SelectFeatures))
                    {
                        throw new InvalidOperationException(Resources.ExceptionTextMapDoesNotSupportChooseFeature);
                    }

                    // Register to new data changed event
                    _data.DataChanged += Data_DataChanged;
                }

                // Handle the new current data
                Data_DataChanged(null, EventArgs.Empty);
            }
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Handles the Click event of the btnChoose control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnChoose_Click(object sender, EventArgs e)
        {
            var interaction = new Forms.Web.Interaction();

            if (interaction.IsAvailable())
            {
                // The flag is set before Break so that the earlier ChooseFeatures_Interaction sees
                // it when its selection returns and drops its result instead of overwriting
                // ChosenFeatures. The new interaction clears the flag again when it starts.
                _interactionStopped = true;

                interaction.Break(string.Empty);
            }

            Application.Active.Interaction(ChooseFeatures_Interaction);
        }

        /// <summary>
        /// Handles the Interaction event of the choose features control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Forms.Events.InteractionEventArgs"/> instance containing the event data.</param>
        private void ChooseFeatures_Interaction(object sender, InteractionEventArgs e)
        {
            // Reset
            _interactionStopped = false;

            FeatureList features = null;

            if (Data.MultipleFeaturesAllowed)
            {
                // Let the user select multiple features
                features = Data.Document.Map.GetFeatures();
                
                // A null result becomes an empty list, so CleanUpChosenFeatures always receives a
                // list.
                if (features == null)
                {
                    features = new FeatureList();
                }
            }
            else
            {
                // Let the user choose a single feature
                Data.Document.Map.ChooseFeature(Data.MapPrompt, out var chosenFeature, out _, out _, out _);

                // When nothing is chosen, the list stays empty, and the assignment below then
                // clears the previous choice.
                features = new FeatureList();
                
                if (chosenFeature != null)
                {
                    features.Add(chosenFeature);
                }
            }

            // Was the interaction stopped while the user selected features?
            if (_interactionStopped == true) 
            {
                // A stopped interaction leaves ChosenFeatures and the map highlighting exactly as
                // they were.
                return;
            }

            Data.ChosenFeatures = Data.CleanUpChosenFeatures(features);

            Data.Document.Map.UnhighlightFeatures();
        }

        /// <summary>
        /// Handles the DataChanged event of the data control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Data_DataChanged(object sender, EventArgs e)
        {
            UpdateTitleText();

            UpdateErrorProvider();
        }

        /// <summary>
        /// Updates the title text control.
        /// </summary>
        private void UpdateTitleText()
        {
            if (_data == null) 
            {
                lblTitle.Text = string.Empty;
                return;
            }

            // LabelText is passed to string.Format only when it contains "{0}", so other braces in
            // a plain title are shown as they are. For example, "Features ({0})" with 3 chosen
            // features gives "Features (3)".
            if (_data.LabelText.Contains("{0}")) 
            {
                // The title has a {0} for the number of features text place holder
                lblTitle.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, _data.LabelText, _data.ChosenFeatures.Count);             
            }
            else 
            {
                lblTitle.Text = _data.LabelText;
            }
        }

        /// <summary>
        /// Updates the error provider and text to display.
        /// </summary>
        private void UpdateErrorProvider()
        {
            // No data counts as fulfilled, so the title is shown in black without a tooltip.
            if (_data == null || _data.RequirementsFulfilled == true)
            {
                lblTitle.Desktop?.ForeColor = System.Drawing.Color.Black;
                lblTitle.ToolTipText = string.Empty;
                return;
            }

            lblTitle.Desktop?.ForeColor = System.Drawing.Color.Red;
            lblTitle.ToolTipText = Resources.FeatureRequiredErrorText;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Creates and lays out the child controls.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FeatureChooserWeb));
            btnChoose = new Button();
            lblTitle = new Label();
            // 
            // btnChoose
            // 
            resources.ApplyResources(btnChoose, "btnChoose");
            btnChoose.Click += btnChoose_Click;
            // 
            // lblTitle
            // 
            resources.ApplyResources(lblTitle, "lblTitle");
            // 
            // FeatureChooserWeb
            // 
            ContainerName = "lblTitle";
            Controls.Add(btnChoose);
            Controls.Add(lblTitle);
            resources.ApplyResources(this, "$this");
        }

        #endregion
    }
}
