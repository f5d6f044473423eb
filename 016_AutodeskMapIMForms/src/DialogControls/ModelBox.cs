/*
 * A dialog control for choosing a model record, rendered as a Windows Forms text box with two
 * buttons on the desktop and as HTML on the web. On the desktop, typing or clicking the drop-down
 * button opens a lazily created ModelBoxList, and double-clicking or the second button opens the
 * model dialog through ModelTableManager. On the web, OnTBRender writes a select list filled from
 * the model table, and OnTBPreRender reads the posted value back into Value. The WebEvent handlers
 * then apply a chosen model or open ModelBoxListWeb. OnTBInit must run before rendering, because
 * it picks the display column that the web query and the list use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.My;
using Autodesk.Map.IM.Forms.Web;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map;
using IconNames = Autodesk.Map.IM.ImageResources.Desktop.IconNames;

namespace Autodesk.Map.IM.Forms.DialogControls
{
    /// <summary>
    /// A sealed dialog control registered under the attribute's key. Its desktop child controls
    /// exist only when IsDesktop is true at construction, so every desktop-only member checks
    /// IsDesktop before touching them.
    /// </summary>
    [DialogControl("MODELBOX", 35)]
    public sealed class ModelBox : Autodesk.Map.IM.Forms.DialogControls.Control
    {
        /// <summary>
        /// Backing field for mButton, the drop-down button. The property setter moves the Click
        /// handler whenever this field is replaced.
        /// </summary>
        private System.Windows.Forms.Button _mButton;

        private System.Windows.Forms.TextBox _mTextBox;
        private System.Windows.Forms.Button _mButtonOpenModelTable;
        /// <summary>
        /// Created on the first ShowList call and reused after that. It stays null until then,
        /// which is why Dispose checks it before disposing.
        /// </summary>
        private ModelBoxList mListForm;
        /// <summary>
        /// Set in OnTBInit to MODEL_NAME, VALUE or FID. It stays empty if the feature class has no
        /// usable model class.
        /// </summary>
        private string mModelDisplayColumnName;
        /// <summary>
        /// Holds Keys.Shift between a Shift KeyDown and the next KeyUp, so the KeyPress handler can
        /// tell Tab or Enter from Shift+Tab or Shift+Enter.
        /// </summary>
        private Keys mCombinationKey;

        /// <summary>
        /// Assigning this property moves the Click handler from the old button to the new one, so
        /// replacing the button never leaves a stale or doubled subscription.
        /// </summary>
        private System.Windows.Forms.Button mButton
        {
            get => _mButton;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = ctl_Button_Click;
                var oldButton = _mButton;
                if (oldButton != null)
                    oldButton.Click -= eventHandler;
                _mButton = value;
                var newButton = _mButton;
                if (newButton != null)
                    newButton.Click += eventHandler;
            }
        }

        /// <summary>
        /// Assigning this property unhooks the five text box handlers from the previous instance
        /// and hooks them to the new one. Because of this, setting the property is what wires
        /// keyboard and mouse input.
        /// </summary>
        private System.Windows.Forms.TextBox mTextBox
        {
            get => _mTextBox;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler doubleClickHandler = mTextBox_DoubleClick;
                KeyPressEventHandler keyPressHandler = ctl_TextBox_KeyPress;
                KeyEventHandler keyDownHandler = mTextBox_KeyDown;
                KeyEventHandler keyUpHandler = mTextBox_KeyUp;
                MouseEventHandler mouseDownHandler = ctl_TextBox_MouseDown;
                var oldTextBox = _mTextBox;
                if (oldTextBox != null)
                {
                    oldTextBox.DoubleClick -= doubleClickHandler;
                    oldTextBox.KeyPress -= keyPressHandler;
                    oldTextBox.KeyDown -= keyDownHandler;
                    oldTextBox.KeyUp -= keyUpHandler;
                    oldTextBox.MouseDown -= mouseDownHandler;
                }
                _mTextBox = value;
                var newTextBox = _mTextBox;
                if (newTextBox != null)
                {
                    newTextBox.DoubleClick += doubleClickHandler;
                    newTextBox.KeyPress += keyPressHandler;
                    newTextBox.KeyDown += keyDownHandler;
                    newTextBox.KeyUp += keyUpHandler;
                    newTextBox.MouseDown += mouseDownHandler;
                }
            }
        }

        /// <summary>
        /// Works the same way as mButton: assigning it moves the Click handler that opens the model
        /// dialog.
        /// </summary>
        private System.Windows.Forms.Button mButtonOpenModelTable
        {
            get => _mButtonOpenModelTable;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler eventHandler = mButtonOpenModelTable_Click;
                var oldButton = _mButtonOpenModelTable;
                if (oldButton != null)
                    oldButton.Click -= eventHandler;
                _mButtonOpenModelTable = value;
                var newButton = _mButtonOpenModelTable;
                if (newButton != null)
                    newButton.Click += eventHandler;
            }
        }

        /// <summary>
        /// The web events are assigned on every platform, so their setters hook the Execute
        /// handlers. Desktop controls are created only when IsDesktop is true.
        /// </summary>
        public ModelBox()
        {
            mModelDisplayColumnName = "";
            mCombinationKey = 0;
            WebOnOpenFormClick = new Autodesk.Map.IM.Forms.Events.WebEvent();
            WebOpenModelTableButton = new Autodesk.Map.IM.Forms.Events.WebEvent();
            WebComboBoxItemSelected = new Autodesk.Map.IM.Forms.Events.WebEvent();
            mOldWebValue = "";
            if (!IsDesktop)
                return;
            var resourceManager = new ResourceManager(typeof(ComboBox));
            // Assigning through the properties, not the backing fields, is what attaches the event
            // handlers.
            mButton = new System.Windows.Forms.Button();
            mTextBox = new System.Windows.Forms.TextBox();
            mButton.Image = IconAsImage.DropDown;
            // These locations and sizes are provisional. OnTBInit later docks the button inside
            // the text box and docks the text box to fill.
            mButton.Location = new Point(192, 24);
            mButton.Size = new Size(20, 40);
            mButton.TabIndex = 3;
            mTextBox.AcceptsTab = true;
            mTextBox.Location = new Point(48, 24);
            mTextBox.Multiline = true;
            mTextBox.Name = "ctl_TextBox";
            mTextBox.Size = new Size(128, 32);
            mTextBox.TabIndex = 2;
            mTextBox.WordWrap = false;
            mTextBox.TabStop = false;
            mTextBox.Text = "";
            mTextBox.Font = new Font(mTextBox.Font, FontStyle.Italic);
            // The open-model-table button is not added to Controls here. OnTBInit adds it inside
            // the text box.
            mButtonOpenModelTable = new System.Windows.Forms.Button();
            mButtonOpenModelTable.Font = new Font(mTextBox.Font, FontStyle.Regular);
            Controls.Add(mButton);
            Controls.Add(mTextBox);
        }

        /// <summary>
        /// The base is disposed first. Child controls are disposed only on the desktop, where the
        /// constructor created them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!IsDesktop)
                return;
            mButton.Dispose();
            mTextBox.Dispose();
            mButtonOpenModelTable.Dispose();
            if (mListForm == null)
                return;
            mListForm.Dispose();
        }

        /// <summary>
        /// Builds a static preview for design time: two disabled buttons docked right, each 22
        /// pixels wide after high-DPI scaling. One shows the drop-down icon and one the
        /// open-in-browser icon.
        /// </summary>
        protected override void OnTBDesignTimeInit(EventArgs e)
        {
            base.OnTBDesignTimeInit(e);
            var dropDownButton = new System.Windows.Forms.Button();
            DesignTimeControl.Controls.Add(dropDownButton);
            dropDownButton.Dock = DockStyle.Right;
            dropDownButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
            dropDownButton.BackColor = SystemColors.Control;
            dropDownButton.Image = IconAsImage.DropDown;
            dropDownButton.Enabled = false;
            var openModelTableButton = new System.Windows.Forms.Button();
            DesignTimeControl.Controls.Add(openModelTableButton);
            openModelTableButton.Dock = DockStyle.Right;
            openModelTableButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
            openModelTableButton.BackColor = SystemColors.Control;
            openModelTableButton.Enabled = false;
            openModelTableButton.Text = "";
            openModelTableButton.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(Icons.GetIcon(IconNames.OpenInBrowser).ToBitmap());
        }

        /// <summary>
        /// Turns on grid, web and caption support, so the control can render in grid mode and on
        /// web pages and can have a caption.
        /// </summary>
        protected override void OnTBInitSupport(EventArgs e)
        {
            base.OnTBInitSupport(e);
            EnableGridSupport = true;
            EnableWebSupport = true;
            EnableCaptionSupport = true;
        }

        /// <summary>
        /// On the desktop, makes the text box the main control and puts both buttons inside it,
        /// docked right. It then chooses the column used to show model records.
        /// </summary>
        protected override void OnTBInit(EventArgs e)
        {
            base.OnTBInit(e);
            if (IsDesktop)
            {
                InitMainControl(mTextBox, false);
                // The button becomes a child of the text box, so it docks inside the text box's
                // right edge instead of beside it.
                mTextBox.Controls.Add(mButton);
                mButton.Dock = DockStyle.Right;
                mTextBox.Dock = DockStyle.Fill;
                mButton.BackColor = SystemColors.Control;
                mButton.ForeColor = SystemColors.ControlText;
                mButton.Cursor = Cursors.Arrow;
                mButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                mTextBox.AcceptsTab = true;
                mTextBox.Multiline = true;
                mTextBox.TabStop = false;
                mButtonOpenModelTable.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
                mButtonOpenModelTable.Image = ControlHiPPIHelper.ReSizeImageUnderHiPPI(
                    Icons.GetIcon(IconNames.OpenInBrowser, 14).ToBitmap());
                mTextBox.Controls.Add(mButtonOpenModelTable);
                // SendToBack changes this button's z-order. WinForms uses z-order to decide which
                // of the two right-docked buttons takes the outer edge.
                mButtonOpenModelTable.SendToBack();
                mButtonOpenModelTable.Dock = DockStyle.Right;
                mButtonOpenModelTable.BackColor = SystemColors.Control;
                mButtonOpenModelTable.ForeColor = SystemColors.ControlText;
                mButtonOpenModelTable.Cursor = Cursors.Arrow;
            }

            // Each early return leaves mModelDisplayColumnName empty. That happens when there is
            // no feature class, when ModelFeatureClassID is null or not positive, or when
            // ModelFeatureClass is null.
            if (Dialog.FeatureClass == null)
                return;
            var modelFeatureClassId = Dialog.FeatureClass.ModelFeatureClassID;
            if (!modelFeatureClassId.HasValue)
                return;
            modelFeatureClassId = Dialog.FeatureClass.ModelFeatureClassID;
            if (modelFeatureClassId.Value <= 0L || Dialog.FeatureClass.ModelFeatureClass == null)
                return;
            var modelFeatureClass = Dialog.FeatureClass.ModelFeatureClass;
            // The display column is chosen in order of preference. If the model table has both
            // MODEL_NAME and VALUE, MODEL_NAME wins. With neither, the FID itself is shown.
            if (((Table)modelFeatureClass).Attributes.Contains("MODEL_NAME"))
            {
                mModelDisplayColumnName = "MODEL_NAME";
            }
            else
            {
                modelFeatureClass = Dialog.FeatureClass.ModelFeatureClass;
                if (((Table)modelFeatureClass).Attributes.Contains("VALUE"))
                    mModelDisplayColumnName = "VALUE";
                else
                    mModelDisplayColumnName = "FID";
            }
        }

        /// <summary>
        /// Hidden from the property browser. It only forwards to the base property.
        /// </summary>
        [Browsable(false)]
        public new string GroupLocked
        {
            get => base.GroupLocked;
            set => base.GroupLocked = value;
        }

        /// <summary>
        /// Returns the model feature class's name only when ModelFeatureClassID has a positive
        /// value. Otherwise it returns an empty string. OnTBRender puts this name into its FROM
        /// clause.
        /// </summary>
        public string ModelTableName
        {
            get
            {
                string modelTableName = "";
                if (Dialog.FeatureClass != null)
                {
                    var modelFeatureClassId = Dialog.FeatureClass.ModelFeatureClassID;
                    if (modelFeatureClassId.HasValue)
                    {
                        modelFeatureClassId = Dialog.FeatureClass.ModelFeatureClassID;
                        if (modelFeatureClassId.Value > 0L)
                            modelTableName = Dialog.FeatureClass.ModelFeatureClass.Name;
                    }
                }

                return modelTableName;
            }
        }

        public string ModelDisplayColumnName => mModelDisplayColumnName;

        /// <summary>
        /// Makes this the dialog's active control, clears the text and opens the list with no
        /// search key.
        /// </summary>
        private void ctl_Button_Click(object sender, EventArgs e)
        {
            Dialog.Controls.ActiveControl = this;
            mTextBox.Text = "";
            mTextBox.Focus();
            ShowList("");
        }

        /// <summary>
        /// Opens the desktop list under the control, or above it when there is not enough screen
        /// space below. If the feature class has no model class, it shows a message instead.
        /// </summary>
        private void ShowList(string Key)
        {
            if (Dialog.FeatureClass.ModelFeatureClass == null)
            {
                Dialog.ApplicationObject.MsgBox(My.Resources.Resources.msgFCNotAssiociatedWithModel);
            }
            else
            {
                if (mListForm == null)
                    mListForm = new ModelBoxList();
                Point point = Container.PointToScreen(new Point(0, 0));
                // Example: the control is at screen Y 900, the working area is 1000 tall and
                // Height is 20. Since 900 + 200 exceeds 1000, Y becomes 900 - 200 + 20 = 720, so
                // the list's bottom lines up with the control's bottom at 920. The list's text box
                // is then docked at the bottom.
                if (point.Y + 200 > Screen.PrimaryScreen.WorkingArea.Height)
                {
                    point.Y = point.Y - 200 + Height;
                    mListForm.ctl_TextBox.Dock = DockStyle.Bottom;
                }
                else
                    mListForm.ctl_TextBox.Dock = DockStyle.Top;

                mListForm.Left = point.X;
                mListForm.Top = point.Y;
                // In grid mode the list matches the column width, not the control's width.
                mListForm.Width = !Dialog.GridMode ? Width : ColWidth;
                mListForm.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(200);
                mListForm.ctl_TextBox.Height = Height;
                mListForm.ButtonDropDown.Size = mButton.Size;
                // The form is shown before Init receives the key. Position and width are then
                // assigned again, so the list ends up with the computed placement whatever Init
                // sets.
                mListForm.Show();
                mListForm.Init(this, Key);
                mListForm.Left = point.X;
                mListForm.Top = point.Y;
                if (Dialog.GridMode)
                    mListForm.Width = ColWidth;
                else
                    mListForm.Width = Width;
            }
        }

        /// <summary>
        /// The button and a double-click on the text box both open the same model dialog.
        /// </summary>
        private void mButtonOpenModelTable_Click(object sender, EventArgs e)
        {
            OpenModelDialog();
        }

        private void mTextBox_DoubleClick(object sender, EventArgs e)
        {
            OpenModelDialog();
        }

        /// <summary>
        /// Public entry point shared by the desktop button, the double-click and the web button. A
        /// new ModelTableManager opens the dialog for the current Dialog each time.
        /// </summary>
        public void OpenModelDialog()
        {
            new ModelTableManager().OpenModelDialog(Dialog);
        }

        /// <summary>
        /// Applies the model with the given FID to the dialog's record through ModelTableManager.
        /// On the desktop the text box then goes back to the ChooseModel prompt, because the box
        /// never shows the chosen value.
        /// </summary>
        internal void SetSelectedModel(long fidModel)
        {
            new ModelTableManager().ApplyModel(Dialog, fidModel);
            if (!IsDesktop)
                return;
            mTextBox.Text = My.Resources.Resources.ChooseModel;
        }

        /// <summary>
        /// When the control is not locked, every key press is marked handled, so typed characters
        /// never reach the text box directly. Tab and Enter move focus, Escape is ignored, and any
        /// other character opens the list with that character as the starting key.
        /// </summary>
        private void ctl_TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!IsLocked)
            {
                switch (e.KeyChar)
                {
                    case '\t':
                    case '\r':
                        // mCombinationKey comes from the KeyDown and KeyUp handlers. For
                        // Shift+Tab, KeyDown with Shift held stores Keys.Shift before this
                        // KeyPress runs, so focus goes backwards.
                        if (Keys.Shift == mCombinationKey)
                            ActivatePreviousControl();
                        else
                            ActivateNextControl();

                        e.Handled = true;
                        break;
                    case '\x001B':
                        e.Handled = true;
                        break;
                    default:
                        ShowList(Conversions.ToString(e.KeyChar));
                        break;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Records Shift only when it is held. Clearing is left to KeyUp.
        /// </summary>
        private void mTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift)
                mCombinationKey = Keys.Shift;
            e.Handled = true;
        }

        /// <summary>
        /// Releasing any key clears the Shift state, not only releasing Shift itself.
        /// </summary>
        private void mTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            mCombinationKey = 0;
            e.Handled = true;
        }

        /// <summary>
        /// Clicking in the text box makes this the dialog's active control, the same as the
        /// drop-down button does.
        /// </summary>
        private void ctl_TextBox_MouseDown(object sender, MouseEventArgs e)
        {
            Dialog.Controls.ActiveControl = this;
        }

        /// <summary>
        /// On the desktop, moving to another record puts the prompt text back.
        /// </summary>
        protected override void OnTBRecordMoved(RecordMovedEventArgs e)
        {
            base.OnTBRecordMoved(e);
            if (!IsDesktop)
                return;
            mTextBox.Text = My.Resources.Resources.ChooseModel;
        }

        /// <summary>
        /// Shows the prompt after a mode change, but leaves the box empty when there is no record.
        /// </summary>
        protected override void OnTBModeChanged(EventArgs e)
        {
            base.OnTBModeChanged(e);
            if (!IsDesktop)
                return;
            mTextBox.Text = My.Resources.Resources.ChooseModel;
            if (Dialog.Mode != DialogMode.NoRecord)
                return;
            mTextBox.Text = "";
        }

        /// <summary>
        /// Fired by the web select's onchange when the "...more..." option is picked. The setter
        /// moves the Execute handler the same way the desktop control setters do.
        /// </summary>
        private Autodesk.Map.IM.Forms.Events.WebEvent WebOnOpenFormClick
        {
            get => _WebOnOpenFormClick;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler eventHandler = WebOnOpenFormClick_Execute;
                var oldEvent = _WebOnOpenFormClick;
                if (oldEvent != null)
                    oldEvent.Execute -= eventHandler;
                _WebOnOpenFormClick = value;
                var newEvent = _WebOnOpenFormClick;
                if (newEvent != null)
                    newEvent.Execute += eventHandler;
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebOnOpenFormClick;

        /// <summary>
        /// Fired by the web button that OnTBRender writes next to the field when not in grid mode.
        /// </summary>
        private Autodesk.Map.IM.Forms.Events.WebEvent WebOpenModelTableButton
        {
            get => _WebOpenModelTableButton;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler eventHandler = WebOpenModelTableButton_Execute;
                var oldEvent = _WebOpenModelTableButton;
                if (oldEvent != null)
                    oldEvent.Execute -= eventHandler;
                _WebOpenModelTableButton = value;
                var newEvent = _WebOpenModelTableButton;
                if (newEvent != null)
                    newEvent.Execute += eventHandler;
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebOpenModelTableButton;

        /// <summary>
        /// Fired by the web select's onchange for any option other than "...more...".
        /// </summary>
        private Autodesk.Map.IM.Forms.Events.WebEvent WebComboBoxItemSelected
        {
            get => _WebComboBoxItemSelected;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                Autodesk.Map.IM.Forms.Events.WebEventHandler eventHandler = WebComboBoxItemSelected_Execute;
                var oldEvent = _WebComboBoxItemSelected;
                if (oldEvent != null)
                    oldEvent.Execute -= eventHandler;
                _WebComboBoxItemSelected = value;
                var newEvent = _WebComboBoxItemSelected;
                if (newEvent != null)
                    newEvent.Execute += eventHandler;
            }
        }

        private Autodesk.Map.IM.Forms.Events.WebEvent _WebComboBoxItemSelected;
        /// <summary>
        /// The Value at the last render. OnTBPreRender compares the posted form value with it, to
        /// tell whether the user changed the selection.
        /// </summary>
        private string mOldWebValue;

        /// <summary>
        /// Writes the control as HTML. In View and NoRecord mode it is a read-only input; in other
        /// modes it is a select filled from the model table. Outside grid mode it adds a caption
        /// paragraph and a button that opens the model table.
        /// </summary>
        protected override void OnTBRender(RenderEventArgs e)
        {
            base.OnTBRender(e);
            Autodesk.Map.IM.Forms.Web.Stream stream = e.Stream;
            mOldWebValue = Value;
            // 30 pixels are kept for the button. Example: with Width 150, the field is 120 wide
            // and the button is drawn at Left + e.x + 120 with width 30.
            int fieldWidth = Width - 30;
            string style;
            if (!Dialog.GridMode)
            {
                stream.Append("<p \r\n");
                // The caption paragraph starts at the left edge and is right-aligned. It ends 5
                // pixels before the field's left position.
                stream.Append("       style   = 'position:absolute; left:0px; top:" + Conversions.ToString(Top + e.y) +
                              "px; width:" + Conversions.ToString(Left + e.x - 5) +
                              "px; font-family:arial; font-size:xx-small; text-align:right; z-index:900'>\r\n");
                stream.Append(Forms.Tools.ToHtml(Caption) + "\r\n");
                stream.Append("</p>\r\n");
                style = "position:absolute; left:" + Conversions.ToString(Left + e.x) + "px; top:" +
                       Conversions.ToString(Top + e.y) + "px; width:" + Conversions.ToString(fieldWidth) + "px; height:" +
                       Conversions.ToString(Height) + "px;";
            }
            else
                style = "width:100%;";

            switch (Dialog.Mode)
            {
                case DialogMode.View:
                case DialogMode.NoRecord:
                    stream.Append("<input type    = \"text\" \r\n");
                    stream.Append(" readonly = \"readonly\" \r\n");
                    stream.Append("       style   = '" + style +
                                  " font-family:arial; font-size:xx-small;z-index:1000;");
                    // Only one background is chosen, in this order: the NoRecord background first,
                    // then the locked one, then the warning one when WarningText is not empty.
                    if (Dialog.Mode == DialogMode.NoRecord)
                        stream.Append("background: #d4d0c8;");
                    else if (IsLocked)
                        stream.Append("background:buttonface;");
                    else if (Operators.CompareString(WarningText, "", false) > 0)
                        stream.Append(" background:#FF8C00;");

                    stream.Append("'\r\n");
                    stream.Append("       name    = '" + Guid + "'\r\n");
                    stream.Append("       value   = '" + Forms.Tools.ToHtml(DisplayValue) + "'\r\n");
                    // A title attribute is written only when WebToolTipText is not empty.
                    if (Operators.CompareString(WebToolTipText, "", false) > 0)
                        stream.AppendLine("   title='" + WebToolTipText + "'");
                    stream.Append("/>\r\n");
                    break;
                default:
                    string displayValue = DisplayValue;
                    string currentValue = Value;
                    stream.Append("<select name='" + Guid + "'\r\n");
                    stream.Append("       size=1\r\n");
                    stream.Append("       style   = '" + style +
                                  " font-family:arial; font-size:xx-small;z-index:1000;\r\n");
                    // The select's background depends on the dialog mode, and lock state takes
                    // precedence in Edit, AddNew, GlobalUpdate, View and ReferenceRecord. In Edit
                    // and AddNew an unlocked mandatory field gets its own colour.
                    switch (Dialog.Mode)
                    {
                        case DialogMode.Edit:
                        case DialogMode.AddNew:
                            if (IsLocked)
                            {
                                stream.Append("background:buttonface;");
                                break;
                            }

                            if (IsMandatory)
                            {
                                stream.Append(" background:LightCoral;");
                                break;
                            }

                            stream.Append(" background: #ffff66;");
                            break;
                        case DialogMode.Filter:
                            stream.Append(" background: #99ff00;");
                            break;
                        case DialogMode.GlobalUpdate:
                            stream.Append(IsLocked ? "background:buttonface;" : " background: #ffccff;");

                            break;
                        case DialogMode.NoRecord:
                            stream.Append(" background: #d4d0c8;");
                            break;
                        case DialogMode.View:
                            if (IsLocked)
                            {
                                stream.Append("background:buttonface;");
                                break;
                            }

                            break;
                        case DialogMode.ReferenceRecord:
                            stream.Append(IsLocked ? " background:buttonface;" : " background:LightCyan;");
                            break;
                    }

                    stream.Append("'\r\n");
                    // The !MORE! option resets the select to its first entry before firing the
                    // open-form event, so the "...more..." entry is not left selected. Any other
                    // choice fires the item-selected event.
                    stream.Append(" onchange = \"if (this.value=='!MORE!'){this.selectedIndex=0;Fire('" +
                                  WebOnOpenFormClick.Guid + "');}else{Fire('" + WebComboBoxItemSelected.Guid +
                                  "');};\"");
                    stream.Append(">\r\n");
                    bool optionSelected = false;
                    string selectedAttribute;
                    // A blank option is marked selected when the current value is empty.
                    // optionSelected records when the current value equals one of these special
                    // values, so that the value is not also added as its own option below.
                    if (Operators.CompareString(currentValue, "", false) == 0)
                        selectedAttribute = "selected";
                    else
                        selectedAttribute = "";
                    if (Operators.CompareString(selectedAttribute, "", false) > 0)
                        optionSelected = true;
                    switch (Dialog.Mode)
                    {
                        // In Filter mode there are three fixed options: blank, IS NULL and IS NOT
                        // NULL. Each is selected when the current value equals it.
                        case DialogMode.Filter:
                            stream.Append("<option " + selectedAttribute + " value=''>\r\n");
                            if (Operators.CompareString(currentValue, "IS NULL", false) == 0)
                                selectedAttribute = "selected";
                            else
                                selectedAttribute = "";
                            if (Operators.CompareString(selectedAttribute, "", false) > 0)
                                optionSelected = true;
                            stream.Append("<option " + selectedAttribute + " value='IS NULL'>Is Null\r\n");
                            if (Operators.CompareString(currentValue, "IS NOT NULL", false) == 0)
                                selectedAttribute = "selected";
                            else
                                selectedAttribute = "";
                            if (Operators.CompareString(selectedAttribute, "", false) > 0)
                                optionSelected = true;
                            stream.Append("<option " + selectedAttribute + " value='IS NOT NULL'>Is Not Null\r\n");
                            break;
                        // In GlobalUpdate the blank and NULL options are written only when the
                        // control is not locked.
                        case DialogMode.GlobalUpdate:
                            if (!IsLocked)
                                stream.Append("<option " + selectedAttribute + " value=''>\r\n");
                            if (Operators.CompareString(currentValue, "NULL", false) == 0)
                                selectedAttribute = "selected";
                            else
                                selectedAttribute = "";
                            if (Operators.CompareString(selectedAttribute, "", false) > 0)
                                optionSelected = true;
                            if (!IsLocked)
                            {
                                stream.Append("<option " + selectedAttribute + " value='NULL'>Null\r\n");
                                break;
                            }

                            break;
                        default:
                            if (!IsLocked)
                            {
                                stream.Append("<option " + selectedAttribute + " value=''>\r\n");
                                break;
                            }

                            break;
                    }

                    // If no special option matched, the current value is written as a selected
                    // option with its display text. Example: Value "42" with DisplayValue "Pump A"
                    // becomes a selected option with value 42 and text Pump A.
                    if (!optionSelected)
                    {
                        stream.Append("<option selected value='" + Forms.Tools.ToHtml(currentValue) + "'>" + Forms.Tools.ToHtml(displayValue) + "\r\n");
                    }

                    // Locked controls in Edit, Filter and GlobalUpdate skip the table query, so
                    // the list holds only the options written above. Every other mode loads the
                    // rows whatever the lock state.
                    bool loadModelRows = true;
                    switch (Dialog.Mode)
                    {
                        case DialogMode.Edit:
                        case DialogMode.Filter:
                        case DialogMode.GlobalUpdate:
                            if (IsLocked)
                            {
                                loadModelRows = false;
                                break;
                            }

                            break;
                    }

                    if (loadModelRows)
                    {
                        var recordReader =
                            new RecordReader((Autodesk.Map.IM.Data.Provider.Connection)Dialog.Connection);
                        // Selects the FID and the display column from the model table, sorted by
                        // the display column. If the display column is FID, the FID is selected
                        // twice.
                        string sqlCommand = "select FID as XXXX1," + ModelDisplayColumnName + " from " + ModelTableName;
                        // On Oracle, rownum<502 limits the query to 501 rows. That is just enough
                        // for the loop below to see the 501st row and write the "...more..."
                        // option. On other databases the loop alone stops reading.
                        if (Operators.CompareString(((Autodesk.Map.IM.Data.Provider.Connection)Dialog.Connection).Identifier.DatabaseType, "Oracle", false) == 0)
                            sqlCommand += " WHERE rownum<502";
                        string queryDefinition = sqlCommand + " ORDER BY " + ModelDisplayColumnName;
                        try
                        {
                            recordReader.Open(queryDefinition);
                            int rowCount = 0;
                            while (recordReader.Read())
                            {
                                ++rowCount;
                                // Rows 1 to 500 become options. The 501st row is replaced by a
                                // single "...more..." option, and reading stops.
                                if (rowCount > 500)
                                {
                                    stream.Append("<option value='!MORE!'>...more...\r\n");
                                    break;
                                }

                                string modelFid = recordReader.StrValue(0);
                                string modelName = recordReader.StrValue(1);
                                stream.Append("<option value='" + Forms.Tools.ToHtml(modelFid) + "'>" + Forms.Tools.ToHtml(modelName) + "\r\n");
                            }

                            recordReader.Close();
                        }
                        catch (System.Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            stream.Append("<option value='0'>ERROR\r\n");
                            ProjectData.ClearProjectError();
                        }
                    }

                    stream.Append("</select>\r\n");
                    break;
            }

            if (Dialog.GridMode)
                return;
            // The button is 30 pixels wide and sits right after the field. A background image
            // stands in for a caption.
            style = "position:absolute; background:url(Pics/selectModel.gif) no-repeat; background-position:center; left:" +
                   Conversions.ToString(Left + e.x + fieldWidth) + "px; top:" + Conversions.ToString(Top + e.y) +
                   "px; width:" + Conversions.ToString(30) + "px; height:" + Conversions.ToString(Height) + "px;";
            stream.Append("<input type    = 'button' \r\n");
            stream.Append("     style   = '" + style + "'\r\n");
            stream.Append("       name    = '" + WebOpenModelTableButton.Guid + "'\r\n");
            stream.Append("       onclick = \"javascript:Fire('" + WebOpenModelTableButton.Guid + "')\"\r\n");
            stream.Append(">\r\n");
        }

        /// <summary>
        /// Copies the posted select value into Value only when it differs from the value rendered
        /// last time. The render-time value is kept in mOldWebValue. NoRecord and View are skipped
        /// because they render a read-only input.
        /// </summary>
        protected override void OnTBPreRender(PreRenderEventArgs e)
        {
            base.OnTBPreRender(e);
            if (Dialog.Mode == DialogMode.NoRecord || Dialog.Mode == DialogMode.View)
                return;
            // A missing form field counts as an empty string, so it is compared and stored the
            // same way as an empty selection.
            string postedValue = e.Page.get_Form(Guid) ?? "";
            if (Operators.CompareString(postedValue, mOldWebValue, false) == 0)
                return;
            mOldWebValue = postedValue;
            Value = postedValue;
        }

        /// <summary>
        /// Opens the web list form for this control when "...more..." is chosen.
        /// </summary>
        private void WebOnOpenFormClick_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            new ModelBoxListWeb(Application).Init(this);
        }

        private void WebOpenModelTableButton_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            OpenModelDialog();
        }

        /// <summary>
        /// Only numeric values are treated as model FIDs; values such as IS NULL or an empty
        /// selection are ignored. Value is cleared before the model is applied, and the page is
        /// then refreshed to show the result.
        /// </summary>
        private void WebComboBoxItemSelected_Execute(object sender, Autodesk.Map.IM.Forms.Events.WebEventArgs e)
        {
            if (!Versioned.IsNumeric(Value))
                return;
            long fidModel = Conversions.ToLong(Value);
            Value = "";
            SetSelectedModel(fidModel);
            Dialog.Web.Refresh();
        }

        /// <summary>
        /// Creates the document entity for this control: a ModelBoxControl named with a new GUID is
        /// added to the forms dialog. It is kept as the control's backing entity, and its ID is
        /// taken as this control's Id.
        /// </summary>
        internal override void AddDatabaseEntry()
        {
            var genericEntity = new ModelBoxControl(Dialog.DataDocFormsDialog);
            genericEntity.Name = System.Guid.NewGuid().ToString();
            Dialog.DataDocFormsDialog.Controls.Add(genericEntity);
            mDataDocFormsControl = genericEntity;
            Id = genericEntity.ID;
        }

        /// <summary>
        /// Gives access to the desktop text box. DesktopCheck runs first, before the field is
        /// returned, because on the web the constructor never creates the text box.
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
