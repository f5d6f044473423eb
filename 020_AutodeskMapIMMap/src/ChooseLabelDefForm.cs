/*
 * Shows a modal dialog where the user checks label definitions of the label feature class
 * belonging to a selection provider's feature class, and may also pick one of the provider's
 * filter options. The constructor validates the provider and builds the filter area. When there
 * are options it adds one radio button per option and moves the other controls to make room;
 * otherwise it shows a direct-call message. FormLoad fills the list with the active definitions,
 * and the OK handler collects the checked ones. Reading LabelDefChosen or LabelDefsChosen opens
 * the dialog, so MultiSelect must be set before either is read, and SelectedOption and IsAutoZoom
 * are read after it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;
using Application = Autodesk.Map.IM.Forms.Application;
using Control = System.Windows.Forms.Control;
using RadioButton = System.Windows.Forms.RadioButton;
namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Form used to select label definitions. Note that this form could be used to 
    /// determine one or multiple label definition.
    /// </summary>
    internal class ChooseLabelDefForm : Form, IChooseLabelDefForm
    {
        /// <summary>
        /// Section and key under which the auto-zoom checkbox state is read and written in the
        /// active document's settings for the current machine user.
        /// </summary>
        private string AutoZoomTheme = "AutoZoomTheme";
        private string AutoZoomKey = "AutoZoomKey";
        /// <summary>
        /// All label definitions of the label feature class; only the active ones are listed.
        /// </summary>
        private ICollection<LabelDef> labelDefs;
        /// <summary>
        /// Result of the last OK click; stays null when the dialog is cancelled or OK is pressed
        /// with nothing checked.
        /// </summary>
        private ICollection<LabelDef> labelDefsChosen;
        private IDynamicSelectionProvider selectionProvider;
        /// <summary>
        /// Maps each filter option key to its radio button; the constructor uses it to reject
        /// duplicate keys and to check the provider's current filter.
        /// </summary>
        private IDictionary<long, RadioButton> selectionButtons = new Dictionary<long, RadioButton>();
        /// <summary>
        /// Stays long.MinValue when the provider offers no filter options, because only the option
        /// radio buttons assign it.
        /// </summary>
        private long selectedOption = long.MinValue;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.ColumnHeader chName;
        private System.Windows.Forms.ColumnHeader chSelect;
        private System.Windows.Forms.ColumnHeader chAuto;
        private System.Windows.Forms.ColumnHeader chUserPositioned;
        private System.Windows.Forms.Button btnHelp;
        private System.ComponentModel.Container components;
        private System.Windows.Forms.GroupBox gbDirectCall;
        private System.Windows.Forms.Label lblDirectCall;
        private System.Windows.Forms.GroupBox gbGenericFormCall;
        private System.Windows.Forms.RadioButton rbPlaceHolder;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkAutoZoom;
        private Application application;

        /// <summary>
        /// Initializes a new instance of the ChooseLabelDefForm class
        /// </summary>
        internal ChooseLabelDefForm(Application application,IDynamicSelectionProvider selectionProvider)
        {
            // Each argument is assigned and null-checked in one expression.
            if ((this.selectionProvider = selectionProvider) == null)
            {
                throw new ArgumentNullException("selectionProvider");
            }
            if( (this.application = application) == null)
            {
                throw new ArgumentNullException("application");
            }
            // A feature class with a label feature class is required, because the listed
            // definitions come from that label feature class.
            FeatureClass fc = selectionProvider.FeatureClass;
            if (fc == null)
            {
                throw new ArgumentException("The property IDynamicSelectionProvider.FeatureClass must not be null",
                                            "selectionProvider");
            }
            Autodesk.Map.IM.Data.FeatureClass labelFeatureClass = fc.LabelFeatureClass;
            if (labelFeatureClass == null)
            {
                throw new ArgumentException(string.Format("No label feature class is defined for the feature class {0}", fc.Caption),
                                            "selectionProvider");
            }
            labelDefs = labelFeatureClass.LabelDefinitions;
            IDictionary<long, string> filterOptions = this.selectionProvider.FilterOptions;
            int numOfOptions = filterOptions.Count;
            InitializeComponent();
            // The setting is only read when an active document exists; otherwise the checkbox
            // keeps its designer default.
            if (application.Documents.Count > 0 && application.Documents.Active != null)
            {
                chkAutoZoom.Checked = application.Documents.Active.Settings.ReadBoolean(AutoZoomTheme, AutoZoomKey,
                    Dependency.CurrentMachineUser, false);
            }
            // Subscribed only after the initial value is set, so loading the stored value does not
            // write it straight back.
            chkAutoZoom.CheckedChanged += new EventHandler(chkAutoZoom_CheckedChanged);
            Icon = Icons.GetWindowIcon("DefineLabels");
            // Layout is suspended while radio buttons are added and controls are moved, and it is
            // resumed once at the end.
            gbDirectCall.SuspendLayout();
            gbGenericFormCall.SuspendLayout();
            SuspendLayout();
            // The placeholder only supplies position, anchor and tab index for the generated radio
            // buttons and is never shown.
            rbPlaceHolder.Visible = false;
            rbPlaceHolder.TabStop = false;
            // With options, the generic group replaces the direct-call group; without options, the
            // list view takes over the generic group's space.
            if (numOfOptions > 0)
            {
                gbDirectCall.Visible = false;
                int yTemplate = 0;
                Point pTemplate = rbPlaceHolder.Location;
                // Vertical step between option buttons, 1.2 times the placeholder height; a height
                // of 19 gives Convert.ToInt32(22.8) = 23 pixels.
                int yOffset = Convert.ToInt32(rbPlaceHolder.Height * 1.2);
                foreach (KeyValuePair<long, string> option in filterOptions)
                {
                    long key = option.Key;
                    // Negative keys are rejected, which keeps the long.MinValue default of
                    // selectedOption from colliding with a real option.
                    if (key < 0)
                    {
                        throw new ArgumentException(string.Format("A selection option provided by an IDynamicSelectionProvider must not be less than 0"),
                                                    "selectionProvider");
                    }
                    RadioButton rb = new RadioButton();
                    rb.Anchor = rbPlaceHolder.Anchor;
                    rb.AutoSize = true;
                    // The nth option (counting from 0) sits n steps below the placeholder, so with
                    // a step of 23 the third button is 46 pixels lower.
                    rb.Location = new Point(pTemplate.X, pTemplate.Y + yTemplate * yOffset);
                    rb.TabIndex = rbPlaceHolder.TabIndex;
                    rb.Name = "rbSelectionOption" + yTemplate.ToString();
                    gbGenericFormCall.Controls.Add(rb);
                    rb.Parent = gbGenericFormCall;
                    rb.Tag = key;
                    rb.Text = option.Value;
                    rb.Click += new EventHandler(SelectionRadioButtonClicked);
                    // Only the first generated button is a tab stop.
                    if (yTemplate == 0)
                    {
                        rb.TabStop = true;
                    }
                    if (!selectionButtons.ContainsKey(key)) 
                    {
                        selectionButtons.Add(key, rb);
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("The IDynamicSelectionProvider defines the non-unique option {0} ", key),
                                                    "selectionProvider");
                    }
                    yTemplate++;
                }
                // The provider's current Filter must be one of the option keys; otherwise the
                // dictionary indexer throws KeyNotFoundException.
                selectionButtons[this.selectionProvider.Filter].Checked = true;
                selectedOption = (long)selectionButtons[this.selectionProvider.Filter].Tag;
                // Bottom edge of the generic group before it is moved and resized, used to measure
                // how far everything below must shift.
                int currLocY = gbGenericFormCall.Location.Y + gbGenericFormCall.Height;
                gbGenericFormCall.Location = gbDirectCall.Location;
                // The designer height fits one option, so each extra option adds one step; three
                // options with a step of 23 add 46 pixels.
                gbGenericFormCall.Height += (numOfOptions-1)*yOffset;
                // diff combines the upward move into the direct-call group's slot with the added
                // height, and it can be negative; the list, checkbox, buttons and form all shift
                // by it.
                int diff = gbGenericFormCall.Location.Y + gbGenericFormCall.Height - currLocY;
                listView.Location = new Point(listView.Location.X, listView.Location.Y + diff);
                chkAutoZoom.Location = new Point(chkAutoZoom.Location.X, chkAutoZoom.Location.Y + diff);
                btnHelp.Location = new Point(btnHelp.Location.X, btnHelp.Location.Y + diff);
                btnCancel.Location = new Point(btnCancel.Location.X, btnCancel.Location.Y + diff);
                btnOK.Location = new Point(btnOK.Location.X, btnOK.Location.Y + diff);
                Size = new Size(Size.Width, Size.Height + diff);
            }
            else
            {
                // Direct mode: the list view moves up into the hidden group's position and grows
                // by its height.
                gbGenericFormCall.Visible = false;
                listView.Location = new Point(gbGenericFormCall.Location.X, gbGenericFormCall.Location.Y);
                listView.Height += gbGenericFormCall.Height;
                // The message shows the provider's Count and the feature class caption.
                lblDirectCall.Text = string.Format(Resources.sCreateLabelsForDirectMode,
                                                   this.selectionProvider.Count, this.selectionProvider.FeatureClass.Caption);
            }
            gbDirectCall.ResumeLayout(false);
            gbDirectCall.PerformLayout();
            gbGenericFormCall.ResumeLayout(false);
            gbGenericFormCall.PerformLayout();
            ResumeLayout(false);
            // Positions the dialog through the application before it is shown.
            this.application.LocateForm(this, true);
            // Single selection by default; callers switch to multiple selection by setting this
            // before the dialog opens.
            MultiSelect = false;
        }

        /// <summary>
        /// The clicked button's Tag holds its option key, which becomes the value of
        /// SelectedOption.
        /// </summary>
        private void SelectionRadioButtonClicked(object sender, EventArgs e)
        {
            selectedOption = (long)(sender as RadioButton).Tag;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChooseLabelDefForm));
            this.listView = new System.Windows.Forms.ListView();
            this.chName = new System.Windows.Forms.ColumnHeader();
            this.chAuto = new System.Windows.Forms.ColumnHeader();
            this.chUserPositioned = new System.Windows.Forms.ColumnHeader();
            this.chSelect = new System.Windows.Forms.ColumnHeader();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.gbDirectCall = new System.Windows.Forms.GroupBox();
            this.lblDirectCall = new System.Windows.Forms.Label();
            this.gbGenericFormCall = new System.Windows.Forms.GroupBox();
            this.rbPlaceHolder = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.chkAutoZoom = new System.Windows.Forms.CheckBox();
            this.gbDirectCall.SuspendLayout();
            this.gbGenericFormCall.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.CheckBoxes = true;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chName,
            this.chAuto,
            this.chUserPositioned,
            this.chSelect});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView.Name = "listView";
            this.listView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listView_ItemCheck);
            this.listView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.ListView_ItemChecked);
            // 
            // chName
            // 
            resources.ApplyResources(this.chName, "chName");
            this.chName.Width = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(chName.Width);
            // 
            // chAuto
            // 
            resources.ApplyResources(this.chAuto, "chAuto");
            this.chAuto.Width = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(chAuto.Width);
            // 
            // chUserPositioned
            // 
            resources.ApplyResources(this.chUserPositioned, "chUserPositioned");
            this.chUserPositioned.Width = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(chUserPositioned.Width);
            // 
            // chSelect
            // 
            resources.ApplyResources(this.chSelect, "chSelect");
            this.chSelect.Width = Autodesk.Map.IM.Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(chSelect.Width);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // gbDirectCall
            // 
            resources.ApplyResources(this.gbDirectCall, "gbDirectCall");
            this.gbDirectCall.Controls.Add(this.lblDirectCall);
            this.gbDirectCall.Name = "gbDirectCall";
            this.gbDirectCall.TabStop = false;
            // 
            // lblDirectCall
            // 
            resources.ApplyResources(this.lblDirectCall, "lblDirectCall");
            this.lblDirectCall.Name = "lblDirectCall";
            // 
            // gbGenericFormCall
            // 
            resources.ApplyResources(this.gbGenericFormCall, "gbGenericFormCall");
            this.gbGenericFormCall.Controls.Add(this.rbPlaceHolder);
            this.gbGenericFormCall.Controls.Add(this.label2);
            this.gbGenericFormCall.Name = "gbGenericFormCall";
            this.gbGenericFormCall.TabStop = false;
            // 
            // rbPlaceHolder
            // 
            resources.ApplyResources(this.rbPlaceHolder, "rbPlaceHolder");
            this.rbPlaceHolder.Checked = true;
            this.rbPlaceHolder.Name = "rbPlaceHolder";
            this.rbPlaceHolder.TabStop = true;
            this.rbPlaceHolder.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkAutoZoom
            // 
            resources.ApplyResources(this.chkAutoZoom, "chkAutoZoom");
            this.chkAutoZoom.Name = "chkAutoZoom";
            this.chkAutoZoom.UseVisualStyleBackColor = true;
            // 
            // ChooseLabelDefForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.chkAutoZoom);
            this.Controls.Add(this.gbGenericFormCall);
            this.Controls.Add(this.gbDirectCall);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listView);
            this.MinimizeBox = false;
            this.Name = "ChooseLabelDefForm";
            this.Load += new System.EventHandler(this.FormLoad);
            this.gbDirectCall.ResumeLayout(false);
            this.gbDirectCall.PerformLayout();
            this.gbGenericFormCall.ResumeLayout(false);
            this.gbGenericFormCall.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Runs on every showing, so the list is rebuilt from labelDefs and any earlier result is
        /// cleared.
        /// </summary>
        private void FormLoad(object sender, EventArgs e)
        {
            FillList();
            // Cleared because btnOK_Click appends to this collection rather than replacing it.
            labelDefsChosen = null;
            // Switching TopMost on and off brings the dialog to the front without keeping it above
            // other windows.
            TopMost = true;
            TopMost = false;
            Focus();
        }

        private void FillList()
        {
            listView.SuspendLayout();
            listView.Items.Clear();
            foreach (LabelDef labelDef in labelDefs)
            {
                // Inactive label definitions are left out of the list.
                if( labelDef.Active ) 
                {
                    string autolabel = labelDef.AutoLabel ? Resources.Yes : Resources.No;
                    string userpositioned = labelDef.UserSelectsPosition ? Resources.Yes : Resources.No;
                    // Columns are name, auto-label Yes/No, user-positioned Yes/No and select
                    // statement; the Tag keeps the LabelDef so btnOK_Click can return it.
                    ListViewItem lvi = new ListViewItem(new string[] { labelDef.Name, autolabel, userpositioned, 
                                                                       labelDef.SelectStatement });
                    lvi.Tag = labelDef;
                    listView.Items.Add(lvi);
                }
            }
            listView.ResumeLayout(true);
        }

        /// <summary>
        /// Persists every change for the current machine user so the next dialog starts with the
        /// same state.
        /// </summary>
        private void chkAutoZoom_CheckedChanged(object sender, EventArgs e)
        {
            // As in the constructor, nothing is stored while no document is active.
            application.Documents.Active?.Settings.Write(AutoZoomTheme, AutoZoomKey, Dependency.CurrentMachineUser,
                    chkAutoZoom.Checked);
        }

        /// <summary>
        /// ItemCheck fires before the item's state changes; in single-selection mode, checking an
        /// item unchecks all the others.
        /// </summary>
        private void listView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if( !MultiSelect )
            {
                // Unchecking disables OK at once; ListView_ItemChecked re-enables it if other
                // items remain checked.
                if (e.NewValue != CheckState.Checked)
                {
                    btnOK.Enabled = false;
                    return;
                }
                // Detached while the others are unchecked, because each of those changes would
                // re-enter this handler with an unchecked state and disable OK.
                listView.ItemCheck -= new ItemCheckEventHandler(listView_ItemCheck);
                int i = 0;
                int checkedIndex = e.Index;
                for (int n = listView.Items.Count; i < n; i++)
                {
                    if( i != checkedIndex ) 
                    {
                        listView.Items[i].Checked = false;
                    }
                }
                listView.ItemCheck += new ItemCheckEventHandler(listView_ItemCheck);
            }
        }

        /// <summary>
        /// Runs after each state change, including the ones made by listView_ItemCheck, so OK ends
        /// up enabled exactly when at least one item is checked.
        /// </summary>
        private void ListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (listView.CheckedItems.Count == 0)
            {
                btnOK.Enabled = false;
            }
            else
            {
                btnOK.Enabled = true;
            }
        }

        /// <summary>
        /// The button's DialogResult closes the dialog with OK after this handler gathers the
        /// checked definitions in the list's ascending display order.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0, n = listView.Items.Count; i < n; i++)
            {
                if (listView.Items[i].Checked)
                {
                    // The collection is created only for the first checked item, so pressing OK
                    // with nothing checked leaves the result null.
                    if (labelDefsChosen == null)
                    {
                        labelDefsChosen = new List<LabelDef>();
                    }
                    labelDefsChosen.Add((LabelDef)listView.Items[i].Tag);
                }
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            application.ShowHelp(Resources.Help_ChooseLabelDefForm);
        }

        /// <summary>
        /// Double-clicking the list acts as pressing OK, which collects the checked items and
        /// closes the dialog.
        /// </summary>
        private void listView_DoubleClick(object sender, EventArgs e)
        {
            btnOK.PerformClick();
        }
        #region Implementation of IChooseLabelDefForm
        /// <summary>
        /// Gets the LabelDef chosen by the user
        /// </summary>
        public LabelDef LabelDefChosen
        {
            // Each read opens the dialog modally; the result is null after Cancel or when nothing
            // was checked.
            get
            {
                LabelDef labelDef = null;
                ICollection<LabelDef> labelDefsChosen = ShowDialog() == DialogResult.OK ? this.labelDefsChosen : null;
                if ((labelDefsChosen != null) &&
                    (labelDefsChosen.Count > 0))
                {
                    LabelDef[] arrLabelDefsChosen = new LabelDef[labelDefsChosen.Count];
                    labelDefsChosen.CopyTo(arrLabelDefsChosen, 0);
                    // The first checked item in list order is returned, even when MultiSelect
                    // allowed more than one.
                    labelDef = arrLabelDefsChosen[0];
                }
                // Pending window messages are processed before the result is returned to the
                // caller.
                System.Windows.Forms.Application.DoEvents();
                return labelDef;
            }
        }
        /// <summary>
        /// Gets the value of the selection filter option selected by the user.
        /// A value of long.MinValue indicates, that the result of IDynamicSelectionProvider.FilterOptions.Filter
        /// must be taken into account when applying a dynamic filter selection.
        /// </summary>
        public long SelectedOption
        {
            // Read after the dialog closes; it keeps its value even when the dialog was cancelled.
            get { return selectedOption; }
        }

        /// <summary>
        /// Gets the indication of whether or not 'Autozoom to Labels' is checked
        /// </summary>
        public bool IsAutoZoom
        {
            get { return chkAutoZoom.Checked; }
        }

        /// <summary>
        /// Gets list of LabelDefs chosen by the user
        /// </summary>
        public ICollection<LabelDef> LabelDefsChosen
        {
            get
            {
                // Opens the dialog modally and returns the checked definitions in list order, or
                // null after Cancel or when nothing was checked.
                ICollection<LabelDef> labelDefsChosen = ShowDialog() == DialogResult.OK ? this.labelDefsChosen : null;
                System.Windows.Forms.Application.DoEvents();
                return labelDefsChosen;
            }
        }

        /// <summary>
        /// Indicates if the multi selection is supported for showing label defs
        /// </summary>
        public bool MultiSelect { get; set; }
        #endregion
    }
}
