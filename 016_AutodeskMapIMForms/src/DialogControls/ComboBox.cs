using System;
using System.Linq;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Web;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// Registered with the dialog framework under the type name COMBOBOX; the class binds one
    /// column of the dialog's record to a key from a detail table and implements IMasterBox by
    /// forwarding to its own internal members.
    /// </summary>
    [DialogControl("COMBOBOX", 31)]
    public sealed class ComboBox : ControlBaseDb, Autodesk.Map.IM.Forms.Interfaces.IMasterBox
    {
        /// <summary>
        /// Connection helper for lookup queries, filled lazily by ComboBoxConnectionTools; it is
        /// null until first use and is replaced whenever DetailDocument no longer matches the
        /// document name recorded next to it.
        /// </summary>
        private Autodesk.Map.IM.Data.Tools.ConnectionTools mComboBoxConnectionTools;
        /// <summary>
        /// Name of the document that mComboBoxConnectionTools was obtained for; empty when it is
        /// the dialog's own connection.
        /// </summary>
        private string mComboBoxConnectionToolsDocument;
        /// <summary>
        /// Value recorded at each web render; OnTBPreRender applies a posted value only when it
        /// differs from this, so posting the same value again does not rerun the lookups triggered
        /// by the Value setter.
        /// </summary>
        private string mOldWebValue;
        /// <summary>
        /// False after a mode change or record move; RefreshValue then runs ControlRefresh on the
        /// next read of TextValue, which sets it back to true so repeated reads cost no further
        /// queries.
        /// </summary>
        private bool mIsValueUpToDate;


        /// <summary>
        /// Backing store for DetailTable: either a single table name or a brace list such as {A,B},
        /// which GetRelatedValue and ButtonFid_Interaction split on commas.
        /// </summary>
        private string mDetailTable;


        /// <summary>
        /// Key column in the detail table; its values are what the bound column stores and what
        /// mValue holds.
        /// </summary>
        private string mDetailFieldName;


        /// <summary>
        /// Extra WHERE condition for lookups; GetDisplayValue applies it only when no master
        /// control is set, the web option list always applies it when non-empty.
        /// </summary>
        private string mDetailFilter;


        /// <summary>
        /// Column list for ORDER BY in the web option list.
        /// </summary>
        private string mDetailOrderBy;


        /// <summary>
        /// Column read as the display text for a key.
        /// </summary>
        private string mDetailList;

        /// <summary>
        /// Name of the document whose connection serves lookups and detail dialogs; empty means the
        /// dialog's own document.
        /// </summary>
        private string mDetailDocument;

        private bool mFidButton;


        private bool mHighlightButton;


        /// <summary>
        /// True by default; when false, ControlRefresh and the ReferenceRecord mode change empty
        /// both caches on every refresh, and LoadBuffer never prefetches.
        /// </summary>
        private bool mUseBuffer;

        private bool mAllowDoubleClick;
        /// <summary>
        /// Drop-down button; only created on desktop, so it stays null in web mode.
        /// </summary>
        private System.Windows.Forms.Button _mButton;

        private System.Windows.Forms.Button mButton
        {
            get
            {
                return _mButton;
            }

            // Reassigning detaches the MouseDown and Click handlers from the old button before
            // attaching them to the new one; the freshly built delegates compare equal to those
            // added earlier because they target the same method on the same instance, so the
            // removal really takes effect.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.MouseEventHandler MouseDownEventHandler = new System.Windows.Forms.MouseEventHandler(mButton_MouseDown);
                EventHandler ClickEventHandler = new EventHandler(ctl_Button_Click);
                if (_mButton is not null)
                {
                    _mButton.MouseDown -= MouseDownEventHandler;
                    _mButton.Click -= ClickEventHandler;
                }

                _mButton = value;
                if (_mButton is not null)
                {
                    _mButton.MouseDown += MouseDownEventHandler;
                    _mButton.Click += ClickEventHandler;
                }
            }
        }

        /// <summary>
        /// Main desktop text box that shows the display text; null in web mode.
        /// </summary>
        private System.Windows.Forms.TextBox _mTextBox;

        private System.Windows.Forms.TextBox mTextBox
        {
            get
            {
                return _mTextBox;
            }

            // Same swap pattern as mButton: the five keyboard and mouse handlers move from the old
            // text box to the new one, so assigning twice never leaves handlers attached to a
            // discarded control.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Forms.KeyPressEventHandler KeyPressEventHandler = new System.Windows.Forms.KeyPressEventHandler(ctl_TextBox_KeyPress);
                System.Windows.Forms.KeyEventHandler KeyUpEventHandler = new System.Windows.Forms.KeyEventHandler(ctl_TextBox_KeyUp);
                System.Windows.Forms.KeyEventHandler KeyDownEventHandler = new System.Windows.Forms.KeyEventHandler(ctl_TextBox_KeyDown);
                System.Windows.Forms.MouseEventHandler MouseDownEventHandler = new System.Windows.Forms.MouseEventHandler(ctl_TextBox_MouseDown);
                EventHandler DoubleClickEventHandler = new EventHandler(ctl_TextBox_DoubleClick);
                if (_mTextBox is not null)
                {
                    _mTextBox.KeyPress -= KeyPressEventHandler;
                    _mTextBox.KeyUp -= KeyUpEventHandler;
                    _mTextBox.KeyDown -= KeyDownEventHandler;
                    _mTextBox.MouseDown -= MouseDownEventHandler;
                    _mTextBox.DoubleClick -= DoubleClickEventHandler;
                }

                _mTextBox = value;
                if (_mTextBox is not null)
                {
                    _mTextBox.KeyPress += KeyPressEventHandler;
                    _mTextBox.KeyUp += KeyUpEventHandler;
                    _mTextBox.KeyDown += KeyDownEventHandler;
                    _mTextBox.MouseDown += MouseDownEventHandler;
                    _mTextBox.DoubleClick += DoubleClickEventHandler;
                }
            }
        }

        /// <summary>
        /// Sets every string field to empty so the later CompareString tests against the empty
        /// string work before any configuration is loaded, and creates the four web events whose
        /// Guid values OnTBRender writes into the HTML. The desktop child controls are built only
        /// when IsDesktop holds; in web mode mButton and mTextBox stay null, so every desktop-only
        /// member has to be guarded by IsDesktop.
        /// </summary>
        public ComboBox()
            : base()
        {
            mComboBoxConnectionToolsDocument = "";
            mOldWebValue = "";
            mIsValueUpToDate = false;
            mDetailTable = "";
            mDetailFieldName = "";
            mDetailFilter = "";
            mDetailOrderBy = "";
            mDetailList = "";
            mDetailDocument = "";
            mFidButton = false;
            mHighlightButton = false;
            mUseBuffer = true;
            mAllowDoubleClick = true;
            mBuffer = new Hashtable();
            mMasterControlName = "";
            mValue = "";
            mBigBufferLoaded = false;
            mControlKey = "";
            WebOnDblClick = new Autodesk.Map.IM.Forms.Events.WebEvent();
            WebOnOpenFormClick = new Autodesk.Map.IM.Forms.Events.WebEvent();
            WebHighlightButton = new Autodesk.Map.IM.Forms.Events.WebEvent();
            WebFidButton = new Autodesk.Map.IM.Forms.Events.WebEvent();
            mMasterBuffer = new Hashtable();
            if (IsDesktop)
            {
                var resources = new System.Resources.ResourceManager(typeof(ComboBox));
                // The geometry set here is provisional; OnTBInit moves the button inside the text
                // box and docks both.
                mButton = new System.Windows.Forms.Button();
                mTextBox = new System.Windows.Forms.TextBox();
                mButton.Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
                mButton.Location = new System.Drawing.Point(192, 24);
                mButton.Size = new System.Drawing.Size(20, 40);
                mButton.TabIndex = 3;
                mTextBox.AcceptsTab = true;
                mTextBox.Location = new System.Drawing.Point(48, 24);
                mTextBox.Multiline = true;
                mTextBox.Name = "ctl_TextBox";
                mTextBox.Size = new System.Drawing.Size(128, 32);
                mTextBox.TabIndex = 2;
                mTextBox.WordWrap = false;
                mTextBox.TabStop = false;
                mTextBox.Text = "";
                this.Controls.Add(mButton);
                this.Controls.Add(mTextBox);
            }
        }

        /// <summary>
        /// Disposes the base first, then the two desktop child controls; the IsDesktop guard is
        /// required because they are never created in web mode. The FID and highlight buttons are
        /// children of mTextBox and are disposed with it under WinForms rules.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (IsDesktop)
            {
                mButton.Dispose();
                mTextBox.Dispose();
            }
        }

        /// <summary>
        /// Turns on default-value support after the base class has run its own support setup.
        /// </summary>
        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            EnableDefaultValueSupport = true;
        }

    /// <summary>
    /// Gates ctl_TextBox_DoubleClick, and with it the web double-click event, which calls the same
    /// handler.
    /// </summary>
    [DbSerializable("AllowDoubleClick"), Description("DescriptionAllowDoubleClick"), Category("Specific"), AttributeValidationRule("TB_GN_CONTROL", "ALLOWDOUBLECLICK")]
        public bool AllowDoubleClick
        {
            get
            {
                var result = mAllowDoubleClick;
                return result;
            }

            set
            {
                mAllowDoubleClick = value;
            }
        }

        /// <summary>
        /// Read on every refresh and prefetch, so a change takes effect at the next ControlRefresh
        /// or LoadBuffer call.
        /// </summary>
        [DbSerializable("UseBuffer"), Description("DescriptionUseBuffer"), Category("Specific"), AttributeValidationRule("TB_GN_CONTROL", "USEBUFFER")]
        public bool UseBuffer
        {
            get
            {
                var result = mUseBuffer;
                return result;
            }

            set
            {
                mUseBuffer = value;
            }
        }

        /// <summary>
        /// When true, OnTBInit adds a desktop highlight button and OnTBRender a web H button; both
        /// highlight the map feature whose FID is the current value.
        /// </summary>
        [DbSerializable("HighlightButton"), Description("DescriptionHighlightButton"), Category("Specific"), AttributeValidationRule("TB_GN_CONTROL", "HIGHLIGHTBUTTON")]
        public bool HighlightButton
        {
            get
            {
                var result = mHighlightButton;
                return result;
            }

            set
            {
                mHighlightButton = value;
            }
        }

        /// <summary>
        /// When true, a FID button lets the user pick a feature in the map; it also narrows the web
        /// field by 30 pixels and, on desktop, tints a mandatory box LightCoral in Edit and AddNew.
        /// </summary>
        [DbSerializable("FidButton"), Description("DescriptionFidButton"), Category("Specific"), AttributeValidationRule("TB_GN_CONTROL", "FIDBUTTON")]
        public bool FidButton
        {
            get
            {
                var result = mFidButton;
                return result;
            }

            set
            {
                mFidButton = value;
            }
        }

        /// <summary>
        /// Display column; read-only in the property grid and edited through the ComboBoxEditor
        /// type named in the attribute, like the other Detail settings.
        /// </summary>
        [DbSerializable("DetailList"), Category("Specific"), Description("DescriptionDetailList"), ReadOnly(true), Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ComboBoxEditor", typeof(System.Drawing.Design.UITypeEditor)), AttributeValidationRule("TB_GN_CONTROL", "DETAILLIST")]
        public string DetailList
        {
            get
            {
                var result = mDetailList;
                return result;
            }

            set
            {
                mDetailList = value;
            }
        }


        /// <summary>
        /// Passed unchanged for a single table and through MangleOrderBy for a multi-table detail
        /// source.
        /// </summary>
        [DbSerializable("DetailOrderBy"), Category("Specific"), Description("DescriptionDetailOrderBy"), ReadOnly(true), Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ComboBoxEditor", typeof(System.Drawing.Design.UITypeEditor)), AttributeValidationRule("TB_GN_CONTROL", "DETAILORDERBY")]
        public string DetailOrderBy
        {
            get
            {
                var result = mDetailOrderBy;
                return result;
            }

            set
            {
                mDetailOrderBy = value;
            }
        }

        /// <summary>
        /// Appended as AND (filter) to the web option list and to single-key lookups without a
        /// master control, after MangleWhere rewrites it against the detail source.
        /// </summary>
        public string DetailFilter
        {
            get
            {
                var result = mDetailFilter;
                return result;
            }

            set
            {
                mDetailFilter = value;
            }
        }

        /// <summary>
        /// Key column; its values are what Value holds and what the bound database column stores.
        /// </summary>
        [DbSerializable("DetailFieldName"), Category("Specific"), Description("DescriptionDetailFieldName"), ReadOnly(true), Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ComboBoxEditor", typeof(System.Drawing.Design.UITypeEditor)), AttributeValidationRule("TB_GN_CONTROL", "DETAILFIELDNAME")]
        public string DetailFieldName
        {
            get
            {
                var result = mDetailFieldName;
                return result;
            }

            set
            {
                mDetailFieldName = value;
            }
        }

        /// <summary>
        /// Detail source; IsMultiTable, DetailTableSql and the brace-list parsing in
        /// GetRelatedValue and ButtonFid_Interaction all start from this string.
        /// </summary>
        [DbSerializable("DetailTable"), Category("Specific"), Description("DescriptionDetailTable"), ReadOnly(true), Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ComboBoxEditor", typeof(System.Drawing.Design.UITypeEditor)), AttributeValidationRule("TB_GN_CONTROL", "DETAILTABLE")]
        public string DetailTable
        {
            get
            {
                var result = mDetailTable;
                return result;
            }

            set
            {
                mDetailTable = value;
            }
        }

        /// <summary>
        /// Changing this makes ComboBoxConnectionTools fetch the helper connection for the named
        /// document on its next read.
        /// </summary>
        [DbSerializable("DetailDocument"), Category("Specific"), Description("DescriptionDetailDocument"), ReadOnly(true), Editor("Autodesk.Map.IM.Forms.DialogControls.Editors.ComboBoxEditor", typeof(System.Drawing.Design.UITypeEditor)), AttributeValidationRule("TB_GN_CONTROL", "DETAILDOCUMENT")]
        public string DetailDocument
        {
            get
            {
                var result = mDetailDocument;
                return result;
            }

            set
            {
                mDetailDocument = value;
            }
        }

        /// <summary>
        /// Adds a disabled drop-down button docked right in the designer preview, 22 pixels wide
        /// after high-DPI scaling, so the design view shows the space the runtime button takes.
        /// </summary>
        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            var designButton = new System.Windows.Forms.Button();
            DesignTimeControl.Controls.Add(designButton);
            designButton.Dock = System.Windows.Forms.DockStyle.Right;
            designButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
            designButton.BackColor = System.Drawing.SystemColors.Control;
            designButton.Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.DropDown;
            designButton.Enabled = false;
        }

        /// <summary>
        /// Created by InitButtons on first need when FidButton is set; null otherwise, so callers
        /// test FidButton before touching it.
        /// </summary>
        private System.Windows.Forms.Button _mButtonFid;

        private System.Windows.Forms.Button mButtonFid
        {
            get
            {
                return _mButtonFid;
            }

            // Same handler swap pattern as mButton, for the single Click handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler ClickEventHandler = new EventHandler(mButtonFid_Click);
                if (_mButtonFid is not null)
                {
                    _mButtonFid.Click -= ClickEventHandler;
                }

                _mButtonFid = value;
                if (_mButtonFid is not null)
                {
                    _mButtonFid.Click += ClickEventHandler;
                }
            }
        }

        /// <summary>
        /// Created by InitButtons on first need when HighlightButton is set; null otherwise.
        /// </summary>
        private System.Windows.Forms.Button _mButtonHighlight;

        private System.Windows.Forms.Button mButtonHighlight
        {
            get
            {
                return _mButtonHighlight;
            }

            // Same handler swap pattern as mButton, for the single Click handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler ClickEventHandler = new EventHandler(mButtonHighlight_Click);
                if (_mButtonHighlight is not null)
                {
                    _mButtonHighlight.Click -= ClickEventHandler;
                }

                _mButtonHighlight = value;
                if (_mButtonHighlight is not null)
                {
                    _mButtonHighlight.Click += ClickEventHandler;
                }
            }
        }

        /// <summary>
        /// Evaluated from DetailTable on every access, so it follows changes to that property at
        /// once.
        /// </summary>
        [Browsable(false)]
        private bool IsMultiTable
        {
            get
            {
                var result = default(bool);
                result = Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.IsMultiTable(DetailTable);
                return result;
            }
        }

        /// <summary>
        /// Key-column expression for a SELECT list: for a single table the raw column is aliased to
        /// the mangled name, for a multi-table source the mangled name is used as is, so in both
        /// cases the result column carries the mangled name.
        /// </summary>
        private string MangleKeyColumn(string column)
        {
            var result = default(string);
            result = Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.MangleKeyColumn(column);
            if (!IsMultiTable)
            {
                // we need to alias:
                result = column + " as " + Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.MangleKeyColumn(column);
            }

            return result;
        }

        /// <summary>
        /// Display-column expression: the raw column for a single table, the mangled form for a
        /// multi-table source; unlike the key column it gets no alias.
        /// </summary>
        private string MangleDisplayColumn(string column)
        {
            var result = default(string);
            if (!IsMultiTable)
            {
                result = column;
            }
            else
            {
                result = Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.MangleDisplayColumn(column);
            }

            return result;
        }

        /// <summary>
        /// Rewrites a DetailFilter expression for the detail source described by DetailTable,
        /// DetailFieldName and DetailList.
        /// </summary>
        private string MangleWhere(string whereClause)
        {
            return Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.MangleWhere(whereClause, DetailTable, DetailFieldName, DetailList);
        }

        /// <summary>
        /// ORDER BY expression, unchanged for a single table and mangled for a multi-table source.
        /// </summary>
        private string MangleOrderBy(string orderbyCol)
        {
            var result = default(string);
            if (!IsMultiTable)
            {
                result = orderbyCol;
            }
            else
            {
                result = Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.MangleOrderBy(orderbyCol);
            }

            return result;
        }

        /// <summary>
        /// FROM source used by every lookup query, which appends the alias f after it.
        /// </summary>
        [Browsable(false)]
        public string DetailTableSql
        {
            get
            {
                var result = default(string);
                result = Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.DetailTableSql(DetailTable, DetailFieldName, DetailList, DetailOrderBy);
                return result;
            }
        }

        /// <summary>
        /// Runs on each framework initialisation: empties the display cache so keys from an earlier
        /// configuration are not reused, re-arms the prefetch, and on desktop nests the drop-down
        /// button inside the text box with the text box filling the control. The cached master box
        /// is forgotten so RefreshMasterControl resolves it again.
        /// </summary>
        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            mBuffer.Clear();
            mBigBufferLoaded = false;
            if (IsDesktop)
            {
                InitMainControl(mTextBox, false);
                // Hosting the button inside the text box makes it share the text box's bounds
                // rather than sit beside it.
                mTextBox.Controls.Add(mButton);
                mButton.Dock = System.Windows.Forms.DockStyle.Right;
                mTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
                mButton.BackColor = System.Drawing.SystemColors.Control;
                mButton.ForeColor = System.Drawing.SystemColors.ControlText;
                mButton.Cursor = System.Windows.Forms.Cursors.Arrow;
                mButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                mTextBox.AcceptsTab = true;
                mTextBox.Multiline = true;
                mTextBox.TabStop = false;
                // InitButtons parents the optional buttons to mTextBox, so it has to run after the
                // text box is set up here; OnTBModeChanged later enables the buttons it creates.
                InitButtons();
            }

            mMasterControlName = "";
            mMasterControl = null;
            // A box bound to the JOB_VERSION column is always locked after initialisation.
            if (Operators.CompareString(ColumnName, "JOB_VERSION", false) == 0)
            {
                IsLocked = true;
            }
        }

        protected override void OnTBInitPost(EventArgs e)
        {
            base.OnTBInitPost(e);
        }

        /// <summary>
        /// After the dialog's records are requeried, tries the one-off bulk prefetch; LoadBuffer
        /// decides whether it actually runs.
        /// </summary>
        protected override void OnTBRecordsRequeried(EventArgs e)
        {
            base.OnTBRecordsRequeried(e);
            LoadBuffer();
        }

        /// <summary>
        /// Framework request to drop cached lookups; the prefetch flag is reset as well, so the
        /// next requery may prefetch again.
        /// </summary>
        protected override void OnTBResetBuffers(EventArgs e)
        {
            ClearBuffers();
        }

        /// <summary>
        /// Empties the key-to-text cache and re-arms LoadBuffer; mMasterBuffer is left as it is.
        /// </summary>
        private void ClearBuffers()
        {
            mBigBufferLoaded = false;
            mBuffer.Clear();
        }

        /// <summary>
        /// Marks the value stale, then adjusts value and colour per mode. The button enabling at
        /// the end runs for every mode except NoRecord and needs InitButtons to have created each
        /// button whose flag is set.
        /// </summary>
        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);
            mIsValueUpToDate = false;
            switch (this.Dialog.Mode)
            {
                case DialogMode.Edit:
                case DialogMode.AddNew:
                    {
                        // Desktop only: a mandatory box that has a FID button is tinted
                        // LightCoral.
                        if (IsObligate)
                        {
                            if (this.FidButton)
                            {
                                if (IsDesktop)
                                {
                                    mTextBox.BackColor = System.Drawing.Color.LightCoral;
                                }
                            }
                        }

                        break;
                    }

                case DialogMode.ReferenceRecord:
                    {
                        // In ReferenceRecord mode the key comes from ValueReference instead of the
                        // record, and the display text and master box follow from it.
                        mWasCleared = false;

                        // prevent false entries
                        if (!UseBuffer)
                        {
                            mBuffer.Clear();
                            mMasterBuffer.Clear();
                        }
                        mValue = ValueReference;
                        TextValue = GetDisplayValue(mValue);
                        RefreshMasterControl();
                        break;
                    }

                // With no record, text and key are blanked, and a resolved master box has its key
                // cleared.
                case DialogMode.NoRecord:
                    {
                        TextValue = "";
                        mValue = "";
                        if (Operators.CompareString(MasterControlName, "", false) != 0)
                        {
                            if (mMasterControl is not null)
                            {
                                mMasterControl.MasterKeyValue = "";
                            }
                        }
                        break;
                    }

                // Filter and GlobalUpdate start from an empty key; the displayed text is left as
                // it was.
                case DialogMode.GlobalUpdate:
                case DialogMode.Filter:
                    {
                        mValue = "";
                        break;
                    }
            }

            if (IsDesktop)
            {
                if (this.Dialog.Mode != DialogMode.NoRecord)
                {
                    if (this.FidButton)
                    {
                        mButtonFid.Enabled = true;
                    }

                    if (this.HighlightButton)
                    {
                        mButtonHighlight.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// When the control is visible outside the grid, or visible in the grid and not hidden
        /// there, the full refresh with its display lookup runs. Otherwise only the raw key is read
        /// from DBValue; the display text is filled by a later TextValue read, since
        /// mIsValueUpToDate stays false.
        /// </summary>
        protected override void OnTBRecordMoved(Autodesk.Map.IM.Forms.Events.RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);
            mIsValueUpToDate = false;
            if (this.IsVisible)
            {
                if (this.Dialog.GridMode)
                {
                    if (!HideAtGrid)
                    {
                        ControlRefresh();
                    }
                    else
                    {
                        mValue = Conversions.ToString(ValueConverter.Convert(DBValue, null, null, null));
                    }
                }
                else
                {
                    ControlRefresh();
                }
            }
            else
            {
                mValue = Conversions.ToString(ValueConverter.Convert(DBValue, null, null, null));
            }
        }

        /// <summary>
        /// Lazy refresh when a tab page becomes current: only for a stale value, outside grid mode,
        /// with at least one record, and only in View mode.
        /// </summary>
        protected override void OnTBTabPageChanged(EventArgs e)
        {
            base.OnTBTabPageChanged(e);
            if (!mIsValueUpToDate)
            {
                if (!this.Dialog.GridMode)
                {
                    if (this.Record.Count > 0L)
                    {
                        if (this.Dialog.Mode == DialogMode.View)
                        {
                            RefreshValue();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Guard around ControlRefresh so a current value is not looked up twice.
        /// </summary>
        private void RefreshValue()
        {
            if (mIsValueUpToDate)
                return;
            ControlRefresh();
        }

        /// <summary>
        /// Loads key and display text for the current record and pushes the key to the master box.
        /// The up-to-date flag is set first, so a TextValue read triggered during this refresh does
        /// not start another one.
        /// </summary>
        private void ControlRefresh()
        {
            mIsValueUpToDate = true;
            mWasCleared = false;

            // prevent false entries
            if (!UseBuffer)
            {
                mBuffer.Clear();
                mMasterBuffer.Clear();
            }
            // On the web the key is read from the record only in modes without a user-supplied
            // key: Filter, GlobalUpdate, ReferenceRecord and AddNew with a non-empty ValueRelation
            // keep mValue as it stands. The non-short-circuit | and & evaluate every part, which
            // changes nothing here.
            if (this.Dialog.IsWeb)
            {
                if (!(this.Dialog.Mode == DialogMode.Filter | this.Dialog.Mode == DialogMode.GlobalUpdate | this.Dialog.Mode == DialogMode.ReferenceRecord | (this.Dialog.Mode == DialogMode.AddNew & Operators.CompareString(ValueRelation, "", false) != 0)))
                {
                    // Without a current row the key becomes empty rather than being read from
                    // DBValue.
                    if (this.Record.Row is not null)
                    {
                        mValue = Conversions.ToString(ValueConverter.Convert(DBValue, null, null, null));
                    }
                    else
                    {
                        mValue = "";
                    }
                }
            }
            else if (this.Record.Row is not null)
            {
                // On desktop the record always supplies the key whenever a row exists, in every
                // mode.
                mValue = Conversions.ToString(ValueConverter.Convert(DBValue, null, null, null));
            }
            else
            {
                mValue = "";
            }
            // The display text is resolved from the key before the master box is updated; both
            // read mValue.
            TextValue = GetDisplayValue(mValue);
            RefreshMasterControl();
        }

        /// <summary>
        /// Goes through TextValue, so reading it may trigger the lazy refresh and its queries.
        /// </summary>
        public override string DisplayValue
        {
            get
            {
                var result = default(string);
                result = TextValue;
                return result;
            }
        }

        /// <summary>
        /// Desktop text box text or WebValue. The getter refreshes a stale value first; the setter
        /// only writes, without any lookup.
        /// </summary>
        private string TextValue
        {
            get
            {
                var result = default(string);
                RefreshValue();
                if (IsDesktop)
                {
                    result = mTextBox.Text;
                }
                else
                {
                    result = WebValue;
                }

                return result;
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

        /// <summary>
        /// Key of the selected detail row. Setting it updates the master box first and then the
        /// display text, and each step may run a query.
        /// </summary>
        public override string Value
        {
            get
            {
                var result = "";
                result = mValue;
                return result;
            }

            set
            {
                mValue = value;
                RefreshMasterControl();
                TextValue = GetDisplayValue(mValue);
            }
        }

        /// <summary>
        /// Filter condition for this column: with no key chosen, the master-chain subquery from
        /// GetMasterBoxFilter, which is empty when no master in the chain has a key; otherwise the
        /// condition Tools.GetFilterValue builds from the key and the column type.
        /// </summary>
        public override string FilterValue
        {
            get
            {
                var result = default(string);

                if (Operators.CompareString(mValue, "", false) == 0)
                {
                    result = GetMasterBoxFilter();
                }
                else
                {
                    result = Tools.GetFilterValue(this.Dialog.ConnectionTools, ColumnName, mValue, ColumnDefinition.Type);
                }

                return result;
            }
        }

        public bool CanOrderByDisplayValue
        {
            get
            {
                var result = default(bool);
                // OrderBy(DisplayValue) currently does not work for multi-table queries.
                // In principle it works nicely, but the grid-view will complain about 
                // not being able to handle the complexity of the request.
                result = !Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.IsMultiTable(DetailTable);
                return result;
            }
        }

        /// <summary>
        /// Walks the master chain from MasterControlName, nesting one IN subquery per link until a
        /// master with a non-empty MasterKeyValue is found. With ColumnName C, DetailFieldName D,
        /// DetailTable T and a first master whose DetailFieldName is M and key is 5, the result is
        /// " AND C in (select D from T where M in (5))". If the chain reaches a name that is not
        /// among the dialog's controls before any key turns up, the result is empty.
        /// </summary>
        private string GetMasterBoxFilter()
        {
            var result = "";
            // CompareString greater than zero against the empty string means the name is
            // non-empty.
            if (Operators.CompareString(MasterControlName, "", false) > 0)
            {
                string DetailFieldName;
                string mTable;
                bool ret = false;
                string RightPart = "";
                MasterBox masterControl;
                var SqlSearch = " AND " + ColumnName + " in (";
                DetailFieldName = this.DetailFieldName;
                mTable = DetailTable;
                string mMasterControlName = MasterControlName;
                while (this.Dialog.Controls.Contains(mMasterControlName))
                {
                    masterControl = (MasterBox)(object)this.Dialog.Controls.Item(mMasterControlName);
                    string MasterFieldName;
                    MasterFieldName = masterControl.DetailFieldName;

                    // Each level selects the current key column from the current table where the
                    // master's key column lies in the next level down; RightPart collects one
                    // closing parenthesis per level.
                    SqlSearch = SqlSearch + "select " + DetailFieldName + " from " + mTable + " where " + MasterFieldName + " in (";

                    RightPart += ")";

                    // end of the chain reached
                    if (Operators.CompareString(masterControl.MasterKeyValue, "", false) > 0)
                    {
                        SqlSearch += masterControl.MasterKeyValue;
                        ret = true;
                        break;
                    }

                    // Without a key, step one level up: the master's own master field and table
                    // become the next subquery's column and table, and its master name the next
                    // link.
                    DetailFieldName = masterControl.MasterFieldName;
                    mTable = masterControl.MasterTable;
                    mMasterControlName = masterControl.MasterControlName;
                }

                if (ret)
                {
                    // One closing parenthesis ends the outer IN and RightPart ends each nested
                    // one.
                    result += SqlSearch + ")" + RightPart;
                }
            }

            return result;
        }

        /// <summary>
        /// Grid cells show the display text, so grid rendering can also trigger the lazy refresh.
        /// </summary>
        public override string GridValue
        {
            get
            {
                var result = default(string);
                result = TextValue;
                return result;
            }
        }

        /// <summary>
        /// Current key as a string; empty means no selection, and the literals IS NULL, NULL and IS
        /// NOT NULL stand for the special filter and global-update entries.
        /// </summary>
        private string mValue;

        /// <summary>
        /// Desktop popup list, created on the first ShowList call and reused afterwards.
        /// </summary>
        private ComboBoxList mListForm;

        /// <summary>
        /// Cache from key to display text, filled by LoadBuffer and GetDisplayValue and emptied
        /// once it holds more than 200 entries.
        /// </summary>
        private Hashtable mBuffer;

        /// <summary>
        /// Set once a bulk prefetch has been attempted, even when it failed; ClearBuffers and
        /// OnTBInit reset it.
        /// </summary>
        private bool mBigBufferLoaded;

        private string mMasterControlName;

        /// <summary>
        /// Modifier combination recorded by KeyDown, such as CTRL+V, read by the following KeyPress
        /// and cleared on KeyUp.
        /// </summary>
        private string mControlKey;

        /// <summary>
        /// Prefetches key/display pairs in one query: only once, only with UseBuffer on, only while
        /// the cache is empty, only when the dialog holds at least 10 records, and not at all
        /// without connection tools. At most 199 pairs are stored.
        /// </summary>
        private void LoadBuffer()
        {
            if (mBigBufferLoaded)
                return; // just load once
            if (!UseBuffer)
                return;
            if (mBuffer.Count > 0)
                return;                   // don't load at all if there are any entires in the buffers -> much faster loading of dialog
            long Cnt = Dialog.Record.Count;
            if (Cnt < 10)
                return;                           // we want more than 10 records to do this!
            // The flag is set before the query runs, so a failed prefetch is not retried until the
            // buffers are reset.
            mBigBufferLoaded = true;
            // try to load all records from the detailTable to have
            // a beffer to minimize the load from read queries;
            string SQLStatement = "select " + MangleKeyColumn(DetailFieldName) + "," + MangleDisplayColumn(DetailList) + " from " + DetailTableSql + " f";
            // On Oracle, ROWNUM<200 caps the query at 199 rows; other databases rely on the loop
            // limit below.
            if (Operators.CompareString(((Autodesk.Map.IM.Data.Provider.Connection)Dialog.Connection).Identifier.DatabaseType, "Oracle", false) == 0)
            {
                SQLStatement += " WHERE ROWNUM<200";
            }

            if (ComboBoxConnectionTools is not null)
            {
                try
                {
                    var RR = new Autodesk.Map.IM.Data.Tools.RecordReader(ComboBoxConnectionTools.Connection);
                    RR.Open(SQLStatement);
                    int mCnt = 0;
                    string Val, Txt;
                    while (RR.Read())
                    {
                        mCnt += 1;
                        // The 200th row breaks out before being stored, so at most 199 entries are
                        // added.
                        if (mCnt > 199)
                            break;                   // make sure we do not load 10.000 of records into the buffer
                        // Key in column 0 and display text in column 1, matching the SELECT order.
                        Val = RR.StrValue(0);
                        Txt = RR.StrValue(1);
                        // For a duplicate key the first display text read is kept.
                        if (!mBuffer.ContainsKey(Val))
                        {
                            mBuffer.Add((object)Val, (object)Txt);
                        }
                    }

                    RR.Close();
                }
                catch (System.Exception ex)
                {
                    // Any failure is swallowed; rows already cached stay in the buffer.
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Reverse lookup: returns the key of the first detail row whose display column equals the
        /// given text, or the text itself when no row matches. It queries each time and neither
        /// reads nor fills the cache.
        /// </summary>
        public string ConvertDisplayValueToValue(string displayValue)
        {
            var SQLStatement = "";
            string keyValue;
            keyValue = "";
            SQLStatement = "select " + MangleDisplayColumn(DetailList) + "," + MangleKeyColumn(DetailFieldName) + " from " + DetailTableSql + " f WHERE " + MangleDisplayColumn(DetailList) + "='" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(displayValue) + "'";
            var RR = new Autodesk.Map.IM.Data.Tools.RecordReader(ComboBoxConnectionTools.Connection);
            RR.Open(SQLStatement);
            if (RR.Read())
            {
                keyValue = RR.StrValue(1);
            }
            else
            {
                keyValue = displayValue;
            }

            RR.Close();
            return keyValue;
        }

        /// <summary>
        /// Same lookup as GetDisplayValue, cache included.
        /// </summary>
        public string ConvertValueToDisplayValue(string value)
        {
            return GetDisplayValue(value);
        }

        /// <summary>
        /// Returns the display text for a key. The empty string and the literals IS NULL, NULL and
        /// IS NOT NULL come back unchanged without a query; other keys are served from mBuffer or
        /// looked up with one query and then cached. A missing connection or a failed query gives
        /// the text #Error#, which is not cached.
        /// </summary>
        internal string GetDisplayValue(string key)
        {
            string result;
            string v = key;
            if (Operators.CompareString(v, "", false) != 0)
            {
                if (Operators.CompareString(v, "IS NULL", false) != 0)
                {
                    if (Operators.CompareString(v, "NULL", false) != 0)
                    {
                        if (Operators.CompareString(v, "IS NOT NULL", false) != 0)
                        {
                            if (mBuffer.ContainsKey(key))
                            {
                                result = Conversions.ToString(mBuffer[key]);
                            }
                            else
                            {
                                string SQLStatement;
                                // For a multi-table source the WHERE uses the mangled key name,
                                // the same name MangleKeyColumn gives in SELECT lists.
                                string column = DetailFieldName;
                                if (IsMultiTable)
                                {
                                    column = Autodesk.Map.IM.Forms.DialogControls.Helper.SqlHelper.MangleKeyColumn(DetailFieldName);
                                }

                                SQLStatement = "select " + MangleDisplayColumn(DetailList) + " from " + DetailTableSql + " f WHERE " + column + "=";
                                // Quoting follows the bound column's type: text, blob and date
                                // types are always quoted, other types are written as a number
                                // when the key is numeric. For a Long column keyed on ID, key 12
                                // gives f WHERE ID=12, while key A7 gives f WHERE ID='A7'.
                                switch (ColumnDefinition.Type)
                                {
                                    case Autodesk.Map.IM.Data.DataType.Char:
                                    case Autodesk.Map.IM.Data.DataType.Varchar2:
                                    case Autodesk.Map.IM.Data.DataType.Blob:
                                    case Autodesk.Map.IM.Data.DataType.Date:
                                    case Autodesk.Map.IM.Data.DataType.LongVarChar:
                                    case Autodesk.Map.IM.Data.DataType.DateTime:
                                        {
                                            SQLStatement = SQLStatement + "'" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(key) + "'";
                                            break;
                                        }

                                    default:
                                        {
                                            if (Information.IsNumeric(key))
                                            {
                                                SQLStatement += ToSqlNumber(key);
                                            }
                                            else
                                            {
                                                SQLStatement = SQLStatement + "'" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(key) + "'";
                                            }

                                            break;
                                        }
                                }

                                // DetailFilter restricts the lookup only for a box without a
                                // master control.
                                if (Operators.CompareString(mMasterControlName, "", false) == 0)
                                {
                                    if (Operators.CompareString(DetailFilter, "", false) > 0)
                                    {
                                        SQLStatement = SQLStatement + " AND (" + MangleWhere(DetailFilter) + ")";
                                    }
                                }

                                if (ComboBoxConnectionTools is null)
                                {
                                    result = "#Error#";
                                }
                                else
                                {
                                    try
                                    {
                                        result = ComboBoxConnectionTools.StrValue(SQLStatement);
                                        // A cache already holding more than 200 entries is emptied
                                        // before this entry is added, so it never exceeds 201
                                        // entries.
                                        if (mBuffer.Count > 200)
                                        {
                                            mBuffer.Clear();
                                        }

                                        // The key was just checked as absent, so Add does not meet
                                        // a duplicate here.
                                        mBuffer.Add(key, result);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        ProjectData.SetProjectError(ex);
                                        result = "#Error#";
                                        ProjectData.ClearProjectError();
                                    }
                                }
                            }
                        }
                        else
                        {
                            result = "IS NOT NULL";
                        }
                    }
                    else
                    {
                        result = "NULL";
                    }
                }
                else
                {
                    result = "IS NULL";
                }
            }
            else
            {
                result = "";
            }

            return result;
        }

        /// <summary>
        /// Normalises a numeric string into SQL number text: it passes through double and is
        /// written in round-trip format with the invariant culture, so the decimal separator is
        /// always a period; the string 12 becomes 12.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            return Conversions.ToDouble(value).ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Handles typed characters; for a locked box nothing happens except in Filter mode.
        /// KeyDown fires before KeyPress, so mControlKey already describes the modifiers of this
        /// keystroke.
        /// </summary>
        private void ctl_TextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (!(IsLocked & this.Dialog.Mode != DialogMode.Filter))
            {
                if (Operators.CompareString(mControlKey, "", false) == 0)
                {
                    switch (e.KeyChar)
                    {
                        // Tab and Enter move focus to the next control instead of being typed.
                        case '\t':
                        case '\r':
                            {
                                e.Handled = true;
                                ActivateNextControl();
                                break;
                            }
                        // Escape is swallowed.
                        case (char)27:
                            {
                                e.Handled = true;
                                break;
                            }

                        // Any other character opens the list with that character as its starting
                        // text.
                        default:
                            {
                                ShowList(Conversions.ToString(e.KeyChar));
                                break;
                            }
                    }
                }
                else
                {
                    // With a modifier held, only Ctrl+V pastes and Ctrl+C copies; the recorded
                    // combination is consumed either way.
                    string v = mControlKey;
                    if (Operators.CompareString(v, "CTRL+V", false) != 0)
                    {
                        if (Operators.CompareString(v, "CTRL+C", false) == 0)
                        {
                            CopyValue();
                        }
                    }
                    else
                    {
                        PasteValue();
                    }

                    mControlKey = "";
                }

                // The character never reaches the text box, so its text changes only through
                // TextValue.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Copies the display text, not the key.
        /// </summary>
        public override void CopyValue()
        {
            System.Windows.Forms.Clipboard.SetDataObject(DisplayValue);
        }

        /// <summary>
        /// Clears the modifier combination once the key is released.
        /// </summary>
        private void ctl_TextBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            e.Handled = true;
            mControlKey = "";
        }

        /// <summary>
        /// Records CTRL+key or SHIFT+key for the following KeyPress, with Ctrl taking precedence
        /// when both are held; the framework's default key handling still runs before the event is
        /// marked handled.
        /// </summary>
        private void ctl_TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control)
            {
                mControlKey = "CTRL+" + e.KeyCode.ToString();
            }
            else if (e.Shift)
            {
                mControlKey = "SHIFT+" + e.KeyCode.ToString();
            }
            else
            {
                mControlKey = "";
            }

            DefaultKeyDownHandler(sender, e);
            e.Handled = true;
        }

        /// <summary>
        /// Clicking the text box makes this the dialog's active control.
        /// </summary>
        private void ctl_TextBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.Dialog.Controls.ActiveControl = this;
        }

        /// <summary>
        /// Pressing the drop-down button also makes this the active control, before its Click opens
        /// the list.
        /// </summary>
        private void mButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.Dialog.Controls.ActiveControl = this;
        }

        /// <summary>
        /// Empties the caches so the list and the display text are read fresh, activates the
        /// control and opens the list with no starting text.
        /// </summary>
        private void ctl_Button_Click(object sender, EventArgs e)
        {
            ClearBuffers();
            this.Dialog.Controls.ActiveControl = this;

            // set focus to combo box main control (for step by step focus events (=> master box))
            mTextBox.Focus();

            ShowList("");
        }

        /// <summary>
        /// Positions and opens the reusable popup at the container's top-left on screen, or shifted
        /// up when 200 pixels below that point would pass the primary screen's working-area height.
        /// </summary>
        private void ShowList(string Key)
        {
            if (mListForm is null)
                mListForm = new ComboBoxList();
            {
                var listForm = mListForm;
                // Screen position of the container's top-left corner, which anchors the popup.
                var P = ((System.Windows.Forms.Control)Container).PointToScreen(new System.Drawing.Point(0, 0));

                // Drop up the list form, if needed
                if (P.Y + 200 > System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height)
                {
                    P.Y = P.Y - 200 + Height;
                    // Example: top at 900, working height 1040, control height 20: 1100 exceeds
                    // 1040, so the popup starts at 720 and its text box is docked to the bottom,
                    // next to the control.
                    listForm.ctl_TextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
                }
                else
                {
                    listForm.ctl_TextBox.Dock = System.Windows.Forms.DockStyle.Top;
                }

                listForm.Left = P.X;
                listForm.Top = P.Y;
                // In the grid the popup takes the column width, otherwise the control width.
                if (this.Dialog.GridMode)
                {
                    listForm.Width = ColWidth;
                }
                else
                {
                    listForm.Width = Width;
                }

                listForm.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
                listForm.ctl_TextBox.Height = Height;
                listForm.ButtonDropDown.Size = mButton.Size;
                listForm.Show();
                // Init receives this box and the starting text; it runs after Show, and the
                // position and width are set again after it.
                listForm.Init(this, Key);

                // Need to do this again for some reason...
                listForm.Left = P.X;
                listForm.Top = P.Y;
                if (this.Dialog.GridMode)
                {
                    listForm.Width = ColWidth;
                }
                else
                {
                    listForm.Width = Width;
                }
            }
        }

        /// <summary>
        /// Opens the detail record in its own dialog. Nothing happens when double-click is off,
        /// when the display shows #Error#, or when DetailDocument names a document that is not
        /// open.
        /// </summary>
        private void ctl_TextBox_DoubleClick(object sender, EventArgs e)
        {
            if (AllowDoubleClick) // double click can be disabled
            {
                if (Operators.CompareString(DisplayValue, "#Error#", false) != 0)
                {
                    Document connD;
                    if (Operators.CompareString(DetailDocument, "", false) == 0)
                    {
                        connD = this.Dialog.Document;
                    }
                    else if (this.Dialog.ApplicationObject.Documents.Contains(DetailDocument))
                    {
                        connD = this.Dialog.ApplicationObject.Documents[DetailDocument];
                    }
                    else
                    {
                        return;
                    }

                    string where;
                    // An empty key gives an empty condition; a numeric key for a Long column is
                    // written unquoted, anything else quoted.
                    if (Operators.CompareString(Value, "", false) == 0)
                    {
                        where = "";
                    }
                    else if (ColumnDefinition.Type == Autodesk.Map.IM.Data.DataType.Long && Information.IsNumeric(Value))
                    {
                        where = DetailFieldName + "=" + ToSqlNumber(Value);
                    }
                    else
                    {
                        where = DetailFieldName + "='" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(Value) + "'";
                    }

                    // For a multi-table source only a non-empty FID key opens a dialog, by FID;
                    // any other multi-table case does nothing.
                    if (IsMultiTable)
                    {
                        // if we have a FID as value, then we usually have a MultiTable-Filter.
                        // Since we don't want any filters in the following dialog, we need to perform something like OpenRecord
                        // by setting up the recordset in the target dialog to a certain FID.
                        if (Operators.CompareString(Value, "", false) > 0)
                        {
                            // Conversion.Val reads the leading number of the key, which is rounded
                            // to a long FID.
                            if (Operators.CompareString(DetailFieldName, "FID", false) == 0)
                            {
                                // we need to get the FID
                                long FID = (long)System.Math.Round(Conversion.Val(Value));
                                // now we show the dialog for that FID
                                connD.OpenDialog(FID);
                                // and do NOT show the TableDialog - therefore exit here
                                return;
                            }
                        }
                    }
                    else
                    {
                        // For a single table the dialog opens on DetailTableSql with the key
                        // condition.
                        connD.OpenDialog(DetailTableSql, where);
                    }
                }
            }
        }

        /// <summary>
        /// Document that owns the lookup connection; callers fall back to the dialog's document
        /// when this is null.
        /// </summary>
        public Document ComboBoxDocument
        {
            get
            {
                var result = this.Application.Documents.GetItemByConnection(ComboBoxConnectionTools.Connection);
                return result;
            }
        }

        /// <summary>
        /// Lookup connection helper: the dialog's own when DetailDocument is empty, otherwise the
        /// helper connection for that document. The result is cached and fetched again only when
        /// DetailDocument differs from the document it came from; it may be null, which
        /// GetDisplayValue, LoadBuffer and OnTBRender test for.
        /// </summary>
        [CanBeNull]
        public ConnectionTools ComboBoxConnectionTools
        {
            get
            {
                if (mComboBoxConnectionTools is null)
                {
                    if (Operators.CompareString(DetailDocument, "", false) == 0)
                    {
                        mComboBoxConnectionTools = this.Dialog.ConnectionTools;
                        mComboBoxConnectionToolsDocument = "";
                    }
                    else
                    {
                        mComboBoxConnectionToolsDocument = DetailDocument;
                        mComboBoxConnectionTools = this.Dialog.ApplicationObject.GetHelperConnection(DetailDocument);
                    }
                }

                // Picks up DetailDocument changes after the first fetch.
                if (Operators.CompareString(mComboBoxConnectionToolsDocument, DetailDocument, false) != 0)
                {
                    mComboBoxConnectionToolsDocument = DetailDocument;
                    mComboBoxConnectionTools = this.Dialog.ApplicationObject.GetHelperConnection(DetailDocument);
                }

                var result = mComboBoxConnectionTools;
                return result;
            }
        }

        /// <summary>
        /// Takes the key from a related dialog: for each table named by DetailTable, the first
        /// visible dialog of that name that has a record supplies the value of its control named
        /// DetailFieldName. If none has a record, every named dialog is shown instead. Nothing
        /// happens when the box is locked or this dialog has no record.
        /// </summary>
        public void GetRelatedValue()
        {
            var Onlies = new ArrayList();
            Dialog D;
            if (!this.IsLocked & this.Dialog.Mode != DialogMode.NoRecord)
            {
                string h;
                // A brace list loses its first and last characters and is split on commas: {A,B}
                // gives A and B.
                if (Operators.CompareString(Strings.Left(this.DetailTable, 1), "{", false) == 0)
                {
                    string s = Strings.Mid(this.DetailTable, 2);
                    string[] sp = Strings.Split(Strings.Left(s, Strings.Len(s) - 1), ",", -1, CompareMethod.Binary);
                    int index;
                    var loopTo = sp.Length - 1;
                    for (index = 0; index <= loopTo; index++)
                    {
                        h = sp[index];
                        Onlies.Add(h);
                    }
                }
                else
                {
                    Onlies.Add(this.DetailTable);
                }

                foreach (string currentH in Onlies)
                {
                    h = currentH;
                    // Dialogs are looked up by table name.
                    D = this.Dialog.Document.Dialogs.Item(h);
                    if (D.Visible)
                    {
                        if (D.Mode != DialogMode.NoRecord)
                        {
                            string Val = D.Controls.Item(this.DetailFieldName).Value;
                            if (this.Dialog.Mode == DialogMode.View)
                            {
                                // Leaving View for the dialog's default mode lets the new value be
                                // written.
                                this.Dialog.Mode = (DialogMode)this.Dialog.DefaultMode;
                            }

                            this.Value = Val;
                            return;
                        }
                    }
                }

                foreach (string currentH1 in Onlies)
                {
                    h = currentH1;
                    D = this.Dialog.Document.Dialogs.Item(h);
                    D.Show();
                }
            }
        }

        /// <summary>
        /// Refreshes a stale value first; desktop exports use the base implementation, web exports
        /// the display text.
        /// </summary>
        public override string ExcelExportValue
        {
            get
            {
                var result = "";
                RefreshValue();
                if (IsDesktop)
                {
                    result = base.ExcelExportValue;
                }
                else
                {
                    result = DisplayValue;
                }

                return result;
            }
        }

        /// <summary>
        /// Creates each optional button on first need as a child of the text box, docked right and
        /// sent to the back, and only toggles visibility on later calls; a button whose flag is off
        /// is hidden.
        /// </summary>
        private void InitButtons()
        {
            if (this.FidButton)
            {
                if (mButtonFid is null)
                {
                    mButtonFid = new System.Windows.Forms.Button();
                    mButtonFid.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonFid.Text = "";
                    mTextBox.Controls.Add(mButtonFid);
                    mButtonFid.SendToBack();
                    mButtonFid.Dock = System.Windows.Forms.DockStyle.Right;
                    mButtonFid.BackColor = System.Drawing.SystemColors.Control;
                    mButtonFid.ForeColor = System.Drawing.SystemColors.ControlText;
                    mButtonFid.Cursor = System.Windows.Forms.Cursors.Arrow;
                    // The icon is set unless the running product is Product.Mal; the button then
                    // stays blank.
                    if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Mal)
                    {
                        mButtonFid.Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgFid;
                    }

                    mButtonFid.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                }
                else
                {
                    mButtonFid.Visible = true;
                }
            }
            else if (mButtonFid is not null)
            {
                mButtonFid.Visible = false;
            }

            if (this.HighlightButton)
            {
                if (mButtonHighlight is null)
                {
                    mButtonHighlight = new System.Windows.Forms.Button();
                    mButtonHighlight.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                    mButtonHighlight.Text = "";
                    mTextBox.Controls.Add(mButtonHighlight);
                    mButtonHighlight.SendToBack();
                    mButtonHighlight.Dock = System.Windows.Forms.DockStyle.Right;
                    mButtonHighlight.BackColor = System.Drawing.SystemColors.Control;
                    mButtonHighlight.ForeColor = System.Drawing.SystemColors.ControlText;
                    mButtonHighlight.Cursor = System.Windows.Forms.Cursors.Arrow;
                    if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Mal)
                    {
                        mButtonHighlight.Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgHighlight;
                    }

                    mButtonHighlight.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                }
                else
                {
                    mButtonHighlight.Visible = true;
                }
            }
            else if (mButtonHighlight is not null)
            {
                mButtonHighlight.Visible = false;
            }

            // BringToFront puts the drop-down button on top of the z-order, which under WinForms
            // docking places it innermost among the right-docked buttons.
            mButton.BringToFront();
        }

        /// <summary>
        /// Hands the FID pick to the application's interaction mechanism with ButtonFid_Interaction
        /// as callback.
        /// </summary>
        private void mButtonFid_Click(object sender, EventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(ButtonFid_Interaction));
        }

        /// <summary>
        /// Stores the FID of the first feature selected in the map as the value, but only when its
        /// feature class is one of the tables in DetailTable. It needs a connected map on the
        /// lookup document, or on the dialog's document when that is null, and moves a View dialog
        /// to its default mode first. An exception from the map or feature reads shows the
        /// action-aborted message.
        /// </summary>
        private void ButtonFid_Interaction(object sender, Autodesk.Map.IM.Forms.Events.InteractionEventArgs e)
        {
            var connD = ComboBoxDocument;
            if (connD is null)
            {
                connD = Dialog.Document;
            }

            // We need a connection directly to the map to get the selected feature in the drawing later.
            if (!connD.Map.IsConnected(false))
            {
                Dialog.ApplicationObject.MessageBox(Resources.msgNoDrawingAccessible);
                return; // that ends the routine
            }

            // Dialog not in a edit mode!
            if (this.Dialog.Mode == DialogMode.View)
            {
                this.Dialog.Mode = (DialogMode)this.Dialog.DefaultMode;
            }
            // fails if nothing is selected
            try
            {
                // An empty selection leaves the value unchanged.
                long[] fids = connD.Map.GetFeatures().FIDs;
                if (fids.Length > 0)
                {
                    var FList = new FeatureList(connD.Connection, fids, true);
                    var foundFeature = FList[0];
                    // split detail table: 
                    string detailTableString;
                    // Both forms become a comma-delimited uppercase list, {A,B} giving ,A,B, and A
                    // giving ,A, so searching for ,NAME, matches whole names only; a class named
                    // AB does not match a list holding A.
                    if (Operators.CompareString(Strings.Left(DetailTable, 1), "{", false) == 0)
                    {
                        detailTableString = DetailTable.Replace("{", ",");
                        detailTableString = detailTableString.Replace("}", ",");
                        detailTableString = detailTableString.ToUpper();
                    }
                    else
                    {
                        detailTableString = "," + DetailTable.ToUpper() + ",";
                    }

                    if (Strings.InStr(detailTableString, "," + foundFeature.FeatureClass.Name.ToUpper() + ",", CompareMethod.Binary) > 0)
                    {
                        // The whole dialog is refreshed after the value changes.
                        this.Value = foundFeature.FID.ToString();
                        this.Dialog.Refresh();
                    }
                    else
                    {
                        this.Dialog.ApplicationObject.MessageBox(Resources.msgFeatureClassNotAllowed);
                    }
                }
            }
            catch (System.Exception e0)
            {
                ProjectData.SetProjectError(e0);
                this.Dialog.ApplicationObject.MessageBox(Resources.msgActionAborted);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Highlights the feature whose FID is the current value; Conversion.Val reads the leading
        /// number, so an empty or non-numeric key gives 0 and nothing happens. Failures show the
        /// action-aborted message.
        /// </summary>
        private void mButtonHighlight_Click(object sender, EventArgs e)
        {
            if (Conversion.Val(Value) != 0d)
            {
                var fids = new long[] { (long)System.Math.Round(Conversion.Val(Value)) };
                try
                {
                    var connD = ComboBoxDocument;
                    if (connD is null)
                    {
                        connD = Dialog.Document;
                    }
                    var FList = new FeatureList(connD.Connection, fids, true);

                    connD.Map.HighlightFeatures(FList, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);
                }
                catch (System.Exception e0)
                {
                    ProjectData.SetProjectError(e0);
                    this.Dialog.ApplicationObject.MessageBox(Resources.msgActionAborted);
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Cache from lookup SQL text to the master key it returned, used by RefreshMasterControl.
        /// </summary>
        private System.Collections.Hashtable mMasterBuffer;

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebOnDblClick;

        private Autodesk.Map.IM.Forms.Events.WebEvent WebOnDblClick
        {
            get
            {
                return _WebOnDblClick;
            }

            // The web event's Execute handler moves with the field, in the same swap pattern as
            // the desktop controls.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler WebEventHandler = new Autodesk.Map.IM.Forms.Events.WebEventHandler(WebOnDblClick_Execute);
                if (_WebOnDblClick is not null)
                {
                    _WebOnDblClick.Execute -= WebEventHandler;
                }

                _WebOnDblClick = value;
                if (_WebOnDblClick is not null)
                {
                    _WebOnDblClick.Execute += WebEventHandler;
                }
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebOnOpenFormClick;

        private Autodesk.Map.IM.Forms.Events.WebEvent WebOnOpenFormClick
        {
            get
            {
                return _WebOnOpenFormClick;
            }

            // Same swap pattern, for the event that opens the web list form.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler WebEventHandler = new Autodesk.Map.IM.Forms.Events.WebEventHandler(WebOnOpenFormClick_Execute);
                if (_WebOnOpenFormClick is not null)
                {
                    _WebOnOpenFormClick.Execute -= WebEventHandler;
                }

                _WebOnOpenFormClick = value;
                if (_WebOnOpenFormClick is not null)
                {
                    _WebOnOpenFormClick.Execute += WebEventHandler;
                }
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebHighlightButton;

        private Autodesk.Map.IM.Forms.Events.WebEvent WebHighlightButton
        {
            get
            {
                return _WebHighlightButton;
            }

            // Same swap pattern, for the web highlight button.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler WebEventHandler = new Autodesk.Map.IM.Forms.Events.WebEventHandler(WebHighlightButton_Execute);
                if (_WebHighlightButton is not null)
                {
                    _WebHighlightButton.Execute -= WebEventHandler;
                }

                _WebHighlightButton = value;
                if (_WebHighlightButton is not null)
                {
                    _WebHighlightButton.Execute += WebEventHandler;
                }
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebFidButton;

        private Autodesk.Map.IM.Forms.Events.WebEvent WebFidButton
        {
            get
            {
                return _WebFidButton;
            }

            // Same swap pattern, for the web FID button.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler WebEventHandler = new Autodesk.Map.IM.Forms.Events.WebEventHandler(WebFidButton_Execute);
                if (_WebFidButton is not null)
                {
                    _WebFidButton.Execute -= WebEventHandler;
                }

                _WebFidButton = value;
                if (_WebFidButton is not null)
                {
                    _WebFidButton.Execute += WebEventHandler;
                }
            }
        }

        /// <summary>
        /// Writes the control's HTML to the response stream: outside the grid a right-aligned
        /// caption plus absolutely positioned elements, in grid mode one full-width element without
        /// caption or buttons. View and NoRecord get a read-only text input, every other mode a
        /// select list loaded from the detail source; the field is named by the control's Guid,
        /// which OnTBPreRender reads back.
        /// </summary>
        protected override void OnTBRender(Autodesk.Map.IM.Forms.Events.RenderEventArgs e)
        {
            base.OnTBRender(e);
            string plc;
            Autodesk.Map.IM.Forms.Web.Stream s;
            var w = 0;
            int wb = 30;
            s = e.Stream;

            // Shall we reset the value?
            mOldWebValue = Value;
            // The value is recorded for OnTBPreRender just above. Each extra button takes 30
            // pixels from the field: for Width 200 with both buttons the field is 140 wide, the H
            // button starts at 140 and the F button at 170, measured from the control's left.
            w = Width;
            if (this.HighlightButton)
            {
                w -= wb;
            }

            if (this.FidButton)
            {
                w -= wb;
            }

            if (!this.Dialog.GridMode)
            {
                s.Append("<p \r\n");
                // The caption paragraph ends 5 pixels before the control's left edge.
                s.Append("       style   = 'position:absolute; left:0px; top:" + (Top + e.y) + "px; width:" + (Left + e.x - 5) + "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                s.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                s.Append("</p>\r\n");
                plc = "position:absolute; left:" + (Left + e.x) + "px; top:" + (Top + e.y) + "px; width:" + w + "px; height:" + Height + "px;";
            }
            else
            {
                plc = "width:100%;";
            }

            switch (this.Dialog.Mode)
            {
                // Read-only input: double-click fires the web double-click event, and the
                // background marks NoRecord, locked or warning states, tested in that order.
                case DialogMode.View:
                case DialogMode.NoRecord:
                    {
                        s.Append("<input type    = \"text\" \r\n");
                        s.Append("       ondblclick=\"Fire('" + WebOnDblClick.Guid + "');\"\r\n");
                        s.Append(" readonly = \"readonly\" \r\n");
                        s.Append("       style   = '" + plc + " font-family:arial; font-size:xx-small;z-index:1000;");
                        if (this.Dialog.Mode == DialogMode.NoRecord)
                        {
                            s.Append("background: #d4d0c8;");
                        }
                        else if (IsLocked)
                        {
                            s.Append("background:buttonface;");
                        }
                        else if (Operators.CompareString(WarningText, "", false) > 0)
                        {
                            s.Append(" background:#FF8C00;");
                        }

                        s.Append("'\r\n");
                        s.Append("       name    = '" + Guid + "'\r\n");
                        s.Append("       value   = '" + Forms.Tools.ToHtml(DisplayValue) + "'\r\n");
                        if (Operators.CompareString(WebToolTipText, "", false) > 0)
                        {
                            s.AppendLine("   title='" + WebToolTipText + "'");
                        }

                        // Internet Explorer passes client coordinates to the context menu script,
                        // other browsers page coordinates.
                        if (this.Application.Web.Browser == Autodesk.Map.IM.Forms.BrowserType.InternetExplorer)
                        {
                            s.Append("       onmousedown=\"mnu_" + ContextMenu.Guid + "_Show(this,event,event.button,event.clientX,event.clientY);\"\r\n");
                        }
                        else
                        {
                            s.Append("       onmousedown=\"mnu_" + ContextMenu.Guid + "_Show(this,event,event.button,event.pageX,event.pageY);\"\r\n");
                        }

                        if (Operators.CompareString(NextControl, "", false) > 0)
                        {
                            s.AppendLine(" onkeydown=\"" + NextControlCodeWeb + "\"");
                        }

                        s.Append("/>\r\n");
                        break;
                    }

                // Select list for the editing modes; its background reflects mode, lock and
                // mandatory state.
                default:
                    {
                        string neResult;
                        bool wasSelected;
                        string V_Value;
                        string V_Key;
                        string sql;
                        V_Value = DisplayValue;
                        V_Key = Value;
                        s.Append("<select name='" + Guid + "'\r\n");
                        s.Append("       size=1\r\n");
                        s.Append("       style   = '" + plc + " font-family:arial; font-size:xx-small;z-index:1000;\r\n");
                        switch (this.Dialog.Mode)
                        {
                            case DialogMode.Edit:
                            case DialogMode.AddNew:
                                {
                                    if (IsLocked)
                                    {
                                        s.Append("background:buttonface;");
                                    }
                                    else if (IsMandatory)
                                    {
                                        s.Append(" background:LightCoral;");
                                    }
                                    else
                                    {
                                        s.Append(" background: #ffff66;");
                                    }

                                    break;
                                }

                            case DialogMode.Filter:
                                {
                                    s.Append(" background: #99ff00;");
                                    break;
                                }

                            case DialogMode.GlobalUpdate:
                                {
                                    if (IsLocked)
                                    {
                                        s.Append("background:buttonface;");
                                    }
                                    else
                                    {
                                        s.Append(" background: #ffccff;");
                                    }

                                    break;
                                }

                            case DialogMode.NoRecord:
                                {
                                    s.Append(" background: #d4d0c8;");
                                    break;
                                }

                            case DialogMode.View:
                                {
                                    if (IsLocked)
                                    {
                                        s.Append("background:buttonface;"); // colorize locked control only in view mode
                                    }
                                    break;
                                }

                            case DialogMode.ReferenceRecord:
                                {
                                    if (IsLocked)
                                    {
                                        s.Append(" background:buttonface;");
                                    }
                                    else
                                    {
                                        s.Append(" background:LightCyan;");
                                    }

                                    break;
                                }
                        }

                        s.Append("'\r\n");
                        // Choosing the !MORE! entry resets the list to its first entry and fires
                        // the event that opens the web list form.
                        s.Append(" onchange = \"if (this.value=='!MORE!'){this.selectedIndex=0;Fire('" + WebOnOpenFormClick.Guid + "');};\"");
                        if (this.Application.Web.Browser == Autodesk.Map.IM.Forms.BrowserType.InternetExplorer)
                        {
                            s.Append("       onmousedown=\"mnu_" + ContextMenu.Guid + "_Show(this,event,event.button,event.clientX,event.clientY);\"\r\n");
                        }
                        else
                        {
                            s.Append("       onmousedown=\"mnu_" + ContextMenu.Guid + "_Show(this,event,event.button,event.pageX,event.pageY);\"\r\n");
                        }

                        if (Operators.CompareString(NextControl, "", false) > 0)
                        {
                            s.AppendLine(" onkeydown=\"" + NextControlCodeWeb + "\"");
                        }

                        s.Append(">\r\n");
                        // wasSelected records whether a fixed entry already matches the current
                        // key, so the key is added separately only when none did.
                        wasSelected = false;
                        if (Operators.CompareString(V_Key, "", false) == 0)
                        {
                            neResult = "selected";
                        }
                        else
                        {
                            neResult = "";
                        }

                        if (Operators.CompareString(neResult, "", false) > 0)
                        {
                            wasSelected = true;
                        }

                        // Fixed entries: Filter mode offers empty, IS NULL and IS NOT NULL;
                        // GlobalUpdate offers empty and NULL; other modes an empty entry. A locked
                        // box gets no empty or NULL entry outside Filter mode.
                        switch (this.Dialog.Mode)
                        {
                            case DialogMode.Filter:
                                {
                                    s.Append("<option " + neResult + " value=''>\r\n");

                                    // Now also option of "Is Null" etc
                                    if (Operators.CompareString(V_Key, "IS NULL", false) == 0)
                                    {
                                        neResult = "selected";
                                    }
                                    else
                                    {
                                        neResult = "";
                                    }

                                    if (Operators.CompareString(neResult, "", false) > 0)
                                    {
                                        wasSelected = true;
                                    }

                                    s.Append("<option " + neResult + " value='IS NULL'>Is Null\r\n");
                                    if (Operators.CompareString(V_Key, "IS NOT NULL", false) == 0)
                                    {
                                        neResult = "selected";
                                    }
                                    else
                                    {
                                        neResult = "";
                                    }

                                    if (Operators.CompareString(neResult, "", false) > 0)
                                    {
                                        wasSelected = true;
                                    }

                                    s.Append("<option " + neResult + " value='IS NOT NULL'>Is Not Null\r\n");
                                    break;
                                }

                            case DialogMode.GlobalUpdate:
                                {
                                    if (!IsLocked)
                                    {
                                        s.Append("<option " + neResult + " value=''>\r\n");
                                    }

                                    // Now also option of NULL and NOT NULL
                                    if (Operators.CompareString(V_Key, "NULL", false) == 0)
                                    {
                                        neResult = "selected";
                                    }
                                    else
                                    {
                                        neResult = "";
                                    }

                                    if (Operators.CompareString(neResult, "", false) > 0)
                                    {
                                        wasSelected = true;
                                    }

                                    if (!IsLocked)
                                    {
                                        s.Append("<option " + neResult + " value='NULL'>Null\r\n");
                                    }

                                    break;
                                }

                            default:
                                {
                                    if (!IsLocked)
                                    {
                                        s.Append("<option " + neResult + " value=''>\r\n");
                                    }

                                    break;
                                }
                        }

                        // When no fixed entry matched, the current key is written as the selected
                        // option with its display text, so it shows even if the loaded rows lack
                        // it; a loaded row with the same key then appears a second time.
                        if (!wasSelected)
                        {
                            s.Append("<option selected value='" + HttpUtility.HtmlAttributeEncode(V_Key) + "'>" + Forms.Tools.ToHtml(V_Value) + "\r\n");
                        }

                        // A locked box in Edit or AddNew shows only the current value, and nothing
                        // is loaded without connection tools.
                        bool load = true;
                        switch (this.Dialog.Mode)
                        {
                            case DialogMode.Edit:
                            case DialogMode.AddNew:
                            case DialogMode.View:
                                {
                                    if (IsLocked)
                                    {
                                        load = false;
                                    }

                                    break;
                                }
                        }

                        if (ComboBoxConnectionTools is null)
                            load = false;
                        if (load)
                        {
                            var RR = new Autodesk.Map.IM.Data.Tools.RecordReader(ComboBoxConnectionTools.Connection);
                            // On Oracle, ROWNUM<502 fetches at most 501 rows; elsewhere the
                            // always-true (1=1) gives the AND clauses a WHERE to join.
                            sql = "select " + MangleKeyColumn(DetailFieldName) + "," + MangleDisplayColumn(DetailList) + " from " + DetailTableSql + " f";
                            if (Operators.CompareString(((Autodesk.Map.IM.Data.Provider.Connection)Dialog.Connection).Identifier.DatabaseType, "Oracle", false) == 0)
                            {
                                sql += " WHERE rownum<502";
                            }
                            else
                            {
                                sql += " WHERE (1=1)";
                            }

                            if (Operators.CompareString(DetailFilter, "", false) > 0)
                            {
                                sql = sql + " AND (" + MangleWhere(DetailFilter) + ")";
                            }

                            if (Operators.CompareString(DetailOrderBy, "", false) > 0)
                            {
                                sql = sql + " ORDER BY " + MangleOrderBy(DetailOrderBy);
                            }

                            try
                            {
                                RR.Open(sql);
                                var vCnt = 0;
                                while (RR.Read())
                                {
                                    vCnt += 1;
                                    // The 501st row is not shown; a ...more... entry with value
                                    // !MORE! takes its place.
                                    if (vCnt > 500)
                                    {
                                        s.Append("<option value='!MORE!'>...more...\r\n");
                                        break;
                                    }

                                    V_Key = RR.StrValue(0);
                                    V_Value = RR.StrValue(1);
                                    s.Append("<option value='" + HttpUtility.HtmlAttributeEncode(V_Key) + "'>" + Forms.Tools.ToHtml(V_Value) + "\r\n");
                                }

                                RR.Close();
                            }
                            catch (System.Exception ex)
                            {
                                // A failed query adds a single ERROR option with value 0 after any
                                // rows already written.
                                ProjectData.SetProjectError(ex);
                                s.Append("<option value='0'>ERROR\r\n");
                                ProjectData.ClearProjectError();
                            }
                        }

                        s.Append("</select>\r\n");
                        break;
                    }
            }

            // Extra buttons appear only outside the grid, right after the shortened field, and
            // each fires its web event by Guid.
            if (!this.Dialog.GridMode)
            {
                if (HighlightButton)
                {
                    plc = "position:absolute; left:" + (Left + e.x + w) + "px; top:" + (Top + e.y) + "px; width:" + wb + "px; height:" + Height + "px;";
                    s.Append("<input type    = 'button' \r\n");
                    s.Append("     style   = '" + plc + "'\r\n");
                    s.Append("       name    = '" + WebHighlightButton.Guid + "'\r\n");
                    s.Append("       value   = 'H'\r\n");
                    s.Append("       onclick = \"javascript:Fire('" + WebHighlightButton.Guid + "')\"\r\n");
                    s.Append(">\r\n");
                }

                if (FidButton)
                {
                    // The F button moves one button width further right when the H button is
                    // present.
                    if (HighlightButton)
                    {
                        plc = "position:absolute; left:" + (Left + e.x + w + wb) + "px; top:" + (Top + e.y) + "px; width:" + wb + "px; height:" + Height + "px;";
                    }
                    else
                    {
                        plc = "position:absolute; left:" + (Left + e.x + w) + "px; top:" + (Top + e.y) + "px; width:" + wb + "px; height:" + Height + "px;";
                    }

                    s.Append("<input type    = 'button' \r\n");
                    s.Append("     style   = '" + plc + "'\r\n");
                    s.Append("       name    = '" + WebFidButton.Guid + "'\r\n");
                    s.Append("       value   = 'F'\r\n");
                    s.Append("       onclick = \"javascript:Fire('" + WebFidButton.Guid + "')\"\r\n");
                    s.Append(">\r\n");
                }
            }
        }

        /// <summary>
        /// Applies the value posted from the rendered field before the next render, except in
        /// NoRecord and View, where the field is a read-only input. A missing post counts as the
        /// empty string, and only a value differing from the one recorded at render goes through
        /// the Value setter with its master and display lookups.
        /// </summary>
        protected override void OnTBPreRender(Autodesk.Map.IM.Forms.Events.PreRenderEventArgs e)
        {
            base.OnTBPreRender(e);
            if (this.Dialog.Mode != DialogMode.NoRecord)
            {
                if (this.Dialog.Mode != DialogMode.View)
                {
                    var postedValue = e.Page.get_Form(Guid) ?? "";
                    if (Operators.CompareString(postedValue, mOldWebValue, false) != 0)
                    {
                        mOldWebValue = postedValue;
                        Value = postedValue;
                    }
                }
            }
        }

        /// <summary>
        /// The web double-click reuses the desktop handler, which does not read its arguments.
        /// </summary>
        private void WebOnDblClick_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            ctl_TextBox_DoubleClick(null, null);
        }

        /// <summary>
        /// Opens the web list form for this box when the !MORE! entry is chosen.
        /// </summary>
        private void WebOnOpenFormClick_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            var ctlForm = new ComboBoxListWeb(this.Application);
            ctlForm.Init(this);
        }

        /// <summary>
        /// Same FID pick as the desktop button.
        /// </summary>
        private void WebFidButton_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            this.Application.Interaction(new Autodesk.Map.IM.Forms.Events.InteractionEventHandler(ButtonFid_Interaction));
        }

        /// <summary>
        /// Same highlight as the desktop button.
        /// </summary>
        private void WebHighlightButton_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            mButtonHighlight_Click(this, null);
        }

        /// <summary>
        /// Name of the master box; setting it forgets the resolved MasterBox so the next
        /// RefreshMasterControl looks up the new name.
        /// </summary>
        internal string MasterControlName
        {
            get
            {
                var result = mMasterControlName;
                return result;
            }

            set
            {
                mMasterControlName = value;
                mMasterControl = null;
            }
        }

        /// <summary>
        /// Resolved master box, looked up lazily from the dialog's controls.
        /// </summary>
        private MasterBox mMasterControl;

        private bool mWasCleared;

        private int mRefreshCount;

        /// <summary>
        /// Pushes the master key for the current value to the master box, only with a master name
        /// and only in Edit, AddNew or View. It selects the master's DetailFieldName from the
        /// detail source for the row whose DetailFieldName equals the key: key 7, DetailFieldName
        /// ID and master column REGION_ID give select REGION_ID from the source f where ID=7.
        /// Results are cached by SQL text; errors appear in a message box and leave the master
        /// unchanged.
        /// </summary>
        private void RefreshMasterControl()
        {
            // no caching of master->detail connection
            if (Operators.CompareString(MasterControlName, "", false) == 0)
                return;

            switch (this.Dialog.Mode)
            {
                case DialogMode.Edit:
                case DialogMode.AddNew:
                    {
                        if (mRefreshCount > 0)
                            return;
                        break;
                    }

                case DialogMode.View:
                    {
                        break;
                    }

                default:
                    {
                        return;
                    }
            }

            if (mMasterControl is null)
            {
                mMasterControl = (MasterBox)(object)this.Dialog.Controls.Item(MasterControlName);
                // A master name not found among the dialog's controls makes this a no-op.
                if (mMasterControl is null)
                    return;
            }
            // everything else is already cleared
            string keyValue = Value ?? "";
            string MasterKeyValue;
            try
            {
                // An empty key gives an empty master key without a query.
                if (Operators.CompareString(keyValue, "", false) > 0)
                {
                    string sql = "select " + mMasterControl.DetailFieldName + " from " + DetailTableSql + " f where " + DetailFieldName + "=";
                    if (Information.IsNumeric(keyValue))
                    {
                        sql += ToSqlNumber(keyValue);
                    }
                    else
                    {
                        sql = sql + "'" + Autodesk.Map.IM.Forms.Tools.ToSQLValue(keyValue) + "'";
                    }

                    if (mMasterBuffer.ContainsKey(sql))
                    {
                        MasterKeyValue = Conversions.ToString(mMasterBuffer[sql]);
                    }
                    else
                    {
                        // The new entry is added before the size check, so the cache is emptied
                        // once it passes 200 entries, this one included.
                        MasterKeyValue = ComboBoxConnectionTools.StrValue(sql);
                        mMasterBuffer.Add(sql, MasterKeyValue);
                        if (mMasterBuffer.Count > 200)
                        {
                            mMasterBuffer.Clear();
                        }
                    }
                }
                else
                {
                    MasterKeyValue = "";
                }
            }
            catch (System.Exception e)
            {
                ProjectData.SetProjectError(e);
                this.Application.MsgBox(e.Message);
                ProjectData.ClearProjectError();
                return;
            }

            // Assigning only on change avoids rerunning the master's MasterKeyValue setter for the
            // same key.
            if (Operators.CompareString(mMasterControl.MasterKeyValue, MasterKeyValue, false) != 0)
            {
                mMasterControl.MasterKeyValue = MasterKeyValue;
            }
        }

        /// <summary>
        /// Empties key and text without any query and sets mWasCleared, which the next
        /// ControlRefresh or ReferenceRecord switch resets.
        /// </summary>
        internal void ClearValue()
        {
            mValue = "";
            TextValue = "";
            mWasCleared = true;
        }

        /// <summary>
        /// The explicit IMasterBox members forward to the internal ones.
        /// </summary>
        void Autodesk.Map.IM.Forms.Interfaces.IMasterBox.ClearValue()
        {
            ClearValue();
        }

        internal void ControlRefreshInternal()
        {
            ControlRefresh();
        }

        void Autodesk.Map.IM.Forms.Interfaces.IMasterBox.ControlRefreshInternal()
        {
            ControlRefreshInternal();
        }

        string Autodesk.Map.IM.Forms.Interfaces.IMasterBox.MasterControlName
        {
            get { return MasterControlName; }
            set { MasterControlName = value; }
        }

        /// <summary>
        /// Creates the stored definition entry for this control: a ComboBoxControl named with a new
        /// GUID is added to the dialog's definition, kept as mDataDocFormsControl, and its ID
        /// becomes this control's Id.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            var composite = new ComboBoxControl(this.Dialog.DataDocFormsDialog);
            composite.Name = System.Guid.NewGuid().ToString();
            this.Dialog.DataDocFormsDialog.Controls.Add(composite);
            mDataDocFormsControl = composite;
            Id = composite.ID;
        }

        /// <summary>
        /// Desktop-only access to the text box; DesktopCheck runs first, since the field is null in
        /// web mode.
        /// </summary>
        public System.Windows.Forms.TextBox DesktopControl
        {
            get
            {
                DesktopCheck();
                return mTextBox;
            }
        }
    }
}
