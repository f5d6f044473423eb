/*
 * Web version of the text box bound to TextBoxData. All setup happens in the constructor: optional
 * settings load, event subscription, title, text, tooltip, unit label and enabled state. Unlike
 * the desktop control, the typed text reaches Content only when Enter is pressed.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Workflows.Forms
{
    /// <summary>
    /// Allows a value to make editable in a text box and otherwise shows the value.
    /// </summary>
    public partial class TextBoxControlWeb : WorkflowUserControlWeb
    {
        public TextBoxControlWeb(TextBoxData data)
            : base(data)
        {
            InitializeComponent();
            _data = data;

            // Saved settings replace Content only when EnableGetSettings is set, before the text
            // box is filled below.
            if (_data.EnableGetSettings)
                _data.RetrieveSettings();
            
            _data.DataChanged += Data_DataChanged;
            _data.EnabledChanged += Data_EnabledChanged;

            if (_data.Title != null)
                _lblTitle.Text = _data.Title;

            FillTextBox();
            textBoxValue.ToolTipText = _data.Description;
            InitUnitLabel();
            Enabled = _data.ControlEnabled;
        }

        /// <summary>
        /// An unknown unit hides the label. Otherwise the label shows the unit symbol, and the text
        /// box shrinks by the label's width so both fit in the original width.
        /// </summary>
        private void InitUnitLabel()
        {
            if (_data.UnitType == Autodesk.Map.IM.Data.UnitSupport.MeasuringUnitType.Unknown)
            {
                lblUnit.Text = String.Empty;
                lblUnit.Visible = false;
            }
            else
            {
                Autodesk.Map.IM.Data.UnitSupport.UnitDefinition unit = Autodesk.Map.IM.Data.UnitSupport.UnitDefinitions.UnitDef(Document.Connection.GetUnit(_data.UnitType));
                lblUnit.Text = String.Format(Workflows.Properties.Resources.UnitDefinitionFormat, unit.DefaultSymbol);
                textBoxValue.Width = textBoxValue.Width - lblUnit.Width;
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
        /// This is the only path from the text box to Content; text typed without pressing Enter is
        /// not stored.
        /// </summary>
        private void textBoxValue_EnterKeyPressed(object sender, EventArgs e)
        {
            _data.Content = textBoxValue.Text;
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
