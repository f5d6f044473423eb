using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Dialog control registered as "CHECKBOX" (class name "CheckBox", stored as 068's
    /// CheckBoxControl). The column holds 1 when ticked and 0 when not, which is what the model
    /// dialog's filter strip offers for it; the list, the grid and the web page show TrueValue and
    /// FalseValue in its place. An empty value (no record, a new filter) leaves the box
    /// undetermined, and in the filter mode that state filters nothing.
    /// </summary>
    [DialogControl("CHECKBOX", 11)]
    public sealed class CheckBox : ControlBaseDb
    {
        private System.Windows.Forms.CheckBox _mCheckBox;

        private System.Windows.Forms.CheckBox mCheckBox
        {
            get { return _mCheckBox; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eh = mCheckBox_CheckStateChanged;
                if (_mCheckBox != null)
                    _mCheckBox.CheckStateChanged -= eh;
                _mCheckBox = value;
                if (_mCheckBox != null)
                    _mCheckBox.CheckStateChanged += eh;
            }
        }

        private string mValue;
        private string mTrueValue;
        private string mFalseValue;
        private bool mAllowCheckedEvent;

        public CheckBox()
        {
            mValue = "";
            mTrueValue = "Yes";
            mFalseValue = "No";
            mAllowCheckedEvent = true;
            if (IsDesktop)
            {
                mCheckBox = new System.Windows.Forms.CheckBox
                {
                    Dock = DockStyle.Fill,
                    Location = new Point(0, 0),
                    Name = "mCheckBox",
                    TabIndex = 0,
                    Text = ""
                };
                Controls.Add(mCheckBox);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (IsDesktop)
                mCheckBox.Dispose();
        }

        /// <summary>
        /// The text shown for a ticked box in the list, the grid and the web page.
        /// </summary>
        [DbSerializable("TrueValue")]
        [Category("Specific")]
        [Description("DescriptionTrueValue")]
        [AttributeValidationRule("TB_GN_CONTROL", "TRUEVALUE")]
        public string TrueValue
        {
            get { return mTrueValue; }
            set { mTrueValue = value ?? ""; }
        }

        /// <summary>
        /// The text shown for a box that is not ticked.
        /// </summary>
        [DbSerializable("FalseValue")]
        [Category("Specific")]
        [Description("DescriptionFalseValue")]
        [AttributeValidationRule("TB_GN_CONTROL", "FALSEVALUE")]
        public string FalseValue
        {
            get { return mFalseValue; }
            set { mFalseValue = value ?? ""; }
        }

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            EnableDefaultValueSupport = true;
        }

        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            // A disabled box stands in for the control in the designer.
            var box = new System.Windows.Forms.CheckBox();
            DesignTimeControl.BorderStyle = BorderStyle.None;
            DesignTimeControl.Controls.Add(box);
            box.Dock = DockStyle.Fill;
            box.BackColor = SystemColors.Control;
            box.Enabled = false;
        }

        protected override void OnTBRecordMoved(RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);
            Value = Conversions.ToString(ValueConverter.Convert(RuntimeHelpers.GetObjectValue(DBValue), null, null, null));
        }

        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);
            switch (Dialog.Mode)
            {
                case DialogMode.Filter:
                case DialogMode.GlobalUpdate:
                case DialogMode.NoRecord:
                    // These modes start undetermined rather than with the record's value.
                    Value = "";
                    break;
            }
            if (IsDesktop)
            {
                // The filter mode may leave the box undetermined; the others tick or untick it.
                mCheckBox.ThreeState = Dialog.Mode == DialogMode.Filter || Dialog.Mode == DialogMode.GlobalUpdate;
                mCheckBox.Enabled = Dialog.Mode != DialogMode.NoRecord && !(IsLocked && Dialog.Mode != DialogMode.Filter);
                mCheckBox.BackColor = ModeBackColor;
            }
        }

        /// <summary>
        /// "1" when ticked, "0" when not, "" when undetermined. Any number other than 0 reads as
        /// ticked.
        /// </summary>
        public override string Value
        {
            get { return mValue; }
            set
            {
                mValue = value ?? "";
                if (IsDesktop)
                {
                    // Set by code: the box follows without switching a viewed record to editing.
                    mAllowCheckedEvent = false;
                    mCheckBox.CheckState = mValue.Trim().Length == 0 ? CheckState.Indeterminate : IsTicked(mValue) ? CheckState.Checked : CheckState.Unchecked;
                    mAllowCheckedEvent = true;
                }
                else
                {
                    WebValue = mValue;
                }
            }
        }

        private static bool IsTicked(string value)
        {
            return Information.IsNumeric(value) && Conversion.Val(value) != 0;
        }

        private void mCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            if (!mAllowCheckedEvent)
                return;
            // A click on a viewed record switches the dialog to its default mode, as typing does.
            if (Dialog.Mode == DialogMode.View)
                Dialog.Mode = (DialogMode)Dialog.DefaultMode;
            mValue = mCheckBox.CheckState == CheckState.Indeterminate ? "" : mCheckBox.Checked ? "1" : "0";
        }

        public override string FilterValue => Tools.GetFilterValue(Dialog.ConnectionTools, ColumnName, mValue, ColumnDefinition.Type);

        public override string GridValue => DisplayValue;

        public override string DisplayValue => mValue.Trim().Length == 0 ? "" : IsTicked(mValue) ? TrueValue : FalseValue;

        public override string ExcelExportValue => DisplayValue;

        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            Stream stream = e.Stream;
            string style = "";
            if (!Dialog.GridMode)
            {
                stream.Append("<p \r\n");
                stream.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                stream.Append("</p>\r\n");
                style = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px;";
            }
            stream.Append("<input type    = 'checkbox' \r\n");
            stream.Append("       style   = '" + style + " z-index:1000;'\r\n");
            stream.Append("       name    = '" + Guid + "'\r\n");
            stream.Append("       value   = '1'\r\n");
            if (IsTicked(mValue))
                stream.Append("       checked\r\n");
            // Viewed and empty records, and locked controls while editing, post nothing.
            if (Dialog.Mode == DialogMode.View || Dialog.Mode == DialogMode.NoRecord || (IsLocked && Dialog.Mode != DialogMode.Filter))
                stream.Append("       disabled\r\n");
            stream.Append(">\r\n");
        }

        protected override void OnTBPreRender(PreRenderEventArgs e)
        {
            base.OnTBPreRender(e);
            // A browser posts a box only when it is ticked, so a missing field is an unticked box.
            if (Dialog.Mode != DialogMode.NoRecord && Dialog.Mode != DialogMode.View && !(IsLocked && Dialog.Mode != DialogMode.Filter))
                Value = e.Page.get_Form(Guid) == null ? "0" : "1";
        }

        internal override void AddDatabaseEntry()
        {
            var checkBoxControl = new Autodesk.Map.IM.Data.Doc.Forms.CheckBoxControl(Dialog.DataDocFormsDialog);
            checkBoxControl.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(checkBoxControl);
            mDataDocFormsControl = checkBoxControl;
            Id = checkBoxControl.ID;
        }
    }
}
