/*
 * Shows a read-only text box (or an HTML input on the web) whose text comes from running a
 * compiled formula script against the current record. OnTBInit builds the text box and attaches
 * the scripting object, and each record move calls CalculateValue, which asks the script for its
 * Result in view mode. A failure shows "#Error#", and a double-click then reports the message.
 * Script code longer than 4000 characters is saved in 4000-character pieces to
 * TB_GN_DIALOG_SCRIPTCODE under ScriptId, and the full text is put back into bh after saving and
 * on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    [DialogControl("TEXT", DialogControlType.Formula)]
    public sealed class Formula : ControlBaseSimple
    {

        #region " Controls "

        // *** Desktop Control ***
        // The control which is displayed in desktop mode
        private System.Windows.Forms.TextBox _mTextBox;

        /// <summary>
        /// Moves the DoubleClick handler from the old text box to the new one, so only the current
        /// instance opens the error message box.
        /// </summary>
        private System.Windows.Forms.TextBox mTextBox
        {
            get
            {
                return _mTextBox;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (this._mTextBox != null)
                {
                    this._mTextBox.DoubleClick -= new System.EventHandler(mTextBox_DoubleClick);
                }
                this._mTextBox = value;
                if (this._mTextBox != null)
                {
                    this._mTextBox.DoubleClick += new System.EventHandler(mTextBox_DoubleClick);
                }
            }
        }

        #endregion

        #region " Constructor "

        public Formula()
        {
            mFormula = "";
            mScriptId = "";
            mHideBorder = false;
            mErrorText = "";
            mScriptCodeBuffer = "";

            // The text box exists only in desktop mode; every other use of mTextBox is guarded by
            // IsDesktop or a null check.
            if (IsDesktop)
            {
                mTextBox = new System.Windows.Forms.TextBox();
                this.mTextBox.Location = new System.Drawing.Point(24, 24);
                this.mTextBox.Multiline = true;
                this.mTextBox.Size = new System.Drawing.Size(112, 40);
                this.mTextBox.TabIndex = 0;
                this.Controls.Add(this.mTextBox);
            }
        }

        /// <summary>
        /// The base class is disposed first, then the desktop text box, which was created only when
        /// IsDesktop was true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (IsDesktop)
            {
                this.mTextBox.Dispose();
            }
        }

        #endregion

        #region " Properties "

        /// <summary>
        /// Holds the formula script code exposed through bh; OnTBPropertiesSaving may cut it down
        /// to its first 4000 characters until OnTBPropertiesSaved restores it.
        /// </summary>
        private string mFormula;
        private System.Drawing.Color mForeColor;
        private System.Drawing.Color mBackColor;
        /// <summary> Formula </summary>
        [DbSerializable()]
        [Category("Specific")]
        [Description("DescriptionFormula")]
        [ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.FormulaEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public string bh
        {
            get
            {
                string FormulaRet = mFormula;
                return FormulaRet;
            }
            set
            {
                mFormula = value;
            }
        }



        /// <summary>
        /// Set by the formula's script (result colours): a colour name or "#RRGGBB", shown as the
        /// text box's background.
        /// </summary>
        public string BackColor
        {
            set
            {
                // ColorTranslator.FromHtml throws on a string it cannot parse, so an exception
                // here propagates into the calling script. Outside desktop mode the colour is only
                // stored in the field.
                mBackColor = System.Drawing.ColorTranslator.FromHtml(value);
                if (IsDesktop && mTextBox != null)
                {
                    mTextBox.BackColor = mBackColor;
                }
            }
        }

        /// <summary>
        /// Set by the formula's script: a colour name or "#RRGGBB", shown as the text colour.
        /// </summary>
        public string ForeColor
        {
            set
            {
                mForeColor = System.Drawing.ColorTranslator.FromHtml(value);
                if (IsDesktop && mTextBox != null)
                {
                    mTextBox.ForeColor = mForeColor;
                }
            }
        }

        /// <summary>
        /// Filled in outside this class (OnTBInit calls Tools.CreateFormulaScriptingClass); while
        /// it is null, no value is calculated.
        /// </summary>
        private Scripting.FormulaScripting mFormulaClass;
        internal Scripting.FormulaScripting FormulaClass
        {
            get { return mFormulaClass; }
            set { mFormulaClass = value; }
        }


        /// <summary>
        /// Key that links this control to its overflow rows in TB_GN_DIALOG_SCRIPTCODE; it is empty
        /// whenever the script fits in 4000 characters.
        /// </summary>
        private string mScriptId;
        [DbSerializable("Script_Id")]
        [Browsable(false)]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "SCRIPT_ID")]
        public string ScriptId
        {
            get
            {
                string ScriptIdRet = mScriptId;
                return ScriptIdRet;
            }
            set
            {
                mScriptId = value;
            }
        }




        /// <summary>
        /// Persisted under the USEBUFFER column name, as the DbSerializable attribute shows.
        /// </summary>
        private bool mHideBorder;
        /// <summary>
        /// Indicates whether the text box should be rendered without a border
        /// </summary>
        [DbSerializable("USEBUFFER")]
        [Category("Specific")]
        [Description("DescriptionHideBorder")]
        [Autodesk.Map.IM.Data.DataValidation.AttributeValidationRule("TB_GN_CONTROL", "USEBUFFER")]
        public bool HideBorder
        {
            get
            {
                return mHideBorder;
            }
            set
            {
                mHideBorder = value;
            }
        }


        /// <summary>
        /// Hidden from the property grid and passes straight through to the base property.
        /// </summary>
        [Browsable(false)]
        public new string GroupLocked
        {
            get
            {
                string GroupLockedRet = base.GroupLocked;
                return GroupLockedRet;
            }
            set
            {
                base.GroupLocked = value;
            }
        }


        #endregion

        #region " Control Rendering "

        /// <summary>
        /// The designer preview gets a flat single border when HideBorder is set and a 3D border
        /// otherwise; the runtime text box gets no border in the first case.
        /// </summary>
        private void RefreshDesignTimeControl()
        {
            if (HideBorder)
            {
                this.DesignTimeControl.BorderStyle = BorderStyle.FixedSingle;
            }
            else
            {
                this.DesignTimeControl.BorderStyle = BorderStyle.Fixed3D;
            }
        }

        protected override void OnTBDesignTimeInit(System.EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            RefreshDesignTimeControl();
        }

        protected override void OnTBDesignTimePropertyChanged(System.EventArgs e)
        {
            base.OnTBDesignTimePropertyChanged(e);
            RefreshDesignTimeControl();
        }

        /// <summary>
        /// Runs once per control at runtime. The text box is always read-only because its content
        /// comes only from the script.
        /// </summary>
        protected override void OnTBInit(System.EventArgs e)
        {
            base.OnTBInit(e);

            if (IsDesktop)
            {
                this.mTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
                this.InitMainControl(this.mTextBox);
                this.mTextBox.ReadOnly = true;

                if (HideBorder)
                {
                    this.mTextBox.BorderStyle = BorderStyle.None;
                }
                else
                {
                    this.mTextBox.BorderStyle = BorderStyle.Fixed3D;
                }
            }

            // *** Create Script Object ***
            Tools.CreateFormulaScriptingClass(this, false);

            // When a scripting object was created, handing it this control lets the script reach
            // the dialog and its controls; this must happen before Result is called.
            if (!(FormulaClass == null))
            {
                FormulaClass.Control = this;
            }

        }

        /// <summary>
        /// Each mode change resets the background to the system control colour, which replaces any
        /// colour the script set through BackColor until the script sets it again.
        /// </summary>
        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);

            if (IsDesktop)
            {
                this.mTextBox.ReadOnly = true;
                this.mTextBox.BackColor = SystemColors.Control;
            }

        }

        #endregion

        #region " Record Movements "


        /// <summary>
        /// Results are calculated only in view mode; in other modes the text keeps whatever it last
        /// held. mErrorText is cleared first, so a stale message never survives a successful
        /// evaluation.
        /// </summary>
        private void CalculateValue()
        {

            // *** Only in browse mode, calculate value ***
            if (this.Dialog.Mode == DialogMode.View && !(FormulaClass == null))
            {
                try
                {
                    mErrorText = "";
                    TextValue = FormulaClass.Result();
                }
                catch (System.Exception cEx)
                {
                    ProjectData.SetProjectError(cEx);
                    // Information.Err().Description holds the message of the caught exception, and
                    // the double-click handler shows it later.
                    mErrorText = Information.Err().Description;
                    TextValue = "#Error#";
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Recalculates the value after each record movement, so the shown result always belongs to
        /// the current record.
        /// </summary>
        protected override void OnTBRecordMoved(RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);
            CalculateValue();
        }


        #endregion

        #region " ToWeb "

        // *** Render Control To HTML Output Stream ***
        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);

            Autodesk.Map.IM.Forms.Web.Stream stream = e.Stream;
            string sStyle = null;
            // HTML is written only in view mode; any other dialog mode adds nothing after the base
            // render.
            switch (this.Dialog.Mode)
            {
                case DialogMode.View:

                    if ((this.Dialog.GridMode == false))
                    {
                        // *** Draw Caption Before Edit Control ***
                        stream.Append("<p " + Environment.NewLine);
                        // The caption paragraph spans from the left edge to 5px before the input
                        // and is right-aligned. For example, Left=100 and e.x=10 give a caption
                        // width of 105px and an input at left 110px.
                        stream.Append(@"       style   = 'position:absolute; left:0px; top:" + (Top + e.y) + @"px; width:" + (Left + e.x - 5) + @"px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>" + Environment.NewLine);
                        stream.Append(Autodesk.Map.IM.Forms.Tools.ToHtml(Caption) + Environment.NewLine);
                        stream.Append("</p>" + Environment.NewLine);

                        // *** Style / Position Of Edit Control ***
                        sStyle = "position:absolute; left:" + (Left + e.x) + "px; top:" + (Top + e.y) + "px; width:" + Width + "px; height:" + Height + "px;";
                    }
                    else
                    {
                        // In grid mode no caption is drawn and no absolute position is set, so the
                        // input flows within its cell.
                        sStyle = "";
                    }

                    // *** Edit Control ***
                    stream.Append("<input type    = \"text\" " + Environment.NewLine);
                    stream.Append("readonly = \"readonly\" " + Environment.NewLine);
                    stream.Append(@"       style   = '" + sStyle
                        + @"font-family:arial; font-size:xx-small;z-index:1000;");

                    if ((HideBorder))
                    {
                        stream.Append("border: 0px;");
                    }

                    stream.Append("'" + Environment.NewLine);
                    // The control's Guid serves as the input's name, and the value is HTML-escaped
                    // with Tools.ToHtml.
                    stream.Append(@"       name    = '" + Guid + @"'" + Environment.NewLine);
                    stream.Append(@"       value   = '" + Autodesk.Map.IM.Forms.Tools.ToHtml(this.TextValue) + @"'" + Environment.NewLine);
                    stream.Append("/>" + Environment.NewLine);

                    break;

            }

        }

        #endregion

        #region " Validation and Storage "

        private string mErrorText;
        /// <summary>
        /// Opens a message box only when the last calculation failed, that is, when mErrorText is
        /// not empty.
        /// </summary>
        private void mTextBox_DoubleClick(object sender, EventArgs e)
        {
            if (Operators.CompareString(mErrorText, "", false) > 0)
            {
                Microsoft.VisualBasic.Interaction.MsgBox(mErrorText, Microsoft.VisualBasic.MsgBoxStyle.Information, "Errortext of Formula");
            }
        }


        /// <summary>
        /// Routes the shown text to the desktop text box or to WebValue, depending on the mode.
        /// </summary>
        private string TextValue
        {
            get
            {
                if (IsDesktop)
                {
                    return this.mTextBox.Text;
                }
                else
                {
                    return WebValue;
                }
            }
            set
            {
                if (IsDesktop)
                {
                    this.mTextBox.Text = value;
                }
                else
                {
                    WebValue = value;
                }
            }
        }

        public override string DisplayValue
        {
            get
            {
                string DisplayValueRet = TextValue;
                return DisplayValueRet;
            }
        }

        #endregion

        #region " Save and Load Properties "

        protected override void OnTBPropertiesLoaded(System.EventArgs e)
        {
            base.OnTBPropertiesLoaded(e);
            // *** Load The Script From A Buffer And Insert It Into The Property Bh ***
            this.bh = Tools.LoadScriptCode(this.Dialog.Connection, this.ScriptId, this.bh);
        }

        // Die Script-Property wird gesichert, indem die Scripts in Blöcken in der Script-Tabelle abgelegt werden.

        private string mScriptCodeBuffer;

        /// <summary>
        /// Runs before the properties are written and expects bh to be non-null (the constructor
        /// starts it as ""). mScriptCodeBuffer keeps the full text so that OnTBPropertiesSaved can
        /// restore it.
        /// </summary>
        protected override void OnTBPropertiesSaving(System.EventArgs e)
        {
            base.OnTBPropertiesSaving(e);

            mScriptCodeBuffer = this.bh;
            if (this.bh.Length > 4000)
            {
                mScriptCodeBuffer = this.bh;
                if (Operators.CompareString(this.ScriptId, "", false) == 0)
                {
                    // The first save of a long script creates a new ScriptId; later saves keep the
                    // id and delete the old pieces, so re-saving never duplicates rows.
                    this.ScriptId = System.Guid.NewGuid().ToString();
                }
                else
                {
                    this.Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_SCRIPTCODE where SCRIPT_ID=:p1", this.ScriptId);
                }

                string sPart = "";
                string sPartNext = "";
                int iOrderindex = 0;

                RecordWriter cWrtSource = new RecordWriter(this.Dialog.Connection, "TB_GN_DIALOG_SCRIPTCODE");
                // Strings.Mid counts from 1, so position 4001 starts right after the 4000
                // characters kept in bh.
                sPart = Strings.Mid(this.bh, 4001);
                this.bh = Strings.Left(this.bh, 4000);

                // Each pass inserts at most 4000 characters, with ORDER_INDEX counting up from 1.
                // For example, a 9500-character script keeps 4000 in bh and writes rows of 4000
                // (index 1) and 1500 (index 2).
                while (true)
                {
                    if (Operators.CompareString(sPart, "", false) == 0)
                    {
                        break;
                    }

                    sPartNext = "";
                    if (sPart.Length > 4000)
                    {
                        sPartNext = Strings.Mid(sPart, 4001);
                        sPart = Strings.Left(sPart, 4000);
                    }

                    iOrderindex += 1;

                    cWrtSource.Clear();
                    cWrtSource.Write("ID", System.Guid.NewGuid().ToString());
                    cWrtSource.Write("DIALOG_ID", this.Dialog.Id);
                    cWrtSource.Write("SCRIPT_ID", this.ScriptId);
                    cWrtSource.Write("ScriptCode", sPart);
                    cWrtSource.Write("ORDER_INDEX", iOrderindex);
                    cWrtSource.Insert();

                    sPart = sPartNext;

                }
            }
            else
            {
                // Short scripts need no overflow rows: any rows left from an earlier long version
                // are deleted, and ScriptId is cleared.
                if (Operators.CompareString(this.ScriptId, "", false) > 0)
                {
                    this.Dialog.ConnectionTools.ExecuteNonQuery("delete from TB_GN_DIALOG_SCRIPTCODE where SCRIPT_ID=:p1", this.ScriptId);
                }
                this.ScriptId = "";
            }

        }

        /// <summary>
        /// Puts the full script back into bh after the truncated version has been saved.
        /// </summary>
        protected override void OnTBPropertiesSaved(System.EventArgs e)
        {
            base.OnTBPropertiesSaved(e);
            // *** Reload The Full Code ***
            this.bh = mScriptCodeBuffer;
        }


        // *** Add a database entry for the control ***
        internal override void AddDatabaseEntry()
        {
            Autodesk.Map.IM.Data.Doc.Forms.FormulaControl myControl = new Autodesk.Map.IM.Data.Doc.Forms.FormulaControl(this.Dialog.DataDocFormsDialog);
            myControl.Name = System.Guid.NewGuid().ToString();
            this.Dialog.DataDocFormsDialog.Controls.Add(myControl);
            this.mDataDocFormsControl = myControl;
            this.Id = myControl.ID;
        }

        // *** Property for desktop mode ***
        public System.Windows.Forms.TextBox DesktopControl
        {
            get
            {
                // DesktopCheck runs before the text box is returned.
                this.DesktopCheck();
                return this.mTextBox;
            }
        }
        #endregion

    }
}
