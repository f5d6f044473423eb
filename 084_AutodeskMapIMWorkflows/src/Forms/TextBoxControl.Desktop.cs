/*
 * Desktop text box bound to a TextBoxData. The constructor may load saved settings and subscribes
 * to data and enabled changes. The Load handler fills the title, text, tooltip, unit label and
 * enabled state. Afterwards each text change is written to Content, and each DataChanged refreshes
 * the title and text.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;
using Autodesk.Map.IM.Workflows.Properties;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Allows a value to make editable in a text box and otherwise shows the value.
    /// </summary>
    public partial class TextBoxControlDesktop : WorkflowUserControlDesktop
    {
        /// <summary>
        /// Saved settings are read only when EnableGetSettings is set, and they can replace Content
        /// before the control loads.
        /// </summary>
        public TextBoxControlDesktop(TextBoxData data)
            : base(data)
        {
            InitializeComponent();
            _data = data;
            if( _data.EnableGetSettings)
                _data.RetrieveSettings();
            _data.DataChanged += Data_DataChanged;
            _data.EnabledChanged += Data_EnabledChanged;

        }

        private void TextBoxControlDesktop_Load(object sender, EventArgs e)
        {
            // In the designer, _data and the document are not used.
            if (DesignMode)
                return;
           
            if (_data.Title != null)
                this._lblTitle.Text = _data.Title;
            
            FillTextBox();

            if (!String.IsNullOrEmpty(_data.Description))
                toolTip1.SetToolTip(textBoxValue, _data.Description);

            InitUnitLabel();

            Enabled = _data.ControlEnabled;

            Register();

        }

        /// <summary>
        /// An unknown unit leaves the label empty. Otherwise the label shows the default symbol of
        /// the connection's unit for that type, formatted by a resource string, and the text is
        /// right-aligned next to it.
        /// </summary>
        private void InitUnitLabel()
        {
            if (_data.UnitType == MeasuringUnitType.Unknown)
            {
                lblUnit.Text = String.Empty;
            }
            else
            {
                UnitDefinition unit = UnitDefinitions.UnitDef(Document.Connection.GetUnit(_data.UnitType));
                lblUnit.Text = String.Format(Resources.UnitDefinitionFormat, unit.DefaultSymbol);
                textBoxValue.TextAlign = HorizontalAlignment.Right;
            }
        }

        private void Data_DataChanged(WorkflowData data, EventArgs e)
        {
            if (_data.Title != null)
                this._lblTitle.Text = _data.Title;

            FillTextBox();
        }

        private void Data_EnabledChanged(WorkflowData data, EventArgs e)
        {
            Enabled = _data.ControlEnabled;
        }
        
        /// <summary>
        /// Runs on every text change, so Content follows each keystroke.
        /// </summary>
        private void textBoxValue_TextChanged(object sender, EventArgs e)
        {
            _data.Content = textBoxValue.Text;
        }

        /// <summary>
        /// Refreshes the control with the current theme.
        /// </summary>
        protected override void RefreshForTheme()
        {
            base.RefreshForTheme();
            textBoxValue.SetThemeColor();
        }

        /// <summary>
        /// Fills the text box with the given data.
        /// </summary>
        private void FillTextBox()
        {
            textBoxValue.Text = _data.Content;
        }
    }
}
