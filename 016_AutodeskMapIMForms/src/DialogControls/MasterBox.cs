/*
 * Provides a lookup field that stores a key from a master table and shows a display text read from
 * that table. On the desktop this is a text box with a drop-down button that opens a list form; on
 * the web it is an HTML select or a read-only input. Boxes can be chained. Setting the key pushes
 * a filter of the form DetailFieldName=key to the named detail box. That detail box, told its
 * master's name in OnTBInitPost, looks up the master key from its own selected row and writes it
 * back to the master. The key, the two lookup caches and the cached master and detail references
 * are the state shared by these paths.
 */
using System.ComponentModel;
using System;
using System.Collections;
using System.Drawing;
using Autodesk.Map.IM.Data.Doc.Forms;
using System.Drawing.Design;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.Web;
using static Autodesk.Map.IM.Map.MapLogic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Implementing IMasterBox lets a master and its detail box call each other's ClearValue,
    /// ControlRefreshInternal, DetailFilter and MasterControlName through the interface.
    /// </summary>
    [DialogControl("COMBOBOX", 34)]
    public sealed class MasterBox : Control, IMasterBox
    {
        /// <summary>
        /// The four control fields are only written through the private properties below, whose
        /// setters move the event handlers from the old control to the new one.
        /// </summary>
        private System.Windows.Forms.Button _mButton;
        private System.Windows.Forms.TextBox _mTextBox;
        private System.Windows.Forms.Button _mButtonFid;
        private System.Windows.Forms.Button _mButtonHighlight;
        /// <summary>
        /// Holds the key last written to the web page, so OnTBPreRender only reacts when the posted
        /// value differs from it.
        /// </summary>
        private string mOldWebValue;
        /// <summary>
        /// Holds the name of the dialog control that receives this box's key as a filter; it is
        /// resolved in OnTBInitPost or lazily on refresh.
        /// </summary>
        private string mDetailControl;
        private string mMasterTable;
        private string mMasterFieldName;
        private string mDetailFieldName;
        private string mDetailFilter;
        private string mMasterList;
        private string mMasterFilter;
        private string mMasterOrderBy;
        private bool mFidButton;
        private bool mHighlightButton;
        /// <summary>
        /// Created on the first ShowList call and reused by later ones.
        /// </summary>
        private MasterBoxList mListForm;
        /// <summary>
        /// Caches the master box found by MasterControlName; it is reset to null whenever that name
        /// is assigned, so the next refresh looks it up again.
        /// </summary>
        private MasterBox mMasterControl;
        private string mMasterControlName;
        /// <summary>
        /// Holds the detail box resolved from DetailControl; null when no such control exists.
        /// </summary>
        private IMasterBox mDetailCtrl;
        /// <summary>
        /// Holds the selected key, which is a value of MasterFieldName in MasterTable; an empty
        /// string or null means nothing is selected.
        /// </summary>
        private string mMasterKeyValue;
        /// <summary>
        /// Set by ClearValue and reset to false in OnTBRecordMoved.
        /// </summary>
        private bool mWasCleared;
        /// <summary>
        /// Maps each composed reverse-lookup SQL statement to its result, so repeated refreshes
        /// with the same key do not query again; cleared once it grows past 500 entries.
        /// </summary>
        private Hashtable mMasterBuffer;
        /// <summary>
        /// Maps a key to its display text from GetDetailData; cleared once it grows past 500
        /// entries.
        /// </summary>
        private Hashtable mBuffer;
        /// <summary>
        /// Holds "CTRL+" plus the key name while Ctrl is held; written by KeyDown, read by KeyPress
        /// and emptied by KeyUp.
        /// </summary>
        private string mControlKey;
        /// <summary>
        /// These web events back the H and F buttons in the rendered HTML; their setters attach the
        /// Execute handlers.
        /// </summary>
        private WebEvent _WebHighlightButton;
        private WebEvent _WebFidButton;

        /// <summary>
        /// The setter detaches mButton_Click from the old button and attaches it to the new one, so
        /// each assigned button carries exactly one handler.
        /// </summary>
        private System.Windows.Forms.Button mButton
        {
            get
            {
                return _mButton;
            }
            // MethodImplOptions.Synchronized locks on the instance while the handlers are swapped.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.mButton_Click;
                var button = this._mButton;
                if (button != null)
                {
                    button.Click -= handler;
                }
                this._mButton = value;
                button = this._mButton;
                if (button != null)
                {
                    button.Click += handler;
                }
            }
        }

        /// <summary>
        /// The setter moves all six text box handlers together, so the key, mouse and double-click
        /// logic always follows the current text box.
        /// </summary>
        private System.Windows.Forms.TextBox mTextBox
        {
            get
            {
                return _mTextBox;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler doubleClick = this.ctl_TextBox_DoubleClick;
                KeyPressEventHandler keyPress = this.mTextBox_KeyPress;
                KeyEventHandler keyUp = this.mTextBox_KeyUp;
                KeyEventHandler keyDown = this.mTextBox_KeyDown;
                MouseEventHandler mouseDown = this.mTextBox_MouseDown;
                EventHandler textChanged = this.ctl_TextBox_TextChanged;
                var textBox = this._mTextBox;
                if (textBox != null)
                {
                    textBox.DoubleClick -= doubleClick;
                    textBox.KeyPress -= keyPress;
                    textBox.KeyUp -= keyUp;
                    textBox.KeyDown -= keyDown;
                    textBox.MouseDown -= mouseDown;
                    textBox.TextChanged -= textChanged;
                }
                this._mTextBox = value;
                textBox = this._mTextBox;
                if (textBox != null)
                {
                    textBox.DoubleClick += doubleClick;
                    textBox.KeyPress += keyPress;
                    textBox.KeyUp += keyUp;
                    textBox.KeyDown += keyDown;
                    textBox.MouseDown += mouseDown;
                    textBox.TextChanged += textChanged;
                }
            }
        }

        private System.Windows.Forms.Button mButtonFid
        {
            get
            {
                return _mButtonFid;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.mButtonFid_Click;
                var button = this._mButtonFid;
                if (button != null)
                {
                    button.Click -= handler;
                }
                this._mButtonFid = value;
                button = this._mButtonFid;
                if (button != null)
                {
                    button.Click += handler;
                }
            }
        }

        private System.Windows.Forms.Button mButtonHighlight
        {
            get
            {
                return _mButtonHighlight;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = this.mButtonHighlight_Click;
                var button = this._mButtonHighlight;
                if (button != null)
                {
                    button.Click -= handler;
                }
                this._mButtonHighlight = value;
                button = this._mButtonHighlight;
                if (button != null)
                {
                    button.Click += handler;
                }
            }
        }

        /// <summary>
        /// Every string is set to empty so that later comparisons such as MasterTable == "" and
        /// CompareTo("") never see null.
        /// </summary>
        public MasterBox()
        {
            mOldWebValue = "";
            mDetailControl = "";
            mMasterTable = "";
            mMasterFieldName = "";
            mDetailFieldName = "";
            mDetailFilter = "";
            mMasterList = "";
            mMasterFilter = "";
            mMasterOrderBy = "";
            mFidButton = false;
            mHighlightButton = false;
            mMasterBuffer = new Hashtable();
            mBuffer = new Hashtable();
            mControlKey = "";
            // Assigning through the properties hooks the Execute handlers of both web events.
            this.WebHighlightButton = new WebEvent();
            this.WebFidButton = new WebEvent();
            //
            if (IsDesktop)
            {
                System.Resources.ResourceManager resources =
                    new System.Resources.ResourceManager(typeof(Autodesk.Map.IM.Forms.DialogControls.MasterBox));
                mButton = new System.Windows.Forms.Button();
                mTextBox = new System.Windows.Forms.TextBox();
                //
                // ctl_Button
                //
                mButton.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
                // This layout is only the starting state; OnTBInit docks the button inside the
                // text box and fills the control with the text box.
                mButton.Location = new System.Drawing.Point(162, 28);
                mButton.Name = "ctl_Button";
                mButton.Size = new System.Drawing.Size(20, 20);
                mButton.TabIndex = 3;
                //
                // ctl_TextBox
                //
                mTextBox.AcceptsTab = true;
                mTextBox.Location = new System.Drawing.Point(18, 28);
                mTextBox.Multiline = true;
                mTextBox.Name = "ctl_TextBox";
                mTextBox.Size = new System.Drawing.Size(128, 24);
                mTextBox.TabIndex = 2;
                mTextBox.TabStop = false;
                mTextBox.Text = "";
                this.Controls.Add(mButton);
                this.Controls.Add(mTextBox);
            }
        }

        /// <summary>
        /// The drop-down button and text box exist only on the desktop. The Fid and highlight
        /// buttons exist only if InitButtons created them, hence the null checks.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            //
            if (IsDesktop)
            {
                mButton.Dispose();
                mTextBox.Dispose();
                if (mButtonFid != null)
                    mButtonFid.Dispose();
                if (mButtonHighlight != null)
                    mButtonHighlight.Dispose();
            }
        }

        #region specific properties
        //
        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionMasterOrderBy")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "MASTERORDERBY")]
        public string MasterOrderBy
        {
            get
            {
                return mMasterOrderBy;
            }

            set
            {
                mMasterOrderBy = value;
            }
        }

        //
        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionMasterFilter")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "MASTERFILTER")]
        public string MasterFilter
        {
            get
            {
                return mMasterFilter;
            }

            set
            {
                mMasterFilter = value;
            }
        }

        //
        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionMasterList")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "MASTERLIST")]
        public string MasterList
        {
            get
            {
                return mMasterList;
            }
            set
            {
                mMasterList = value;
            }
        }

        /// <summary>
        /// Not serialized; a master box sets this at runtime to DetailFieldName=key, and the web
        /// option list uses it to show only rows of the current master.
        /// </summary>
        public string DetailFilter
        {
            get
            {
                return mDetailFilter;
            }
            set
            {
                mDetailFilter = value;
            }
        }

        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionDetailFieldNameMasterBox")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
        public string DetailFieldName
        {
            get
            {
                return mDetailFieldName;
            }
            set
            {
                mDetailFieldName = value;
            }
        }

        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionMasterFieldNameMasterBox")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "MASTERFIELDNAME")]
        public string MasterFieldName
        {
            get
            {
                return mMasterFieldName;
            }

            set
            {
                mMasterFieldName = value;
            }
        }

        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionMasterTableMasterBox")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "MASTERTABLE")]
        public string MasterTable
        {
            get { return mMasterTable; }

            set { mMasterTable = value; }
        }

        [DbSerializable]
        [System.ComponentModel.Category("Specific")]
        [System.ComponentModel.Description("DescriptionDetailControlMasterBox")]
        [System.ComponentModel.ReadOnly(true)]
        [Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.MasterBoxEditor", typeof(UITypeEditor))]
        [AttributeValidationRule("TB_GN_CONTROL", "DETAILCONTROL")]
        public string DetailControl
        {
            get
            {
                return mDetailControl;
            }
            set
            {
                mDetailControl = value;
            }
        }


        [DbSerializable]
        [System.ComponentModel.Description("DescriptionHighlightButtonMasterBox")]
        [System.ComponentModel.Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "HIGHLIGHTBUTTON")]
        public bool HighlightButton
        {
            get
            {
                return mHighlightButton;
            }
            set
            {
                mHighlightButton = value;
            }
        }

        [DbSerializable("FidButton")]
        [System.ComponentModel.Description("DescriptionFidButtonMasterBox")]
        [System.ComponentModel.Category("Specific")]
        [AttributeValidationRule("TB_GN_CONTROL", "FIDBUTTON")]
        public bool FidButton
        {
            get
            {
                return mFidButton;
            }
            set
            {
                mFidButton = value;
            }
        }

        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);

            EnableCaptionSupport = true;
            EnableGridSupport = true;
            EnableFilterSupport = true;
            EnableEditSupport = true;
            EnableExcelExportSupport = true;
            EnableHelpSupport = true;
            EnableLockingSupport = true;
            EnablePrintingSupport = true;
            EnableWebSupport = true;
        }

        /// <summary>
        /// Builds the desktop layout first, then checks the configuration; the result of that check
        /// gates the drop-down and the web option list.
        /// </summary>
        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);

            if (IsDesktop)
            {
                InitMainControl(mTextBox);
                // Docking the button inside the text box places it at the right edge over the text
                // area, with its width scaled for high-DPI screens.
                mTextBox.Controls.Add(mButton);
                mButton.Dock = DockStyle.Right;
                mTextBox.Dock = DockStyle.Fill;

                mButton.BackColor = SystemColors.Control;
                mButton.ForeColor = SystemColors.ControlText;
                mButton.Cursor = Cursors.Arrow;
                mButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);

                // The optional buttons are created after the drop-down button is docked, so
                // InitButtons can bring the drop-down button to the front of the z-order.
                InitButtons();
            }
            //
            mMasterControlName = "";
            mMasterControl = null;
            // MasterTable, MasterFieldName and MasterList are all required; if any is empty the
            // control is marked invalid, mButton_Click and the web list skip their queries, and
            // the text box is disabled.
            if (MasterTable == "" | MasterFieldName == "" | MasterList == "")
            {
                this.SetInvalid((Autodesk.Map.IM.Forms.My.Resources.Resources.MasterBoxInvalid));
                if (IsDesktop)
                    mTextBox.Enabled = false;
            }
            else
            {
                if (IsDesktop)
                    mTextBox.Enabled = true;
            }

        }

        /// <summary>
        /// This runs after every control has been initialised, so the lookup by DetailControl can
        /// find its target. Telling the detail box our name lets it refresh this box from its own
        /// selection. If the lookup gives null, no link is made; a control of a type other than
        /// IMasterBox makes the cast throw.
        /// </summary>
        protected override void OnTBInitPost(EventArgs e)
        {
            base.OnTBInitPost(e);

            // inform detail control about our name
            mDetailCtrl = (IMasterBox)this.Dialog.Controls.Item(DetailControl);
            if (mDetailCtrl != null)
                mDetailCtrl.MasterControlName = this.Name;
        }

        /// <summary>
        /// The designer gets only a disabled drop-down button docked at the right, for looks; it
        /// has no handler.
        /// </summary>
        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);

            // button
            System.Windows.Forms.Button ctl_Button = new System.Windows.Forms.Button();
            this.DesignTimeControl.Controls.Add(ctl_Button);
            ctl_Button.Dock = DockStyle.Right;
            ctl_Button.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
            ctl_Button.BackColor = SystemColors.Control;
            ctl_Button.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
            ctl_Button.Enabled = false;
        }

        /// <summary>
        /// In NoRecord, ReferenceRecord and GlobalUpdate modes the key is dropped and the detail
        /// box's filter is emptied, so the detail box no longer lists only rows of an old master
        /// key. The key is cleared through the field, which skips the refresh that the
        /// MasterKeyValue setter would trigger.
        /// </summary>
        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);

            if (this.Dialog.Mode == DialogMode.NoRecord |
                this.Dialog.Mode == DialogMode.ReferenceRecord |
                this.Dialog.Mode == DialogMode.GlobalUpdate)
            {
                mMasterKeyValue = "";
            }
            if (this.Dialog.Mode == DialogMode.NoRecord |
                this.Dialog.Mode == DialogMode.ReferenceRecord |
                this.Dialog.Mode == DialogMode.GlobalUpdate)
            {
                if (mDetailCtrl == null)
                {
                    mDetailCtrl = (IMasterBox)this.Dialog.Controls.Item(DetailControl);
                }
                if (mDetailCtrl != null)
                    mDetailCtrl.DetailFilter = "";
            }
        }

        #endregion

        #region Eventhandlers

        #region mTextBox
        // DoubleClick()
        private void ctl_TextBox_DoubleClick(object sender, EventArgs e)
        {
            // Opens the dialog of MasterTable; the empty second argument passes no further
            // condition.
            this.Dialog.Document.OpenDialog(MasterTable, "");
        }
        #endregion

        #region MasterBox
        /// <summary>
        /// Every assignment runs ControlRefreshInternal, so the shown text, the detail filter and
        /// the master box all follow the new key.
        /// </summary>
        public string MasterKeyValue
        {
            get
            {
                return mMasterKeyValue;
            }

            set
            {
                mMasterKeyValue = value;
                ControlRefreshInternal();
            }
        }

        /// <summary>
        /// Clears this box and then, through ClearChildValue, each box further down the detail
        /// chain: with A detail B detail C, clearing B also clears C. Writing the field rather than
        /// MasterKeyValue leaves the master box untouched.
        /// </summary>
        internal void ClearValue()
        {
            mWasCleared = true;
            mMasterKeyValue = "";
            TextValue = "";

            ClearChildValue();
        }

        void IMasterBox.ClearValue()
        {
            ClearValue();
        }

        internal void ClearChildValue()
        {
            if (mDetailCtrl != null)
                mDetailCtrl.ClearValue();
        }

        // DropDown-Button Click()
        private void mButton_Click(object sender, EventArgs e)
        {
            // A box whose configuration failed in OnTBInit opens no list.
            if (IsValid)
                ShowList("");
        }

        /// <summary>
        /// Places the list form over the control on screen. If a 200-pixel list would pass the
        /// bottom of the primary screen's working area, the form is moved up and its text box
        /// docked at the bottom. Example: control at Y 900 with height 24 and a working height of
        /// 1000 gives 1100 &gt; 1000, so Y becomes 724 and the form's text box lies at 900 to 924,
        /// over the control.
        /// </summary>
        private void ShowList(string Key)
        {
            if (!(mListForm != null))
            {
                mListForm = new MasterBoxList();
            }
            //
            var point = this.Container.PointToScreen(new Point(0, 0));
            if (point.Y + 200 > Screen.PrimaryScreen.WorkingArea.Height)
            {
                point.Y = point.Y - 200 + this.Height;
                mListForm.ctl_TextBox.Dock = DockStyle.Bottom;
            }
            else
            {
                mListForm.ctl_TextBox.Dock = DockStyle.Top;
            }
            mListForm.Left = point.X;
            mListForm.Top = point.Y;
            mListForm.Width = this.Width;
            mListForm.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
            mListForm.ButtonDropDown.Size = mButton.Size;
            mListForm.ctl_TextBox.Height = this.Height;
            mListForm.Show();
            // The key typed into the box is passed on, so the list can start from that character;
            // the drop-down button passes "".
            mListForm.Init(this, Key);
            // Left, Top and Width are applied again after Init, so the final placement matches the
            // control even if showing or initialising the form moved or resized it.
            mListForm.Width = this.Width;
            mListForm.Left = point.X;
            mListForm.Top = point.Y;
        }

        /// <summary>
        /// The master box writes this in OnTBInitPost; clearing mMasterControl makes
        /// RefreshMasterControl resolve the new name.
        /// </summary>
        public string MasterControlName
        {
            get
            {
                return mMasterControlName;
            }
            set
            {
                mMasterControlName = value;
                mMasterControl = null;
            }
        }

        /// <summary>
        /// Returns the looked-up display text, not the key; the grid, Excel export and web
        /// rendering use the same text.
        /// </summary>
        public override string DisplayValue
        {
            get
            {
                return this.TextValue;
            }
        }

        /// <summary>
        /// Reads the display text for the current key, then pushes the key down to the detail box
        /// and up to the master box. With key 42 the detail box gets the filter DetailFieldName=42.
        /// </summary>
        internal void ControlRefreshInternal()
        {
            var T = GetDetailData();
            TextValue = T;

            //refresh child
            if (!string.IsNullOrEmpty(mMasterKeyValue))
            {
                // A detail box already known only gets its new filter. A detail box resolved here
                // for the first time is also refreshed, since it has not yet built its own state.
                if (mDetailCtrl != null)
                {
                    mDetailCtrl.DetailFilter = DetailFieldName + "=" + mMasterKeyValue;
                }
                else
                {
                    mDetailCtrl = (IMasterBox)this.Dialog.Controls.Item(DetailControl);
                    if (mDetailCtrl != null)
                    {
                        mDetailCtrl.DetailFilter = DetailFieldName + "=" + mMasterKeyValue;
                        mDetailCtrl.ControlRefreshInternal();
                    }
                }
            }

            // Runs even with an empty key, so a cleared detail selection is also reported to the
            // master box.
            RefreshMasterControl();
        }

        void IMasterBox.ControlRefreshInternal()
        {
            ControlRefreshInternal();
        }

        /// <summary>
        /// refreshes the master control with the content of the detail controls
        /// </summary>
        /// <remarks></remarks>
        private void RefreshMasterControl()
        {
            if (!string.IsNullOrEmpty(MasterControlName))
            {
                switch (this.Dialog.Mode)
                {
                    case DialogMode.View:
                    case DialogMode.Edit:
                    case DialogMode.AddNew:
                        if (!(mMasterControl != null))
                        {
                            // The cast assumes the named master is a MasterBox; when nothing is
                            // found the refresh stops.
                            mMasterControl = ((MasterBox)(this.Dialog.Controls.Item(MasterControlName)));
                            if (mMasterControl == null)
                                return;
                        }
                        var SQL = mMasterKeyValue;
                        string DirectReturnValue;
                        try
                        {
                            //compose SQL
                            if (!string.IsNullOrEmpty(SQL))
                            {
                                // Reads, from this box's own selected row, the column that links
                                // to the master, which yields the master's key. Example: key 5
                                // gives select <master DetailFieldName> from <MasterTable> where
                                // <MasterFieldName>=5.
                                SQL = "select " + mMasterControl.DetailFieldName + " from " +
                                                    MasterTable + " where " + MasterFieldName + "=" + SQL;
                                if (mMasterBuffer.ContainsKey(SQL))
                                {
                                    DirectReturnValue = Conversions.ToString(mMasterBuffer[(object)SQL]);
                                }
                                else
                                {
                                    DirectReturnValue = this.Dialog.ConnectionTools.StrValue(SQL);
                                    // The entry is added before the size check, so the cache
                                    // empties completely when it reaches 501 entries.
                                    mMasterBuffer.Add(SQL, DirectReturnValue);
                                    if (mMasterBuffer.Count > 500)
                                        mMasterBuffer.Clear();
                                }
                            }
                            else
                            {
                                DirectReturnValue = "";
                            }
                        }
                        catch (System.Exception exc)
                        {
                            this.Application.MessageBox(exc.Message, (Autodesk.Map.IM.Forms.My.Resources.Resources.Information), true);
                            return;
                        }
                        //update master value
                        if (Operators.CompareString(mMasterControl.MasterKeyValue, DirectReturnValue, false) != 0)
                        {
                            mMasterControl.MasterKeyValue = DirectReturnValue;
                        }
                        //update detail controls inclusive MasterBoxes
                        mMasterControl.ControlRefreshInternal();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns "" for no key, the cached text for a known key, or the first value of the query
        /// result. Example: key 7 gives select &lt;MasterList&gt; from &lt;MasterTable&gt; where
        /// &lt;MasterFieldName&gt;=7, plus AND (&lt;MasterFilter&gt;) when a filter is set. The key
        /// is inserted into the SQL as written, without quotes.
        /// </summary>
        private string GetDetailData()
        {
            string DirectReturnValue;
            var ValueID = mMasterKeyValue ?? "";
            if ((ValueID ?? "") == "")
                DirectReturnValue = "";
            else
            {
                // The cache is keyed only by the key value, so a changed MasterFilter does not
                // affect texts already cached.
                if (mBuffer.ContainsKey(ValueID))
                {
                    DirectReturnValue = Conversions.ToString(mBuffer[(object)ValueID]);
                }
                else
                {
                    string SQL;
                    SQL = "select " + MasterList + " from " + MasterTable;
                    SQL = SQL + " where " + MasterFieldName + "=" + ValueID;
                    // CompareTo("") > 0 holds for any non-empty string, so this only tests that a
                    // filter is set.
                    if (MasterFilter.CompareTo("") > 0)
                    {
                        SQL = SQL + " AND (" + MasterFilter + ")";
                    }
                    try
                    {
                        DirectReturnValue = this.Dialog.ConnectionTools.StrValue(SQL);
                        // The cache is cleared before adding when it holds more than 500 entries,
                        // so it never holds more than 501.
                        if (mBuffer.Count > 500)
                            mBuffer.Clear();
                        mBuffer.Add(ValueID, DirectReturnValue);
                    }
                    catch (System.Exception)
                    {
                        // A failed query shows "#Error#" as the text; it is not cached, so the
                        // next refresh queries again.
                        DirectReturnValue = "#Error#";
                    }
                }
            }

            return DirectReturnValue;
        }

        protected override void OnTBRecordMoved(RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);
            // A record move resets the flag set by ClearValue.
            mWasCleared = false;
        }

        /// <summary>
        /// The box is edited only by picking from the list, never by typing: the event is always
        /// marked handled when it runs. The branch runs when the control is not locked, or when the
        /// dialog is in Filter mode.
        /// </summary>
        private void mTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(IsLocked & !(this.Dialog.Mode == DialogMode.Filter)))
            {
                if (mControlKey.CompareTo("") == 0)
                {
                    switch (e.KeyChar)
                    {
                        case '\t':
                        // Tab and Enter move focus to the next control; Escape is swallowed; any
                        // other character opens the list and passes that character to it.
                        case '\r':
                            e.Handled = true;
                            ActivateNextControl();
                            break;

                        case '\u001b':
                            e.Handled = true;
                            break;

                        default:
                            ShowList(Conversions.ToString(e.KeyChar));
                            break;
                    }
                }
                else
                {
                    switch (mControlKey.ToUpper())
                    {
                        // Ctrl+V writes the clipboard text into Value, but only when the control
                        // is not locked and a record exists. A dialog in View mode first switches
                        // to its default mode so that the value can change.
                        case "CTRL+V":
                            if (!IsLocked & !(this.Dialog.Mode == DialogMode.NoRecord))
                            {
                                if (this.Dialog.Mode == DialogMode.View)
                                    this.Dialog.Mode = (DialogMode)this.Dialog.DefaultMode;
                                var VBClip = Clipboard.GetDataObject();
                                Value = Conversions.ToString(VBClip.GetData(typeof(string)));
                            }
                            break;

                        case "CTRL+C":
                            Clipboard.SetDataObject(Value);
                            break;
                    }
                    // A chord is used once; a later key press without a new KeyDown falls back to
                    // plain handling.
                    mControlKey = "";
                }
                e.Handled = true;
            }
        }

        private void mTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            mControlKey = "";
        }

        /// <summary>
        /// Records chords such as Ctrl+V as "CTRL+V" from the key's name, so KeyPress can tell them
        /// apart from typed characters; all other keys reset the record before the dialog's default
        /// key handling runs.
        /// </summary>
        private void mTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                mControlKey = "CTRL+" + e.KeyCode.ToString();
            }
            else
            {
                mControlKey = "";
            }
            DefaultKeyDownHandler(sender, e);
            e.Handled = true;
        }

        private void mTextBox_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicking the box makes it the dialog's active control, though the text box itself
            // takes no typed text.
            this.Dialog.Controls.ActiveControl = this;
        }

        private void ctl_TextBox_TextChanged(object sender, System.EventArgs e)
        {
        }

        #endregion
        #region General handling

        public override string GridValue
        {
            get
            {
                return this.TextValue;
            }
        }
        public override string ExcelExportValue
        {
            get
            {
                return this.TextValue;
            }
        }
        /// <summary>
        /// Always returns "", so this box adds no condition to a dialog filter.
        /// </summary>
        public override string FilterValue
        {
            get
            {
                string DirectReturnValue = "";
                return DirectReturnValue;
            }
        }

        /// <summary>
        /// Desktop instances keep the text in the text box and web instances keep it in WebValue;
        /// every reader and writer of the display text goes through here.
        /// </summary>
        internal string TextValue
        {
            get
            {
                if (IsDesktop)
                {
                    return mTextBox.Text;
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
                    mTextBox.Text = value;
                }
                else
                {
                    WebValue = value;
                }
            }
        }
        #endregion
        #endregion

        #region Web handling

        /// <summary>
        /// As with the desktop buttons, the setter moves the Execute handler from the old web event
        /// to the new one.
        /// </summary>
        private WebEvent WebHighlightButton
        {
            get
            {
                return this._WebHighlightButton;
            }
            //
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = this.WebHighlightButton_Execute;
                var webEvent = this._WebHighlightButton;
                if (webEvent != null)
                {
                    webEvent.Execute -= handler;
                }
                this._WebHighlightButton = value;
                webEvent = this._WebHighlightButton;
                if (webEvent != null)
                {
                    webEvent.Execute += handler;
                }
            }
        }
        private WebEvent WebFidButton
        {
            get
            {
                return this._WebFidButton;
            }
            //
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                WebEventHandler handler = this.WebFidButton_Execute;
                var webEvent = this._WebFidButton;
                if (webEvent != null)
                {
                    webEvent.Execute -= handler;
                }
                this._WebFidButton = value;
                webEvent = this._WebFidButton;
                if (webEvent != null)
                {
                    webEvent.Execute += handler;
                }
            }
        }

        /// <summary>
        /// Reads the posted key only in modes that render an editable select; View and NoRecord
        /// render a read-only field. Acting only when the post differs from mOldWebValue ignores
        /// repeated posts of an unchanged value.
        /// </summary>
        protected override void OnTBPreRender(PreRenderEventArgs e)
        {
            base.OnTBPreRender(e);

            if (this.Dialog.Mode != DialogMode.NoRecord & this.Dialog.Mode != DialogMode.View)
            {
                string WebFormValue = e.Page.get_Form(Guid) ?? "";
                this.Name = this.Name;

                if (mOldWebValue.CompareTo(WebFormValue) != 0)
                {
                    mOldWebValue = WebFormValue;
                    // The posted key is accepted only if it differs from the current key and
                    // IsListedKey finds it among the table's keys. Clearing the children then
                    // drops their old selections, which were filtered by the previous key.
                    if (Operators.CompareString(mMasterKeyValue, WebFormValue, false) != 0 && IsListedKey(WebFormValue))
                    {
                        MasterKeyValue = WebFormValue;
                        ClearChildValue();
                    }
                }
            }
        }

        /// <summary>
        /// Accepts an empty key or the current key without a query. Otherwise it reads every
        /// MasterFieldName value of MasterTable, limited only by MasterFilter, and stops at the
        /// first string match. A failed query counts as not listed.
        /// </summary>
        private bool IsListedKey(string key)
        {
            if (key.Length == 0 || key == (mMasterKeyValue ?? ""))
                return true;
            var SQL = "select " + MasterFieldName + " from " + MasterTable;
            if (MasterFilter.Trim().CompareTo("") > 0)
            {
                SQL = SQL + " WHERE (" + MasterFilter + ")";
            }
            var DataReader = new RecordReader(this.Dialog.Connection);
            try
            {
                DataReader.Open(SQL);
                bool found = false;
                while (!found && DataReader.Read())
                {
                    found = DataReader.StrValue(0) == key;
                }
                DataReader.Close();
                return found;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the caption, the field and the optional H and F buttons as absolutely positioned
        /// HTML, or a full-width field in grid mode. Each enabled button takes 30 pixels from the
        /// field: a width of 200 with both buttons leaves 140, with H at left plus 140 and F at
        /// left plus 170.
        /// </summary>
        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);

            Stream ST;
            string Style = "";
            int ControlWidth = 0;
            int ButtonWidth = 30;
            ST = e.Stream;
            mOldWebValue = Value;
            ControlWidth = Width;
            if (this.HighlightButton == true)
            {
                ControlWidth = ControlWidth - ButtonWidth;
            }
            if (this.FidButton == true)
            {
                ControlWidth = ControlWidth - ButtonWidth;
            }
            this.Name = this.Name;
            // Whatever was assigned just above, mOldWebValue ends as the rendered key, which
            // OnTBPreRender compares the next post against.
            mOldWebValue = mMasterKeyValue ?? "";

            if (!this.Dialog.GridMode)
            {
                // The caption is right-aligned in a paragraph from the page's left edge to 5
                // pixels before the field.
                ST.Append("<p \r\n");
                ST.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(Left + e.x - 5) + "px; font-family:verdana,arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                ST.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                ST.Append("</p>\r\n");

                Style = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(ControlWidth) + "px; height:" + Conversions.ToString(Height) + "px;";
            }
            else
            {
                Style = "width:100%;";
            }

            switch (this.Dialog.Mode)
            {
                case DialogMode.View:
                case DialogMode.NoRecord:
                    {
                        // Read-only modes show the display text and carry the key in a hidden
                        // input named by Guid, so a post still returns the key that OnTBPreRender
                        // reads.
                        ST.Append("<input type    = 'text' \r\n");
                        ST.Append("  readonly = 'readonly'\r\n");
                        ST.Append("       style   = '" + Style + "font-family:arial; font-size:xx-small;z-index:1000;\r\n");
                        if (this.Dialog.Mode == DialogMode.NoRecord)
                        {
                            ST.Append("background: #d4d0c8;");
                        }
                        ST.Append("'\r\n");
                        ST.Append("       value   = '" + Forms.Tools.ToHtml(this.DisplayValue) + "'\r\n");
                        ST.Append(">\r\n");

                        ST.Append("<input type    = 'hidden' \r\n");
                        ST.Append("       name    = '" + Guid + "'\r\n");
                        ST.Append("       value   = '" + this.MasterKeyValue + "'\r\n");
                        ST.Append(">\r\n");
                    }
                    break;
                default:
                    {
                        //
                        var Disp = this.DisplayValue;
                        string Row, RowID;
                        var Selected = mMasterKeyValue ?? "";
                        // The select is named by Guid so that its chosen key arrives under that
                        // name; onchange posts the page at once.
                        ST.Append("<select name='" + Guid + "'\r\n");
                        ST.Append("       size=1\r\n");
                        ST.Append("       onchange = \"Fire('');\"\r\n");
                        ST.Append("       style   = '" + Style + "font-family:arial; font-size:xx-small;z-index:1000;\r\n");

                        // The background colour marks the dialog mode, and in Edit and AddNew also
                        // whether the field is mandatory.
                        switch (this.Dialog.Mode)
                        {
                            case DialogMode.Edit:
                            case DialogMode.AddNew:
                                if (IsMandatory)
                                {
                                    ST.Append(" background:LightCoral;");
                                }
                                else
                                {
                                    ST.Append(" background: #ffff66;");
                                }
                                break;
                            case DialogMode.Filter:
                                ST.Append(" background: #99ff00;");
                                break;
                            case DialogMode.GlobalUpdate:
                                ST.Append(" background: #ffccff;");
                                break;
                            case DialogMode.NoRecord:
                                ST.Append(" background: #d4d0c8;");
                                break;
                            case DialogMode.ReferenceRecord:
                                if (IsLocked)
                                {
                                    ST.Append(" background:buttonface;");
                                }
                                else
                                {
                                    ST.Append(" background:LightCyan;");
                                }
                                break;
                        }
                        ST.Append("'>\r\n");
                        // The current selection is always the first, selected option; with no
                        // display text it is an empty entry.
                        if (string.IsNullOrEmpty(Disp))
                        {
                            ST.Append("<option selected value=''>\r\n");
                        }
                        else
                        {
                            ST.Append("<option selected value='" + Forms.Tools.ToHtml(Selected) + "'>" + Forms.Tools.ToHtml(Disp) + "\r\n");
                        }
                        var DataReader = new RecordReader(this.Dialog.Connection);
                        // The key is read as column 0 and the first MasterList column as column 1.
                        // WHERE (1=1) lets each optional condition be added with AND. DetailFilter
                        // limits the options to rows of the master's current key.
                        var SQL = "select " + MasterFieldName + " as XXXX1," + MasterList + " from " + MasterTable;
                        SQL = SQL + " WHERE (1=1)";
                        if (MasterFilter.Trim().CompareTo("") > 0)
                        {
                            SQL = SQL + " AND (" + MasterFilter + ")";
                        }
                        if (DetailFilter.Trim().CompareTo("") > 0)
                        {
                            SQL = SQL + " AND (" + DetailFilter + ")";
                        }
                        if (MasterOrderBy.Trim().CompareTo("") > 0)
                        {
                            SQL = SQL + " ORDER BY " + MasterOrderBy;
                        }
                        // An invalid configuration renders only the current option.
                        if (IsValid)
                        {
                            try
                            {
                                DataReader.Open(SQL);
                                int B = 0;
                                while (DataReader.Read())
                                {
                                    ++B;
                                    RowID = DataReader.StrValue(0);
                                    Row = DataReader.StrValue(1);
                                    // The selected key is skipped because it is already written as
                                    // the first option.
                                    if (Selected.CompareTo(RowID) != 0)
                                    {
                                        ST.Append("<option value='" + Forms.Tools.ToHtml(RowID) + "'>" + Forms.Tools.ToHtml(Row) + "\r\n");
                                    }
                                }
                                DataReader.Close();
                            }
                            catch (System.Exception)
                            {
                                // A failed query shows one ERROR option instead of the list.
                                ST.Append("<option value='0'>ERROR\r\n");
                            }
                        }
                        ST.Append("</select>\r\n");
                    }
                    break;
            }

            var tempStyle = "";
            // Grid mode renders no extra buttons; each button posts the Guid of its web event,
            // which runs the matching Execute handler.
            if (!this.Dialog.GridMode)
            {
                if (this.HighlightButton == true)
                {
                    tempStyle = "position:absolute; left:" + Conversions.ToString(Left + e.x + ControlWidth) + "px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(ButtonWidth) + "px; height:" + Conversions.ToString(Height) + "px;";
                    ST.Append("<input type    = 'button' \r\n");
                    ST.Append("     style   = '" + tempStyle + "'\r\n");
                    ST.Append("       name    = '" + WebHighlightButton.Guid + "'\r\n");
                    ST.Append("       value   = 'H'\r\n");
                    ST.Append("       onclick = \"javascript:Fire('" + WebHighlightButton.Guid + "')\"\r\n");
                    ST.Append(">\r\n");
                }
                if (this.FidButton == true)
                {
                    // The F button sits to the right of the H button when both are shown, or in
                    // the H position when H is off.
                    if (this.HighlightButton == true)
                    {
                        tempStyle = "position:absolute; left:" + Conversions.ToString(Left + e.x + ControlWidth + ButtonWidth) + "px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(ButtonWidth) + "px; height:" + Conversions.ToString(Height) + "px;";
                    }
                    else
                    {
                        tempStyle = "position:absolute; left:" + Conversions.ToString(Left + e.x + ControlWidth) + "px; top:" + Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(ButtonWidth) + "px; height:" + Conversions.ToString(Height) + "px;";
                    }
                    ST.Append("<input type    = 'button' \r\n");
                    ST.Append("     style   = '" + tempStyle + "'\r\n");
                    ST.Append("       name    = '" + WebFidButton.Guid + "'\r\n");
                    ST.Append("       value   = 'F'\r\n");
                    ST.Append("       onclick = \"javascript:Fire('" + WebFidButton.Guid + "')\"\r\n");
                    ST.Append(">\r\n");
                }
            }
        }

        private void WebFidButton_Execute(System.Object sender, Events.WebEventArgs e)
        {
            // Runs the same map interaction as the desktop Fid button.
            this.Application.Interaction(ButtonFid_Interaction);
        }

        private void WebHighlightButton_Execute(System.Object sender, Events.WebEventArgs e)
        {
            // Reuses the desktop highlight logic; that handler reads neither argument.
            mButtonHighlight_Click(this, null);
        }

        #endregion

        #region Desktop handling

        /// <summary>
        /// Creates each enabled button once and docks it at the right inside the text box; turning
        /// a flag off only hides an existing button. Dock order follows reverse z-order, so the
        /// SendToBack and BringToFront calls decide how the right-docked buttons line up.
        /// </summary>
        private void InitButtons()
        {
            if (this.FidButton == true)
            {
                if (!(mButtonFid != null))
                {
                    mButtonFid = new System.Windows.Forms.Button();
                    mButtonFid.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonFid.Text = "";
                    mTextBox.Controls.Add(mButtonFid);
                    mButtonFid.SendToBack();
                    mButtonFid.Dock = DockStyle.Right;
                    mButtonFid.BackColor = SystemColors.Control;
                    mButtonFid.ForeColor = SystemColors.ControlText;
                    mButtonFid.Cursor = Cursors.Arrow;
                    // The image is set only when the running product is not the Browser; otherwise
                    // the button has no image and its text is "".
                    if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Browser)
                    {
                        mButtonFid.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgFid;
                    }
                    mButtonFid.ImageAlign = ContentAlignment.TopCenter;
                }
            }
            else
            {
                if (mButtonFid != null)
                    mButtonFid.Visible = false;
            }

            if (this.HighlightButton == true)
            {
                if (!(mButtonHighlight != null))
                {
                    mButtonHighlight = new System.Windows.Forms.Button();
                    mButtonHighlight.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonHighlight.Text = "";
                    mTextBox.Controls.Add(mButtonHighlight);
                    mButtonHighlight.SendToBack();
                    mButtonHighlight.Dock = DockStyle.Right;
                    mButtonHighlight.BackColor = SystemColors.Control;
                    mButtonHighlight.ForeColor = SystemColors.ControlText;
                    mButtonHighlight.Cursor = Cursors.Arrow;
                    if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Browser)
                    {
                        mButtonHighlight.Image = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgHighlight;
                    }
                    mButtonHighlight.ImageAlign = ContentAlignment.MiddleCenter;
                }
            }
            else
            {
                if (mButtonHighlight != null)
                    mButtonHighlight.Visible = false;
            }
            mButton.BringToFront();
        }

        private void mButtonFid_Click(object sender, System.EventArgs e)
        {
            this.Application.Interaction(ButtonFid_Interaction);
        }

        /// <summary>
        /// Takes the key from the first feature of the current map selection. It needs a connected
        /// map, and an empty selection changes nothing.
        /// </summary>
        private void ButtonFid_Interaction(System.Object sender, Events.InteractionEventArgs e)
        {
            if ((this.Dialog.Document.Map.IsConnected(false)) == false)
            {
                this.Dialog.ApplicationObject.MessageBox((Autodesk.Map.IM.Forms.My.Resources.Resources.msgNoDrawingAccessible));
                return;
            }
            // A dialog in View mode switches to its default mode so the key can be changed.
            if (this.Dialog.Mode == DialogMode.View)
                this.Dialog.Mode = (DialogMode)this.Dialog.DefaultMode;
            long[] FIDList;
            try
            {
                FIDList = this.Dialog.Document.Map.GetFeatures().FIDs;
            }
            catch (System.Exception)
            {
                this.Dialog.ApplicationObject.MessageBox((Autodesk.Map.IM.Forms.My.Resources.Resources.msgActionAborted));
                return;
            }
            if (FIDList.Length > 0)
            {
                var FID = Conversions.ToString((new FeatureList(this.Dialog.Connection, FIDList, true))[0].FID);
                if (Operators.CompareString(Value, FID, false) != 0)
                {
                    // Turns the feature's fid into the master key through select <MasterFieldName>
                    // from <MasterTable> where fid=<fid>, then sets the key, clears the child
                    // boxes and refreshes the dialog.
                    FID = Conversions.ToString(this.Dialog.ConnectionTools.LngValue("select " + MasterFieldName + " from " + MasterTable + " where fid=" + FID));
                    MasterKeyValue = FID;
                    ClearChildValue();
                    this.Dialog.Refresh();
                }
            }
            return;
        }

        /// <summary>
        /// Looks up the fid of the row for the current key and highlights that feature on the map.
        /// Nothing happens with an empty key, and a lookup yielding 0 is treated as no feature.
        /// </summary>
        private void mButtonHighlight_Click(System.Object sender, System.EventArgs e)
        {
            if (!string.IsNullOrEmpty(MasterKeyValue))
            {
                if ((this.Dialog.Document.Map.IsConnected(false)) == false)
                {
                    this.Dialog.ApplicationObject.MessageBox((Autodesk.Map.IM.Forms.My.Resources.Resources.msgNoDrawingAccessible));
                    return;
                }
                var FID = Conversions.ToString(this.Dialog.ConnectionTools.LngValue("select fid  from " + MasterTable + " where " + MasterFieldName + "=" + MasterKeyValue));
                if (Conversion.Val(FID) != 0.0)
                {
                    var FIDS = new long[1];
                    // Conversion.Val gives a double, which is rounded to build the one-element fid
                    // array for the FeatureList.
                    FIDS[0] = (long)Math.Round(Conversion.Val(FID));
                    var FL = new FeatureList(this.Dialog.Connection, FIDS, true);
                    this.Dialog.Document.Map.HighlightFeatures(FL, HighlightModes.Highlight, true);
                }
            }
            return;
        }

        #endregion

        #region Data Document

        /// <summary>
        /// Creates the matching data-document control under a new GUID name, registers it with the
        /// dialog and adopts its ID as this control's Id.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            MasterBoxControl MBC = new MasterBoxControl(this.Dialog.DataDocFormsDialog);
            MBC.Name = System.Guid.NewGuid().ToString();
            this.Dialog.DataDocFormsDialog.Controls.Add(MBC);
            mDataDocFormsControl = MBC;
            Id = MBC.ID;
        }
        #endregion

        #region Designer
        public System.Windows.Forms.TextBox DesktopControl
        {
            get
            {
                // DesktopCheck runs before the desktop text box is returned.
                DesktopCheck();
                return mTextBox;
            }
        }
        #endregion
    }
}
