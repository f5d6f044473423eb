using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.ObjectModels.WatermarkDefinition;

namespace Autodesk.MisaLor.Studio.UI.WatermarkEditor
{
    /// <summary>
    /// Provides a UI for modifying the properties of the watermark and displaying the result in real time.
    /// </summary>
    public class WatermarkAppearanceEditor : UserControl
    {
        /// <summary>
        /// Set only through Model; null until a model is assigned, and the controls stay disabled
        /// while it is null.
        /// </summary>
        private IAppearanceEditable mModel;
        private CommandHandler mCommandHandler;

        private IContainer components;
        private Label label1;
        private TextBox rotationTextBox;
        private TrackBar rotationTrackBar;
        private Label rotationLabel;
        private Label transparencyUnitLabel;
        private TextBox transparencyTextBox;
        private TrackBar transparencyTrackBar;
        private Label transparencyLabel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public WatermarkAppearanceEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Detaches the PropertyChanged handler from any model still assigned when the finalizer
        /// runs.
        /// </summary>
        ~WatermarkAppearanceEditor()
        {
            if (mModel != null)
                mModel.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
        }


        /// <summary>
        /// Raised when the transparency property changed.
        /// </summary>
        public event EventHandler TransparencyChanged;

        /// <summary>
        /// Raises the TransparencyChanged event.
        /// </summary>
        private void FireTransparencyChange()
        {
            if (TransparencyChanged != null)
                TransparencyChanged(this, new EventArgs());
        }

        /// <summary>
        /// Raised when the rotation property changed.
        /// </summary>
        public event EventHandler RotationChanged;

        /// <summary>
        /// Raises the RotationChanged event.
        /// </summary>
        private void FireRotationChange()
        {
            if (RotationChanged != null)
                RotationChanged(this, new EventArgs());
        }

        #region IAppearanceEditable Members

        /// <summary>
        /// The IAppearanceEditable implementation representing a feature that can have its appearance customized.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public IAppearanceEditable Model
        {
            set
            {
                // Assigning the same model again returns early, so its handler is not added twice
                // and its controls are not registered twice.
                if (mModel == value)
                    return;

                // The old model's handler and command bindings are removed first, so edits never
                // reach a model that is no longer shown.
                if (mModel != null)
                {
                    mModel.PropertyChanged -= new PropertyChangedEventHandler(Model_PropertyChanged);
                    UnregisterControls();
                }

                mModel = value;

                if (mModel != null)
                {
                    // The model's values are loaded into the controls before the handler is
                    // attached and the controls are bound to commands for this model.
                    UpdateProperties();

                    mModel.PropertyChanged += new PropertyChangedEventHandler(Model_PropertyChanged);
                    RegisterControls();
                }

                // A null model leaves the whole control disabled.
                Enabled = mModel != null;
            }
        }

        /// <summary>
        /// Handles the PropertyChanged event on the Model.
        /// </summary>
        /// <param name="sender">
        /// The Model raising the event.
        /// </param>
        /// <param name="e">
        /// Additional parameters to the event.
        /// </param>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Updates the UI properties based on the current model.
        /// </summary>
        private void UpdateProperties()
        {
            if (mModel == null)
                return;

            // TrackBar.Value throws ArgumentOutOfRangeException outside Minimum..Maximum (0..100
            // here, 0..360 for rotation). Setting it also raises ValueChanged, which rewrites the
            // text box and raises TransparencyChanged.
            int transparency = mModel.Transparency;
            transparencyTrackBar.Value = transparency;
            transparencyTextBox.Text = transparency.ToString();

            int rotation = mModel.Rotation;
            rotationTrackBar.Value = rotation;
            rotationTextBox.Text = rotation.ToString();
        }
        #endregion

        #region CommandHandler Members

        /// <summary>
        /// Gets the command handler for this control.
        /// </summary>
        private CommandHandler CommandHandler
        {
            get
            {
                // Looked up on first use and cached. A null result is not cached, so the lookup
                // runs again on the next access.
                return mCommandHandler ?? (mCommandHandler = CommandHandler.FindCommandHandler(this));
            }
        }

        /// <summary>
        /// Registers the linked controls in their proper settings.
        /// </summary>
        private void RegisterControls()
        {
            // Text boxes go through converters that check the range. Track bars need none because
            // their Minimum and Maximum already bound the value.
            CommandHandler.RegisterTextBoxControl(transparencyTextBox,
                new SetPropertyCommand(mModel, "Transparency", LocalizedStrings.GetString("WatermarkAppearanceEditor.TransparencyChanged")),
                TransparencyIntConverter);
            CommandHandler.RegisterTextBoxControl(rotationTextBox,
                new SetPropertyCommand(mModel, "Rotation", LocalizedStrings.GetString("WatermarkAppearanceEditor.RotationChanged")),
                RotationIntConverter);
            CommandHandler.RegisterTrackBarControl(transparencyTrackBar,
                new SetPropertyCommand(mModel, "Transparency", LocalizedStrings.GetString("WatermarkAppearanceEditor.TransparencyChanged")));
            CommandHandler.RegisterTrackBarControl(rotationTrackBar,
                new SetPropertyCommand(mModel, "Rotation", LocalizedStrings.GetString("WatermarkAppearanceEditor.RotationChanged")));
        }

        /// <summary>
        /// De-registers all the controls.
        /// </summary>
        private void UnregisterControls()
        {
            CommandHandler.DeregisterControl(transparencyTextBox);
            CommandHandler.DeregisterControl(rotationTextBox);
            CommandHandler.DeregisterControl(transparencyTrackBar);
            CommandHandler.DeregisterControl(rotationTrackBar);
        }

        /// <summary>
        /// Converts the rotation text to an integer value.
        /// </summary>
        /// <param name="text">
        /// The text to convert.
        /// </param>
        /// <returns>
        /// The converted text value.
        /// </returns>
        private object RotationIntConverter(string text)
        {
            // int.Parse throws FormatException on empty or non-numeric text and OverflowException
            // beyond the int range. The accepted range 0..360 is inclusive and matches
            // rotationTrackBar.Maximum.
            int value = int.Parse(text);
            if (value < 0 || value > 360)
                throw new ArgumentOutOfRangeException();

            return value;
        }

        /// <summary>
        /// Converts the transparency text to an integer value.
        /// </summary>
        /// <param name="text">
        /// The text to convert.
        /// </param>
        /// <returns>
        /// The converted text value.
        /// </returns>
        private object TransparencyIntConverter(string text)
        {
            // The accepted range 0..100 is inclusive and matches transparencyTrackBar.Maximum. For
            // example, "101" throws and "100" is returned as 100.
            int value = int.Parse(text);
            if (value < 0 || value > 100)
                throw new ArgumentOutOfRangeException();

            return value;
        }
        #endregion

        private void transparencyTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Runs for slider drags and for values set from the model alike, so the text box
            // always shows the slider value.
            transparencyTextBox.Text = transparencyTrackBar.Value.ToString();
            FireTransparencyChange();
        }

        private void rotationTrackBar_ValueChanged(object sender, EventArgs e)
        {
            rotationTextBox.Text = rotationTrackBar.Value.ToString();
            FireRotationChange();
        }

        /// <summary>
        /// Gets the transparency value of the track bar.
        /// </summary>
        public int Transparency { get { return transparencyTrackBar.Value; } }

        /// <summary>
        /// Gets the rotation value of the track bar.
        /// </summary>
        public int Rotation { get { return rotationTrackBar.Value; } }

        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WatermarkAppearanceEditor));
            label1 = new Label();
            rotationTextBox = new TextBox();
            rotationTrackBar = new TrackBar();
            rotationLabel = new Label();
            transparencyUnitLabel = new Label();
            transparencyTextBox = new TextBox();
            transparencyTrackBar = new TrackBar();
            transparencyLabel = new Label();
            ((ISupportInitialize)rotationTrackBar).BeginInit();
            ((ISupportInitialize)transparencyTrackBar).BeginInit();
            SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            //
            // rotationTextBox
            //
            resources.ApplyResources(rotationTextBox, "rotationTextBox");
            rotationTextBox.Name = "rotationTextBox";
            //
            // rotationTrackBar
            //
            resources.ApplyResources(rotationTrackBar, "rotationTrackBar");
            rotationTrackBar.Maximum = 360;
            rotationTrackBar.Name = "rotationTrackBar";
            rotationTrackBar.TickStyle = TickStyle.None;
            rotationTrackBar.ValueChanged += new EventHandler(rotationTrackBar_ValueChanged);
            //
            // rotationLabel
            //
            resources.ApplyResources(rotationLabel, "rotationLabel");
            rotationLabel.Name = "rotationLabel";
            //
            // transparencyUnitLabel
            //
            resources.ApplyResources(transparencyUnitLabel, "transparencyUnitLabel");
            transparencyUnitLabel.Name = "transparencyUnitLabel";
            //
            // transparencyTextBox
            //
            resources.ApplyResources(transparencyTextBox, "transparencyTextBox");
            transparencyTextBox.Name = "transparencyTextBox";
            //
            // transparencyTrackBar
            //
            resources.ApplyResources(transparencyTrackBar, "transparencyTrackBar");
            transparencyTrackBar.Maximum = 100;
            transparencyTrackBar.Name = "transparencyTrackBar";
            transparencyTrackBar.TickStyle = TickStyle.None;
            transparencyTrackBar.ValueChanged += new EventHandler(transparencyTrackBar_ValueChanged);
            //
            // transparencyLabel
            //
            resources.ApplyResources(transparencyLabel, "transparencyLabel");
            transparencyLabel.Name = "transparencyLabel";
            //
            // WatermarkAppearanceEditor
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(rotationTrackBar);
            Controls.Add(label1);
            Controls.Add(rotationTextBox);
            Controls.Add(rotationLabel);
            Controls.Add(transparencyTrackBar);
            Controls.Add(transparencyUnitLabel);
            Controls.Add(transparencyTextBox);
            Controls.Add(transparencyLabel);
            Name = "WatermarkAppearanceEditor";
            ((ISupportInitialize)rotationTrackBar).EndInit();
            ((ISupportInitialize)transparencyTrackBar).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
